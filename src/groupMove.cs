/*
 * After waitTime seconds, moves the object through waypoints1 in a 15-second linear tween that
 * plays back and forth forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class groupMove : MonoBehaviour
{
    public Vector3[] waypoints1;
    public int waitTime;

    void Start()
    {
        StartCoroutine("moveme");

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator moveme() {
        yield return new WaitForSeconds(waitTime);
        transform.DOPath(waypoints1, 15f, PathType.Linear, PathMode.Full3D, 10)
            .SetEase(Ease.Linear)
            .SetLoops(-1, LoopType.Yoyo);

    }
}
