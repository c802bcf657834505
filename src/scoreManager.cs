using UnityEngine;
using UnityEngine.UI;

public class scoreManager : MonoBehaviour {
    public static scoreManager current;
    public int scoreCount;
    public int hiScoreCount;
    public Text scoreText;

    void Awake() {
        current = this;
    }

    // Start runs after ggPS has cleared "HiScore" on the very first play.
    void Start() {
        hiScoreCount = PlayerPrefs.GetInt("HiScore");
    }

    void Update() {
        if (scoreCount > hiScoreCount) {
            hiScoreCount = scoreCount;
            PlayerPrefs.SetInt("HiScore", hiScoreCount);
        }
        scoreText.text = scoreCount.ToString();
    }
}
