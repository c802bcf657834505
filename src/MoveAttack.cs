/*
 * Runs an enemy's dive attack. Each time the component is enabled, it detaches the enemy from its
 * parent, builds path waypoints around its current position, and picks one of several DOTween
 * paths by comparing its x with the player's and rolling random numbers. While the path runs,
 * enemyFire is enabled. When the path completes, firing stops, the enemy jumps to a point at y 6
 * and rotates for one second, then this component is disabled and MoveToStart enabled while the
 * enemy tweens back to StartPosition. The parent's AttackEnabled counter is raised in moveAtk and
 * lowered in OnDisable, so each enable is matched by one disable.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class MoveAttack : MonoBehaviour
{
    private MoveToStart moveToStart;
    /// <summary>
    /// Only diveAttack has a case in attackPattern; with any other value, enabling the component
    /// starts no path.
    /// </summary>
    public enum mState
    {
        diveAttack,
        p2,
        p3,
        p4
    }

    public mState _mStates;
    private MoveAttack moveAttack;
    private enemyFire enemyFire;
    private AttackEnabled atk;
    public Transform StartPosition;
    public bool moving;
    /// <summary>
    /// Every path tween uses SetSpeedBased, so DOTween reads this value as a speed in units per
    /// second, not as a duration.
    /// </summary>
    public float pathDuration;
    /// <summary>
    /// Rebuilt in moveAtk on each enable, with the first point placed relative to where the enemy
    /// is at that moment.
    /// </summary>
    Vector3[] waypoints;
    Vector3[] waypoints1;
    Vector3[] waypoints00;
    Vector3[] waypoints01;
    Vector3[] waypoints02;
    public Transform mySphere;
    public Transform player;
    private AudioSource[] moveSound;
    public AudioClip moveS;
    /// <summary>
    /// Fixed coordinates, not relative to the enemy. The enemy is unparented before any path
    /// starts, so these act as world positions. The ten points end near y -3.5.
    /// </summary>
    private Vector3[] waypoints_playercircright =
    {  new Vector3(0.8992987f, 1.968871f, 0),
        new Vector3(1.788642f, 0.7570187f, 0),
        new Vector3(1.896147f, -0.2886939f, 0),
        new Vector3(1.77887f, -1.715552f, 0),
        new Vector3(-0.1855037f, -2.722172f, 0),
        new Vector3(-1.573272f, -1.90124f, 0),
        new Vector3(-1.319173f, 0.04359007f, 0),
        new Vector3(-0.1366394f, 0.9720261f, 0),
        new Vector3(1.182716f, 0.141319f, 0),
        new Vector3(1.436814f, -3.5149033f, 0),

    };

    void Awake()
    {
        // The first search runs after one second, then once per second. attackPattern reads player
        // on the first enable, before any search has run, so the inspector value must already be
        // set.
        InvokeRepeating("findPlayer", 1, 1f);
    }

    void Start()
    {
        // Start runs after the first OnEnable, so the first attack's tweens are built with the
        // serialized value; 1.35 applies from the second enable on.
        pathDuration = 1.35f;
    }

    void findPlayer()
    {
        GameObject found = GameObject.FindGameObjectWithTag("Player");
        // When no tagged object exists, the last found transform is kept.
        if (found != null)
        {
            player = found.transform;
        }
    }

    /// <summary>
    /// Chooses a path from which side of the player the enemy is on, then from one or two random
    /// rolls, and chains the same ending to every path: stop firing, teleport, rotate, then
    /// _resetPosition.
    /// </summary>
    void attackPattern()
    {
        switch (_mStates)
        {
            case mState.diveAttack:
                if (transform.position.x > player.position.x)
                {
                    // Integer Random.Range excludes its maximum, so it yields 1 to 1499; 499 of
                    // those are below 500, about one third.
                    if (Random.Range(1, 1500) < 500)
                    {
                        // Yields 1 to 999, of which 549 are below 550, about 55 percent.
                        if (Random.Range(1, 1000) < 550)
                        {
                            transform.DOPath(waypoints, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        // Since the enemy has no parent, localPosition is the
                                        // world position, so this jumps straight to x -1, y 6.
                                        transform.localPosition = new Vector3(-1, 6, 0);

                                        // The one-second rotation's completion is what hands
                                        // control back through _resetPosition.
                                        transform.DORotate(new Vector3(0, 0, -180), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                        else
                        {
                            transform.DOPath(waypoints1, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        transform.localPosition = new Vector3(-1, 6, 0);

                                        transform.DORotate(new Vector3(0, 0, 0), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                    }
                    else
                    {
                        // Repeats the outer test, and nothing moves the enemy between the two
                        // checks. So this branch always runs, taking waypoints00 for about two
                        // thirds of dives from the right.
                        if (transform.position.x > player.transform.position.x)
                        {
                            transform.DOPath(waypoints00, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        // Unlike the other right-side endings, this one teleports
                                        // to x +1.
                                        transform.localPosition = new Vector3(1, 6, 0);

                                        transform.DORotate(new Vector3(0, 0, -180), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                    }
                }
                else if (transform.position.x < player.transform.position.x)
                {
                    // Same odds as the right side, but with the paths for an enemy left of the
                    // player.
                    if (Random.Range(1, 1500) < 500)
                    {
                        if (Random.Range(1, 1000) < 550)
                        {
                            transform.DOPath(waypoints1, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        transform.localPosition = new Vector3(-1, 6, 0);

                                        transform.DORotate(new Vector3(0, 0, 180), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                        else
                        {
                            transform.DOPath(waypoints01, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        transform.localPosition = new Vector3(-1, 6, 0);

                                        transform.DORotate(new Vector3(0, 0, -180), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                    }
                    else
                    {
                        // Reached about two thirds of the time. About 55 percent of those use
                        // waypoints01, the rest the fixed circling path.
                        if (Random.Range(1, 1000) < 550)
                        {
                            transform.DOPath(waypoints01, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                  .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                  .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                  .SetEase(Ease.Linear)
                                  .SetSpeedBased()
                                  .OnComplete(() =>
                                  {
                                      enemyFire.enabled = false;
                                      transform.localPosition = new Vector3(-1, 6, 0);

                                      transform.DORotate(new Vector3(0, 0, 180), 1, RotateMode.Fast).OnComplete(() =>
                                      {
                                          _resetPosition();
                                      });
                                  });
                        }
                        else
                        {
                            // The only branch whose path ignores the enemy's current position.
                            transform.DOPath(waypoints_playercircright, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                                    .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                                    .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                                    .SetEase(Ease.Linear)
                                    .SetSpeedBased()
                                    .OnComplete(() =>
                                    {
                                        enemyFire.enabled = false;
                                        transform.localPosition = new Vector3(-1, 6, 0);

                                        transform.DORotate(new Vector3(0, 0, 180), 1, RotateMode.Fast).OnComplete(() =>
                                        {
                                            _resetPosition();
                                        });
                                    });
                        }
                    }
                }
                else
                {
                    // Reached only when the enemy's x exactly equals the player's.
                    transform.DOPath(waypoints1, pathDuration, PathType.CatmullRom, PathMode.TopDown2D, 1)
                            .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                            .SetLookAt(0.01f, Vector3.forward, Vector3.right)
                            .SetEase(Ease.Linear)
                            .SetSpeedBased()
                            .OnComplete(() =>
                            {
                                enemyFire.enabled = false;
                                transform.localPosition = new Vector3(1, 6, 0);

                                transform.DORotate(new Vector3(0, 0, 0), 1, RotateMode.Fast).OnComplete(() =>
                                {
                                    _resetPosition();
                                });
                            });
                }
                break;
        }
    }

    /// <summary>
    /// Ends an attack by switching from this component to MoveToStart and tweening back to
    /// StartPosition.
    /// </summary>
    void _resetPosition()
    {
        // GetComponent returns the first MoveAttack on this object. Disabling it runs OnDisable,
        // which lowers the dive counter in AttackEnabled.
        moveAttack.enabled = false;
        moveToStart.enabled = true;

        if (StartPosition)
        {
            // Takes three seconds. Without a StartPosition, the enemy stays at its teleport point
            // with MoveToStart enabled.
            transform.DOMove(StartPosition.position, 3, false);
        }
    }

    /// <summary>
    /// Waits until the end of the frame, restarts tweens targeting this transform, then starts a
    /// new attack path.
    /// </summary>
    IEnumerator attackMode()
    {
        yield return new WaitForEndOfFrame();
        transform.DORestart();
        attackPattern();
    }

    /// <summary>
    /// Sets up and launches one dive: caches components, raises the dive counter, detaches from the
    /// parent, builds the waypoint arrays, starts the path, then enables firing and plays the move
    /// sound.
    /// </summary>
    void moveAtk()
    {
        moveToStart = GetComponent<MoveToStart>();
        moveAttack = GetComponent<MoveAttack>();
        // Must run before the parent is cleared below; afterwards, GetComponentInParent would
        // search only this object and its new parents.
        atk = GetComponentInParent<AttackEnabled>();
        atk.divingAdd(1);
        if (moveToStart)
        {
            // Switched off so MoveToStart does not run during the dive; _resetPosition switches it
            // back on.
            moveToStart.enabled = false;
        }

        // Unparenting makes localPosition equal world position, which the teleports in
        // attackPattern rely on.
        gameObject.transform.parent = null;

        moving = false;
        this.enemyFire = GetComponent<enemyFire>();
        moveSound = GetComponents<AudioSource>(); 

        // The first point sits above and to the left of the enemy. For example, an enemy at (2, 3)
        // gets x between 1.3 and 1.5 and y between 3.5 and 3.55. The remaining points are fixed.
        waypoints = new[] { new Vector3(transform.position.x + Random.Range(-0.5f, -0.7f), transform.position.y + Random.Range(0.5f, 0.55f), 0),
        new Vector3(-1.965504f, -0.6736934f, 0),
        new Vector3(-0.9707338f, -1.038156f, 0),
        new Vector3(-0.4617511f, 0.2753161f, 0),
        new Vector3(-1.155407f, 0.9530541f, 0),
        new Vector3(-1.847008f, 0.2839653f, 0),
        new Vector3(-1.271862f, -3.546299f, 0), };
        // The fixed points mirror those of waypoints in x, but the first point is still offset to
        // the left of the enemy.
        waypoints1 = new[] { new Vector3(transform.position.x + Random.Range(-0.5f, -0.7f), transform.position.y + Random.Range(0.5f, 0.55f), 0),
        new Vector3(1.965504f, -0.6736934f, 0),
        new Vector3(0.9707338f, -1.038156f, 0),
        new Vector3(0.4617511f, 0.2753161f, 0),
        new Vector3(1.155407f, 0.9530541f, 0),
        new Vector3(1.847008f, 0.2839653f, 0),
        new Vector3(1.271862f, -3.546299f, 0), };

        // The second point uses the two-argument Vector3 constructor, so z is 0, x falls between
        // 0.5 and 1, and y is 0. The integer Random.Range(-1, 1) in the last point yields only -1
        // or 0.
        waypoints00 = new[] { new Vector3(transform.position.x + Random.Range(0.5f, 0.7f), transform.position.y + Random.Range(0.5f, 0.55f), 0),
        new Vector3(Random.Range(1.0f, 0.5f), 0),
        new Vector3(Random.Range(-1.0f, -2.5f), -4, 0),
        new Vector3(Random.Range(-1, 1), -3.4f, 0)

        };
        // Mirror of waypoints00: the first point is to the left, the second has negative x, and
        // the third has positive x.
        waypoints01 = new[] { new Vector3(transform.position.x + Random.Range(-0.5f, -0.7f), transform.position.y + Random.Range(0.5f, 0.55f), 0),
        new Vector3(Random.Range(-1f, -1.5f), 0),
        new Vector3(Random.Range(1f, 1.5f), -4, 0),
        new Vector3(Random.Range(-1, 1), -3.4f, 0)

        };
        waypoints02 = new[] { new Vector3(1.9617910f, 2.1367420f, 0f),
      

        new Vector3(0.8982084f, 1.454605f, 0f),
            new Vector3(1.655595f, 1.218973f, 0f),
            new Vector3(0.6541620f, 1.109573f , 0f),
            new Vector3(1.428380f, 0.7224641f , 0f),
            new Vector3(0.3932852f, -2.761515f, 0f),


        };
        // The path starts before firing is enabled; the path's OnComplete turns firing off again.
        attackPattern();
        enemyFire.enabled = true;
        // Index 0 requires at least one AudioSource on this object.
        moveSound[0].Play();
    }

    void OnEnable()
    {
        // Every enable, including the first, launches a new dive.
        moveAtk();
    }

    void OnDisable()
    {
        // Balances the divingAdd(1) in moveAtk; atk is assigned only there, so the counter stays
        // paired with each enable.
        atk.divingAdd(-1);
    }
}
