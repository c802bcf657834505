/*
 * Tracks an invader's hit points and reacts to player projectiles. Each trigger contact from a
 * "projectile" returns the shot to the pool and takes one hit point. For ordinary invaders it also
 * adds score, doubled when the player is within 3.15 units. Objects whose name contains "e4" may
 * be marked at start to flash red and drop defObject[0] when hit. Bosses shake and are deactivated
 * by death instead of being destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class enemieDamage : MonoBehaviour {
    public _enemyHealth health;
    public float enemyMaxHp;
    public float enemyCurrentHP;
    public int scorePoint;
    public float spawnThresholdGem, spawnThresholdCrate;
    public bool boss;
    public bool bonus;
    public GameObject invaderMover;
    public AudioClip explosion1, explosion2;
    public Transform player;
    private AudioSource[] explodeSound1;

    public GameObject[] afterDeathSpawnthis;
    public GameObject[] defObject;
    public bool spawnBonus;
    public GameObject explosionEffect;
    public GameObject bossDeathEffect;
    public GameObject points, DoublePoints;

    void Start() {
        explodeSound1 = GetComponents<AudioSource>();
        enemyCurrentHP = enemyMaxHp;
        if (gameObject != null) {
            player = GameObject.Find("player").transform;
        }
        // From level index 2, Random.Range(1, 2050) on ints gives 1..2049, so 59 in 2049 non-bonus
        // objects pass; only "e4" ones then get spawnBonus and the flashing.
        if (GameManager.current.level > 1) {
            if (Random.Range(1, 2050) < 60) {
                if (!bonus) {

                    if (gameObject.name.Contains("e4")) {
                        spawnBonus = true;
                        StartCoroutine("onHit");
                    } else {
                        spawnBonus = false;

                        return;
                    }
                }
            }
        }

    }



    public void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "projectile") {
            PlayerController.current.nextFire -= .15f;
            if (explodeSound1[0] != null) {
                explodeSound1[0].Play();
                MF_AutoPool.Despawn(collision.gameObject);

            } else {
                MF_AutoPool.Despawn(collision.gameObject);

            }
            // Ordinary invaders and bonus objects take the drop and scoring path; other hit
            // objects only lose a hit point.
            if ((gameObject.tag == "invaders" && !boss) || bonus == true) {
                int currentLevel = GameManager.current.level;
                // At level index 2 and above, each hit on an "e4" object with spawnBonus set
                // spawns defObject[0] at its position; indices 0 and 1 never do.
                if (currentLevel > 1 && currentLevel < 5 && spawnBonus) {
                    if (defObject.Length > 0) {
                        if (gameObject.name.Contains("e4")) {
                            GameObject.Instantiate(defObject[0], transform.position, Quaternion.identity);
                        }
                    }
                } else if (currentLevel >= 5) {
                    if(gameObject.name.Contains("e4")) {
                        if (spawnBonus) {
                            if (defObject.Length > 0) {
                                if (gameObject.name.Contains("e4")) {
                                    GameObject.Instantiate(defObject[0], transform.position, Quaternion.identity);
                                }
                            }
                        }
                    }
                }
                enemyCurrentHP--;
                if (enemyCurrentHP <= 0 && !boss) {
                    // Kills near the player pay double: with scorePoint 10, a kill at distance 3
                    // adds 20 and one at distance 4 adds 10. Only the far case punches the score
                    // text.
                    float distancefrmPlyr = Vector3.Distance(player.position, transform.position);

                    if (distancefrmPlyr <= 3.15f) {
                        if (DoublePoints) {
                            DoublePoints.transform.rotation = Quaternion.identity;
                            DoublePoints.SetActive(true);
                            scoreManager.current.scoreCount = scoreManager.current.scoreCount + scorePoint*2;
                        } else {
                            scoreManager.current.scoreCount = scoreManager.current.scoreCount + scorePoint*2;
                        }
                    } else {
                        if (points) {
                            points.transform.rotation = Quaternion.identity;
                            points.SetActive(true);
                            scoreManager.current.scoreCount = scoreManager.current.scoreCount + scorePoint;
                        } else {
                            scoreManager.current.scoreCount = scoreManager.current.scoreCount + scorePoint;
                        }
                        scoreManager.current.scoreText.transform.DOPunchScale(new Vector3(0.25f, 0.15f), 0.25f, 1, 0.15f);
                    }
                }
            } else {
                enemyCurrentHP--;
            }

            // A dead boss adds scorePoint once and turns off its collider so no further trigger
            // reaches it.
            if (boss && enemyCurrentHP <= 0) {
                scoreManager.current.scoreCount = scoreManager.current.scoreCount + scorePoint;
                if (points) {
                    points.transform.rotation = Quaternion.identity;
                    points.SetActive(true);
                }
                MF_AutoPool.Spawn(explosionEffect, transform.position, Quaternion.identity);
                GetComponent<Collider2D>().enabled = false;
                StartCoroutine("death");
            } else if (enemyCurrentHP > 0) {
                // A surviving target gets an explosion per hit; a killed ordinary one gets one
                // below before being destroyed.
                MF_AutoPool.Spawn(explosionEffect, transform.position, Quaternion.identity);
            }

            if (enemyCurrentHP <= 0 && !boss) {
                MF_AutoPool.Spawn(explosionEffect, transform.position, Quaternion.identity);
                Destroy(gameObject);
            }
            if (defObject == null) {
                return;
            }

        }
    }

    IEnumerator death() {
        // When the 0.5 s shake ends, the callback plays the sound, spawns the boss effect, kills
        // remaining tweens and deactivates the object.
        transform.DOShakePosition(0.5f, 2f, 5, 90f, false, true).OnComplete(() => {
            if (gameObject != null) {
                explodeSound1[0].Play();
                MF_AutoPool.Spawn(bossDeathEffect, gameObject.transform.position, gameObject.transform.rotation);
                transform.DOKill();
                gameObject.SetActive(false);
            }
        });
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// After two seconds, toggles an "e4" object's colour 15 times at 0.25 s steps, red on even
    /// steps, then leaves it white.
    /// </summary>
    IEnumerator onHit() {
        if (gameObject.name.Contains("e4")) {
            yield return new WaitForSeconds(2f);
            Color color = GetComponent<Renderer>().material.color;
            for (int i = 0; i < 15; i++) {
                yield return new WaitForSeconds(0.25f);
                GetComponent<Renderer>().material.color = i % 2 == 0 ? Color.red : color;
            }
            GetComponent<Renderer>().material.color = Color.white;
        } else {
            yield return 0;
        }
        yield return 0;

    }
}
