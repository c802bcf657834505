// Stand-in for the ad manager: no ad service is reached; it prints what it would show.
using UnityEngine;

public class Admanager {
    internal static Admanager instance;
    bool banner;

    public static Admanager Instance { get { return instance ?? (instance = new Admanager()); } }

    public void ShowInterstitial() { Debug.Log("Ad: interstitial"); }

    public void showbanner() {
        if (!banner) Debug.Log("Ad: banner shown");
        banner = true;
    }

    public void hidebanner() {
        if (banner) Debug.Log("Ad: banner hidden");
        banner = false;
    }
}
