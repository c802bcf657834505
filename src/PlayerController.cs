using UnityEngine;

public class PlayerController : MonoBehaviour {
	#region Singleton
	public static PlayerController current;

	GameManager gm;

	private void Awake() {
		// The last PlayerController to wake becomes current.
		current = this;
		
	}

	#endregion
	private GameObject go_GM;
	private scoreManager scoremanager;
	
	public GameObject Player;
	public GameObject PlayerDeathPS;
	public bool fire;



	public float powerupTimer;
	public float respawnTimer = 1;
	
	public GameObject shields; 
	public GameObject DeathMenu;
	public SpriteRenderer _rend;
	public Texture2D galaga;
	public Rigidbody2D myRB;
	public Animation myAnim;
	public AudioClip shipExplosion;
	public AudioClip laserSound;
	AudioSource[] source;
	public AudioSource explosion;
	
	public GameObject laser;
	public GameObject player2;
	public Transform muzzle1;
	public Transform muzzle2;
	public Transform muzzle3;
	public float fireRate;
	public float nextFire;

	public float moveSpeed;
	Vector3 moveVelocity;
	bool _triggered = false;
	public bool doubleFire;
	public bool rapidFire;
	public bool autofire;
	BoxCollider2D mytrig;
	public BoxCollider2D childCollider;
	GameObject joystick;
	// Use this for initialization
	void Start () {
		_triggered = false;
		autofire = false;
		source = GetComponents<AudioSource> ();
		mytrig = GetComponent<BoxCollider2D>();
		_rend = GetComponent<SpriteRenderer> ();
		childCollider = gameObject.transform.GetChild (0).GetComponent<BoxCollider2D> ();
		myRB = GetComponent<Rigidbody2D> ();
		mytrig.enabled = false;
		shields.SetActive(false);
		go_GM = GameObject.FindGameObjectWithTag ("GameManager");
		if (go_GM != null) {
			gm = go_GM.GetComponent<GameManager> ();
		}

        joystick = GameObject.FindWithTag("joystick");
    }
	
	// Update is called once per frame
	void Update () {
		powerupTimer -= Time.deltaTime; //keep track of the powerup timer
		// Below zero this runs every frame: power-ups are cleared and fireRate returns to 0.4.
		if (powerupTimer < 0) { //once the timer has reached 0, reset the double fire and base fire Rate of the Player
			player2.SetActive (false);
			doubleFire = false;
			rapidFire = false;
			fireRate = 0.4f;
		}

		// Double fire holds 0.4, overriding rapid fire's 0.25.
		if (doubleFire) {
			fireRate = 0.4f;
		}
		
		respawnTimer -= Time.deltaTime; //keeps track of the length of the respawn timer
		// Starting at 1, the player gets one second of shield with the hit trigger off.
		if (respawnTimer > 0) { //enables a current shield and diable the player trigger collider if the respawn timer hasn't reached 0
			shields.SetActive (true);
			mytrig.enabled = false;
		} else { // reset the current shield and player trigger collider
			shields.SetActive (false);
			mytrig.enabled = true;
		}

        if(autofire == true) {
            // Autofire calls every frame; the nextFire check inside fireLaser limits the rate.
            fireLaser();
        }
        else if (joystick.activeInHierarchy) {
            if (ETCInput.GetButton("Button jump")) {
                if (!laser.gameObject.activeInHierarchy) {
                    if (Time.time > nextFire) {
                        fireLaser();
                    }
                }
                else {
                    return;
                }
            }
        }
        else if (Input.GetAxisRaw("Fire1") > 0 && !joystick.activeInHierarchy) {
            //if the laser gameobject is inactive and time is less than the next fire..
            if (!laser.gameObject.activeInHierarchy) {
                if (Time.time > nextFire) {
                    fireLaser();//...fireLaser();
                }
            }
            else {
                return;
            }
        }
    }

	void FixedUpdate() {
        //if joystick aint active && theres touches..
        if (!joystick.activeInHierarchy && Input.touchCount == 1) {
            //touchStart..
            Touch firstTouch = Input.touches[0]; //get a touches position...

            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(new Vector3(firstTouch.position.x, firstTouch.position.y, moveSpeed)); //camera space converted to worldspace...

            Vector3 pos = transform.position;//get players position...

            pos.x = worldPoint.x; //x position of  the worldpoint or the touch position... most importantly the finger position...

            // Only x follows the finger. Inside FixedUpdate, Time.deltaTime returns the fixed
            // step.
            transform.position = Vector3.MoveTowards(transform.position, pos, moveSpeed * Time.deltaTime); //follow players finger...
        }
        // Keeps x within -2.25 to 2.25 and pins y at -1.15; for example, x = 3 becomes 2.25.
        myRB.position = new Vector3(// locks the players position to the screen
            Mathf.Clamp(myRB.position.x, -2.25f, 2.25f), -1.15f, Mathf.Clamp(0f, 0f, 0f));


        // Once laserShoot sets fire, this fires every physics step; nothing in this class clears
        // it.
        if (fire == true) {
			fireLaser ();
        }
        else if (Input.GetMouseButton(0) && !joystick.activeInHierarchy) {
            fireLaser();
        }
    }

