/*
 * A button that saves its level as the "level" pref on click; GameManager reads that pref at start
 * when its own level is 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class levelSelector : MonoBehaviour {
    public int level;
    private Button dot;

    void Start()
    {
        dot = GetComponent<Button>();
        dot.onClick.AddListener(levelSetter);
    }

    void levelSetter() {
        PlayerPrefs.SetInt("level", level);
        PlayerPrefs.Save();
    }


}
