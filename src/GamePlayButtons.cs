/*
 * Menu buttons. Start deletes the saved "level" pref so a new game starts from the default level.
 * play_Game plays the button animation and sound, then loads "scene3". quitGame exits the
 * application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GamePlayButtons : MonoBehaviour {
    private AudioSource source;
    public AudioClip begin;
    public GameObject button;
	// Use this for initialization
	void Start () {
        source = GetComponent<AudioSource>();
        if (PlayerPrefs.HasKey("level")) {
            PlayerPrefs.DeleteKey("level");
        }
    }

    public void play_Game() {
        button.GetComponent<Animator>().enabled = true;
        source.PlayOneShot(begin);
        SceneManager.LoadScene("scene3");
    }
    public void quitGame() {
        Application.Quit();
    }
    
}
