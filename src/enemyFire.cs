/*
 * Fires enemy projectiles at random. Each frame a random roll may call fireLaser, which spawns a
 * pooled projectile at the muzzle at most once per fireRate, set to 0.5 s at start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class enemyFire : MonoBehaviour {
    public static enemyFire current;
    public float enemyMaxHp;
    public float enemyCurrentHP;
    public float chance;
    public AudioSource laserSound;
    public GameObject explosionEffect;
    public GameObject afterDeathSpawnthis;
    public GameObject[] invaders;
    public GameObject projectile;
    public GameObject muzzle;
    public GameObject[] muzzles;
    public float fireRate;
    private float nextFire;
    public int currentLevel;
    void Awake() {
        current = this;
    }

    void Start() {
        currentLevel = PlayerPrefs.GetInt("level");
        enemyCurrentHP = enemyMaxHp;
        // A saved level of 0 is read as 1.
        if (currentLevel == 0) {
            currentLevel = currentLevel + 1;
        }
        fireRate = 0.5f;
    }

    void Update() {
        // Random.Range(1, 180) on ints gives 1..179, and chance / 100 < 0.0102 holds only for 1,
        // so each frame fires with odds of 1 in 179.
        chance = Mathf.Floor(Random.Range(1, 180));
        if (chance / 100 < .0102f) {
            fireLaser();
        }
    }

    IEnumerator fireChance() {
        chance = Mathf.Floor(Random.Range(1, 180));
        if (chance / 100 < .0602f) {
            fireLaser();
        }
        yield return 0;
    }


    public void fireLaser() {
        if (Time.time > nextFire) {
            // nextFire is the earliest time the next shot may spawn.
            nextFire = Time.time + fireRate;
            if (muzzle) {
                MF_AutoPool.Spawn(projectile, muzzle.transform.position, Quaternion.identity);
            }
        }
    }



}
