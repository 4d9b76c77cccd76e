using UnityEngine;

/// <summary>
/// The shield takes damage first, the rest goes to health; at 0 health the Enemy beside it dies.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public float maxHealth;
    public float maxShield;

    private float health;
    private float shield;

    void Start()
    {
        // Each enemy gets the difficulty of the wave it spawned in.
        maxHealth = DifficultyManager.GetEnemyHealth();
        maxShield = DifficultyManager.GetEnemyShield();
        health = maxHealth;
        shield = maxShield;
    }

    public void TakeDamage(float damage)
    {
        shield -= damage;
        if (shield < 0)
        {
            health += shield;
            shield = 0;
        }

        if (health <= 0)
        {
            GetComponent<Enemy>().OnDeath();
        }
    }

    public float GetHealthPercent()
    {
        return maxHealth == 0 ? 0 : health / maxHealth;
    }

    public float GetShieldPercent()
    {
        return maxShield == 0 ? 0 : shield / maxShield;
    }
}