	//checks for enemy projectiles
	//invaders
	//and powerups like : doublefire and rapid fire
	void OnTriggerEnter2D(Collider2D collision){
		// Only one trigger is handled until an exit arrives; OnEnable resets the flag after a
		// respawn.
		if (_triggered)
			return;
		
		_triggered = true;

		// The shield absorbs projectiles only; touching an invader still kills.
		if (collision.gameObject.tag == "enemyProjectile" && shields.activeInHierarchy) {
			collision.gameObject.SetActive (false);
		}
		else if (collision.gameObject.tag == "enemyProjectile" || collision.gameObject.tag == "invaders") {
			collision.gameObject.SetActive (false);
			_Kill ();
		}
		else if (collision.gameObject.tag == "powerup1") {
			player2.SetActive (true);
			doubleFire = true;
			childCollider.enabled = true;
            // 9999 seconds keeps double fire for the rest of the life. A later rapid-fire pickup
            // resets the timer to 5, ending it early.
            powerupTimer = 9999;
			collision.gameObject.SetActive (false);
		}
		else if (collision.gameObject.tag == "powerup") {
			rapidFire = true;
			powerupTimer = 5;
			if(rapidFire == true){
				fireRate = 0.25f;
			}
			collision.gameObject.SetActive (false);
		}
        else if (collision.gameObject.tag == "powerup2") {
            rapidFire = true;
            powerupTimer = 5;
            if (rapidFire == true) {
                fireRate = 0.25f;
            }
            collision.gameObject.SetActive(false);
        }

	}//end of the on trigger


    void OnTriggerExit2D(Collider2D collision) {
		if (!_triggered)
			return;

			_triggered = false;
	}

	
	/// <summary>
	/// Single fire spawns from muzzle1, double fire from muzzle2 and muzzle3.
	/// </summary>
	public void fireLaser(){
		//fire time for the "double fire" and the default
		if (Time.time > nextFire) {
            source[0].PlayOneShot(laserSound, 0.25f);
			if (!doubleFire) {
				nextFire = Time.time + fireRate;
				MF_AutoPool.Spawn (laser, muzzle1.transform.position, Quaternion.identity);
			}

			if (doubleFire) {
				nextFire = Time.time + fireRate;
                MF_AutoPool.Spawn (laser, muzzle2.transform.position, Quaternion.identity);
				MF_AutoPool.Spawn (laser, muzzle3.transform.position, Quaternion.identity);
				player2.SetActive (true);
			}
		}
	}

	//fire method for the old fire button since it allows to press and hold
	public void laserShoot(){
		fire = true;
	}

	public void _Kill ()
	{
		mytrig.enabled = false;
		_rend.enabled = false;
		// Effects spawn at the ship's position before the object is deactivated.
		MF_AutoPool.Spawn(PlayerDeathPS, transform.position, transform.rotation);
		player2.SetActive(false);
		doubleFire = false;
        explosion.Play();
        cShaker.current.shakeDuration = 0.25f;
		gameObject.SetActive (false);
		if (gm.lives > 0) {
			gm.lives--;
		
			// The respawn runs on the GameManager because this object is now inactive and cannot
			// run coroutines.
			gm.StartCoroutine ("respawn");
			//if not the game will be over when player runs out of lives.
		} else {
			Death ();
		}
	}

	public void Death(){
		if (gm.lives <= 0) {
			// With no lives left the reward video shows, and the main menu loads only while it is
			// inactive.
			GameManager.current.rewardVideo.SetActive(true);
		}
		else GameManager.current.StartCoroutine ("respawn");
		if (!GameManager.current.rewardVideo.activeInHierarchy) {
			GameManager.current.StartCoroutine ("loadMainMenu");
		}
		// Ties with the high score are posted too.
		if (scoreManager.current.scoreCount >= scoreManager.current.hiScoreCount) { //if the score is >= to hiscore
			ggPS.current.postScoreToGG (); //post it to gg
		}
	}
	void OnEnable(){ //resets triggered bool to false in case of false trigger detects
		_triggered = false; 
	}

	
}
