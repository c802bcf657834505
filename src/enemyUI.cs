/*
 * Gives its object a floating health bar. Start builds a panel from healthPrefab under the first
 * Canvas found. Update sets its slider from enemieDamage hit points, or from bossHealth when that
 * component is absent, and keeps the panel 0.35 units above the object in screen space. Enabling
 * and disabling the object shows and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
public class enemyUI : MonoBehaviour {
    enemieDamage enemieDamage;
    bossHealth bossHealth;
    public Canvas canvas;
    public GameObject healthPrefab;
    public GameObject healthPanel;
    public Slider healthSlider;
    public float healthPanelOffset = 0.35f;

    private float enemyHP;
    // Use this for initialization
    void Start() {
        canvas = FindObjectOfType<Canvas>();
        enemieDamage = GetComponent<enemieDamage>();
        bossHealth = GetComponent<bossHealth>();
        healthPanel = Instantiate(healthPrefab);
        healthPanel.transform.SetParent(canvas.transform, false);
        healthSlider = healthPanel.GetComponentInChildren<Slider>();
    }

    // Update is called once per frame
    void Update() {
        if (enemieDamage) {
            // Scaled to a percentage: 3 of 4 hit points gives 75, so the slider should run from 0
            // to 100.
            enemyHP = (enemieDamage.enemyCurrentHP / enemieDamage.enemyMaxHp) * 100;
        } else if (bossHealth) {
            enemyHP = ( bossHealth.enemyCurrentHP / bossHealth.enemyMaxHp) * 100;

        }
        healthSlider.value = enemyHP;
        Vector3 worldPos = new Vector3(transform.position.x, transform.position.y + healthPanelOffset, transform.position.z);
        Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
        healthPanel.transform.position = screenPos;
        
    }


    private void OnEnable() {
        if (healthPanel) {
            healthPanel.SetActive(true);
        }
    }

    private void OnDisable() {
        if (healthPanel) {
            healthPanel.SetActive(false);
        }
    }



}
