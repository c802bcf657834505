using UnityEngine;

public class bossHealth : MonoBehaviour {
    public float enemyMaxHp;
    public float enemyCurrentHP;

    void Start() {
        enemyCurrentHP = enemyMaxHp;
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "projectile") {
            MF_AutoPool.Despawn(collision.gameObject);
            enemyCurrentHP--;
            if (enemyCurrentHP <= 0) {
                gameObject.SetActive(false);
            }
        }
    }
}
