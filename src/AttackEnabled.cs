using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on the group that is the invaders' parent and sends them to dive, one every few seconds,
/// at most two at a time.
/// </summary>
public class AttackEnabled : MonoBehaviour {
    public bool canDive;
    private int diving;
    private float nextDive;
    private float diveDelay = 3f;

    void Start() {
        // MoveAttack finds the player 1 s after its Awake; no dive comes before that.
        nextDive = Time.time + diveDelay;
    }

    public void divingAdd(int i) {
        diving += i;
    }

    void Update() {
        if (Time.time < nextDive) {
            return;
        }
        nextDive = Time.time + diveDelay;
        if (!canDive || diving >= 2) {
            return;
        }
        // Invaders back in formation: still children of the group, not diving and done flying in.
        List<MoveAttack> ready = new List<MoveAttack>();
        for (int i = 0; i < transform.childCount; i++) {
            MoveAttack attack = transform.GetChild(i).GetComponent<MoveAttack>();
            if (attack && !attack.enabled && attack.gameObject.activeInHierarchy && !attack.GetComponent<MoveToStart>().dive) {
                ready.Add(attack);
            }
        }
        if (ready.Count > 0) {
            ready[Random.Range(0, ready.Count)].enabled = true;
        }
    }
}
