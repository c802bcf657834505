using UnityEngine;

/// <summary>
/// Sits on the camera: while shakeDuration is above 0 the camera stands off its rest position by a
/// small smooth-random offset.
/// </summary>
public class cShaker : MonoBehaviour {
    public static cShaker current;
    public float shakeDuration;
    private float shakeAmount = 0.1f;
    private float shakeSpeed = 100f;
    private Vector3 restPosition;

    void Awake() {
        current = this;
    }

    void Start() {
        restPosition = transform.localPosition;
    }

    void Update() {
        if (shakeDuration > 0) {
            transform.localPosition = restPosition + SmoothRandom.GetVector3(shakeSpeed) * shakeAmount;
            shakeDuration -= Time.deltaTime;
        } else {
            transform.localPosition = restPosition;
        }
    }
}
