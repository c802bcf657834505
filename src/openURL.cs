/*
 * Handlers for menu buttons: open a fixed store link, show the leaderboard, and toggle the
 * joystick and mute options. Each toggle stores its state as whether a PlayerPrefs key exists, not
 * as the key's value.
 */
using UnityEngine;
using UnityEngine.UI;

public class openURL : MonoBehaviour {

	public string url;
	public GameObject _joystickEnabled;
	public GameObject _joystickDisabled;

	public GameObject leaderBoard;
    public GameObject _joystick;

	public void spaceshipAsteroids(){
        
        Application.OpenURL ("https://play.google.com/store/apps/details?id=com.melvotix.galaxiga");
        // The stored "rated" key marks that the link was opened.
        PlayerPrefs.SetString("rated", "rated");
	}

	public void openLeaderBoard(){
        ggPS.current.SignIn(); //need this to pop a sign in screen if not signed in.
        ggPS.current.showLeaderBoard();
	}
    

	public void joystick(){
		if (!PlayerPrefs.HasKey ("joystick")) {
			PlayerPrefs.SetString ("joystick", "joystick");
            this._joystickEnabled.SetActive(true);
            
		} else {
            // Turning the option off also tints this button's target graphic red.
            GetComponent<Button>().targetGraphic.color = Color.red;
            PlayerPrefs.DeleteKey ("joystick");
			_joystickDisabled.SetActive (true);
		}
	
	}

    public void _mute() {
        if (!PlayerPrefs.HasKey ("muted")) {
			PlayerPrefs.SetString ("muted", "muted");
            // Only the key persists across sessions; restoring the volume from it on a later
            // launch is not done in this method.
            AudioListener.volume = 0f;
        }
		else
		{
			PlayerPrefs.DeleteKey("muted");
            AudioListener.volume = 1f;
		}
    }



}
