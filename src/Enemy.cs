/*
 * Registers each enemy with EnemyManager for as long as it exists and forwards damage and health
 * queries to its EnemyHealth. OnDeath spawns a resource, awards score, plays the kill effects and
 * sound, then destroys the object.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public EnemyHealth enemyHealth;
    private void Start() 
    {
        EnemyManager.AddEnemy(this);
    }

    private void OnDestroy() {
        EnemyManager.RemoveEnemy(this);
    }

    public void TakeDamage(float damage)
    {
        enemyHealth.TakeDamage(damage);
    }

    public float GetHealthPercent()
    {
        return enemyHealth.GetHealthPercent();
    }

    public float GetShieldPercent()
    {
        return enemyHealth.GetShieldPercent();
    }

    public void OnDeath()
    {
        ResourceSpawner.SpawnRandomResource(transform.position);
        // Each max value is truncated before adding, then 100 per wave is added: 50.7 health and
        // 20 shield on wave 3 give 50 + 20 + 300 = 370.
        ScoreManager.AddScore((int)enemyHealth.maxHealth + (int)enemyHealth.maxShield + (WaveManager.GetCurrentWave() * 100));
        EnemyManager.RemoveEnemy(this);
        CameraEffects.BeginKillEffect();
        EffectsManager.SpawnExplosion(transform.position);
        SoundManager.PlaySoundAt("Enemy Explosion", transform.position, true);
        Destroy(gameObject);
    }

}
