/*
 * Connects to Play Games and posts scores. Start publishes the instance and, on the first run
 * only, clears the saved "HiScore" and writes "firstPlay". It then activates the platform with a
 * default configuration and starts sign-in. postScoreToGG sends scoreManager's high score only
 * when signed in, and logs a failed post.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ggPS : MonoBehaviour {
    public static ggPS current;
    public string mStatus;
    public string uID;
    public string uScore;

    private int firstPlay;
    void Start() {
        // Assigned in Start, so ggPS.current is unset until this component has started.
        current = this;
        if (!PlayerPrefs.HasKey("firstPlay")) {
            PlayerPrefs.SetString("firstPlay", "firstPlay");
            PlayerPrefs.DeleteKey("HiScore");
        }

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        PlayGamesPlatform.DebugLogEnabled = true;
        SignIn();
    }
    

    



    void ProcessAuthentication(bool success) {
    }

    #region Show Leaderboard UI
    public void showLeaderBoard() {
        if (PlayGamesPlatform.Instance.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        }
    }
    #endregion

    #region SignIn SignOut
    public void SignIn() {
        // The sign-in result is not used.
        Social.localUser.Authenticate((bool success) => { return; });
    }
    #endregion

    #region Post Score to Leaderboard
    public void postScoreToGG() {
        if (PlayGamesPlatform.Instance.localUser.authenticated) {
            Social.ReportScore(scoreManager.current.hiScoreCount, "YOUR_LEADERBOARD_ID_2", (bool success) => {
                if (!success) {
                    Debug.Log("failed to post scores to lb");
                }

            });
        } else {

            return;
        }
    }
    #endregion
}
