using UnityEngine;

public class _enemyHealth : MonoBehaviour {
}
