/*
 * Sways the object between two points at y 2.65. After three seconds, if letMove is set, it starts
 * an endless yoyo tween along that path.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class enemyMove : MonoBehaviour {
    public static enemyMove current;
    private Vector3[] waypoints;
    public bool letMove;
    private AudioSource backGroundsource;

    void Awake() {
        current = this;
    }
    void Start() {
        waypoints = new[] {
        new Vector3 (-0.5f, 2.65f, 0f),
        new Vector3 (0.5f, 2.65f, 0f)
         };
        StartCoroutine("_InvaderMoveDo");
    }

    void Update() {

    }
    
    
    IEnumerator _InvaderMoveDo() {
        yield return new WaitForSeconds(3f);
        if (letMove) {
            // Because of SetSpeedBased, 0.25 is read as units per second rather than as a
            // duration.
            transform.DOPath(waypoints, 0.25f, PathType.Linear, PathMode.Sidescroller2D, 1)
                .SetOptions(false, AxisConstraint.None, AxisConstraint.Z)
                .SetEase(Ease.Linear)
                .SetSpeedBased().SetLoops(-1, LoopType.Yoyo);
        }
        yield return 0;
    }
}
