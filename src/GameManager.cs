/*
 * Runs a level of the invader game. Start hides all flags, fifth-level markers, life icons and
 * level objects, then shows the chosen level and the first flag. Every 0.2 s it collects the
 * objects tagged "invaders", and when none remain it starts complete. nextLevel updates the flags
 * and markers, then advances or wraps the saved level. respawn and rewardLife keep the lifes icons
 * in step with lives and offer the reward video.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so other components reach the last instance to wake as
	/// GameManager.current.
	/// </summary>
	public static GameManager current;
	public GameObject player;
	public Transform playerSpawn;
	public GameObject missionComplete;
	public  int lives;
	public GameObject rewardVideo;
    public GameObject ggScore;
    public GameObject explosionEffect;
    public enemyMove EnemyMove;
	public GameObject DeathMenu;
    public GameObject[] levels;
    public GameObject[] lifes;
    public GameObject[] flags;
    /// <summary>
    /// Extra flags shown by nextLevel, cycling 1, 2, 3, 4, 0.
    /// </summary>
    private int increment;
    public GameObject[] FithlevelMarker;
    /// <summary>
    /// Index of the next fifth-level marker to reveal.
    /// </summary>
    private int fith;
    public int level;
    public Text levelNumberDisplay;
    private int remainingLives;
	public GameObject [] invaders;
    public GameObject joystick;
    public Text _waves;
    private DateTime dt;

    void Awake() {
        current = this;
    }
    void Start () {
        dt = DateTime.Now;

        print(dt);

        if (PlayerPrefs.HasKey("joystick")) {
            joystick.SetActive(true);
        } else {
            joystick.SetActive(false);
        }
        for (int i = 0; i < flags.Length; i++) {
            flags[i].SetActive(false);
        }
        for (int i = 0; i < FithlevelMarker.Length; i++) {
            FithlevelMarker[i].SetActive(false);
        }
        for (int i = 0; i < lifes.Length; i++) {
            lifes[i].SetActive(false);
        }
        for (int i = 0; i < levels.Length; i++) {
            levels[i].SetActive(false);
        }
        // A positive inspector level wins; at 0 the saved "level" pref is used, or 0 is stored
        // when none exists.
        if(level > 0) {
            levels[level].SetActive(true);
        } else if (PlayerPrefs.HasKey("level")) {
            level = PlayerPrefs.GetInt("level");
        } else {
            PlayerPrefs.SetInt("level", 0);
        }
        flags[0].SetActive(true);
        levels[level].SetActive(true);
        // Displayed one-based: level 0 shows "Level 1".
        levelNumberDisplay.text = "Level " + Mathf.Round(level+1);
        
		liveUpdate ();
        // Polls instead of counting deaths: the tag search rebuilds invaders and levelDone checks
        // for an empty array.
        InvokeRepeating("FindInvaders", 0.2f, 0.2f);
    }

    void FindInvaders() {
        invaders = GameObject.FindGameObjectsWithTag("invaders");
        levelDone();
    }
    
    

    public void Restart() {
        PlayerPrefs.Save();
        DeathMenu.SetActive(false);
    }
    private void levelDone() {
        if (invaders.Length == 0) {
            StartCoroutine("complete");
            
            }
    }
    void liveUpdate() {
        // lives must not exceed lifes.Length.
        for (int i = 0; i < lives; i++) {
            lifes[i].SetActive(true);
        }
    }
	
	IEnumerator loadMainMenu() {
		yield return new WaitForEndOfFrame ();
		SceneManager.LoadScene ("menu");
	}
	
	/// <summary>
	/// Saves prefs, waits a second and moves the player to (0, 5); an inactive player loads
	/// "scene1" instead.
	/// </summary>
	IEnumerator reloadLevel() {

        PlayerPrefs.Save();
        yield return new WaitForSeconds (1.0f);
		player.transform.position = new Vector3 (0f, 5f);
		if (player.activeInHierarchy == false) {
			SceneManager.LoadScene ("scene1");
		}
		lifes[lives].SetActive(false);

    }
	IEnumerator nextLevel() {
		
		yield return new WaitForEndOfFrame ();
		missionComplete.SetActive (false);
        if (increment <= 3) {
            increment++;
        } else {
            increment = 0;
        }
        // At level indices 4, 9, 14 and so on up to 74, another marker appears and only flags[0]
        // stays lit.
        if(level == 4 || level == 9 || level == 14 || level == 19 || level == 24 || level == 29 || level == 34 || level == 39 || level == 44 || level == 49 || level == 54 || level == 59 || level == 64 || level == 69 || level == 74) {
            FithlevelMarker[fith].SetActive(true);
            fith++;
            print(fith);
            for (int i = 0; i < flags.Length; i++) {
                flags[i].SetActive(false);
            }
            flags[0].SetActive(true);
        }
        
        
        
        // With increment 4 this lights flags[1] to flags[4], so flags needs at least five entries.
        for (int i = 0; i <increment; i++) {
            
                flags[i + 1].SetActive(true);
            
        }
        print(level%5);
        if (level == 2 || level == 7 || level == 13 || level == 19 || level == 23) {
            Admanager.Instance.ShowInterstitial();
        }
        // Advances only when no invader is left and the mission-complete panel is hidden.
        if (invaders.Length <= 0 && missionComplete.activeInHierarchy == false) {
            missionComplete.SetActive(false);
            // Below 50 the level rises by one and is saved, so levels needs index 50; from 50 it
            // wraps to 0.
            if (level < 50) {
                levels[level].SetActive(false);
                level++;
                levels[level].SetActive(true);
                PlayerPrefs.SetInt("level", level);
                PlayerPrefs.Save();
                
            }else if(level >= 50 || level == 50) {
                PlayerPrefs.SetInt("level", 0);
                PlayerPrefs.Save();
                levels[level].SetActive(false);
                level = 0;
                levels[level].SetActive(true);
            }
        }
        levelNumberDisplay.text = "Level " + Mathf.Round(level+1);
        yield return 0;
	}
	/// <summary>
	/// After the frame ends, an empty invaders array shows the panel and banner; otherwise both are
	/// hidden.
	/// </summary>
	IEnumerator complete () {
		yield return new WaitForEndOfFrame ();
		if (invaders.Length == 0) {
			missionComplete.SetActive(true);
            Admanager.Instance.showbanner();
        } else {
			missionComplete.SetActive(false);

            Admanager.Instance.hidebanner();
        }
        yield return 0;
	}

	/// <summary>
	/// At three or more lives the count stays, but the icons are still refreshed.
	/// </summary>
	IEnumerator playerAdd () {
        if (lives >= 3) {
            yield return 0;
        } else {
            lives = lives + 1;
        }
        for (int i = 0; i < lives; i++) {
            lifes[i].SetActive(true);
        }


        yield return 0;

    }

    private void OnApplicationQuit() {
        // The leaderboard post happens only when the score equals or beats the stored high score.
        if (scoreManager.current.scoreCount >= scoreManager.current.hiScoreCount) {
            ggPS.current.postScoreToGG();
        }
    }

    /// <summary>
    /// Setting lives to 0 makes respawn hide lifes[0] and revive the player rather than offer the
    /// video.
    /// </summary>
    public void rewardLife() {
        lives = 0;
        liveUpdate();
        rewardVideo.SetActive(false);
        StartCoroutine("respawn");
    }
    /// <summary>
    /// With lives 0 or more, the icon at index lives is hidden; after one second the player gets a
    /// 2.5 s respawn timer and is shown again. Negative lives show the video unless ggScore is
    /// active.
    /// </summary>
    IEnumerator respawn() {
        if(lives > 3) {
            lives = 3;
        }
        PlayerController.current.childCollider.enabled = false;
        if (rewardVideo.activeInHierarchy) {
            yield return 0;
        } else {
            if (lives >= 0) {
                lifes[lives].SetActive(false);

                yield return new WaitForSeconds(1f);
                PlayerController.current.respawnTimer = 2.5f;
                if (PlayerController.current.GetComponent<Renderer>().enabled == false) {
                    PlayerController.current.GetComponent<Renderer>().enabled = true;
                    player.gameObject.SetActive(true);

                }
            } else {
                if (!ggScore.activeInHierarchy) {
                    rewardVideo.SetActive(true);
                }
                
            }

        }
        yield return 0;
    }
}
