using UnityEngine;
using UnityEngine.UI;

public class levelSelector : MonoBehaviour {
    public int level;
    private Button dot;

    void Start()
    {

    }

    void levelSetter() {
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.Save();
    }


}
