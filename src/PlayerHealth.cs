using UnityEngine;

/// <summary>
/// The shield takes damage first, the rest goes to health, which stops at 0. Both show as the X
/// scale of their bars.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public static PlayerHealth instance;

    [SerializeField]
    private float maxHealth = 100;

    [SerializeField]
    private float maxShield = 100;

    [SerializeField]
    private RectTransform healthBar;

    [SerializeField]
    private RectTransform shieldBar;

    private float health;
    private float shield;

    private void Awake() {
        instance = this;
    }

    void Start()
    {
        health = maxHealth;
        shield = maxShield;
        UpdateBars();
    }

    public static void Damage(float damage){
        instance.shield -= damage;
        if (instance.shield < 0)
        {
            instance.health = Mathf.Clamp(instance.health + instance.shield, 0, instance.maxHealth);
            instance.shield = 0;
        }
        instance.UpdateBars();
    }

    public static void RegenShield(){
        instance.shield = instance.maxShield;
        instance.UpdateBars();
    }

    private void UpdateBars(){
        healthBar.localScale = new Vector3(health / maxHealth, 1f, 1f);
        shieldBar.localScale = new Vector3(shield / maxShield, 1f, 1f);
    }
}
