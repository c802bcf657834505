/*
 * Shows the local player's leaderboard entry. Start requests the scores once if the player is
 * signed in to Play Games. The callback stores the player's ID, formatted score and the number of
 * entries, and Update writes the ID and score to the text every frame.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class getScores : MonoBehaviour
{
    public string mStatus;
    public Text scoresText;

    public string uID;
    public string uScore;


  

    void OnGUI() {
        
    }
    // Start is called before the first frame update
    void Start() {
        GetScoresGG();
    }

    // Update is called once per frame
    void Update() {
        scoresText.text = uID + "\n" + uScore;
    }
    public void GetScoresGG() {
        if(PlayGamesPlatform.Instance.localUser.authenticated) {
            // Requests ten player-centred entries from the public all-time leaderboard; nothing
            // loads without sign-in.
            PlayGamesPlatform.Instance.LoadScores("YOUR_LEADERBOARD_ID_2", LeaderboardStart.PlayerCentered, 10, LeaderboardCollection.Public,
                LeaderboardTimeSpan.AllTime, (LeaderboardScoreData data) => {
                    uID = data.PlayerScore.userID;
                    uScore = data.PlayerScore.formattedValue;
                    mStatus = string.Empty + data.Scores.Length;
                });
        }
    }
}
