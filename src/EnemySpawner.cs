/*
 * Spawns a quota of enemies from a coroutine, placing each one at a random child transform of the
 * spawner with a random horizontal offset. WaveManager sets the quota through SetCounts. The
 * coroutine spends the quota one enemy per cooldown tick, but only while fewer than three enemies
 * are alive. SpawnedAllEnemies reports when the quota has reached zero.
 */
using System.Collections;
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    [SerializeField]
    private float spawnRadius = 5f;
    
    [SerializeField]
    private float attackerSpawnCooldown = 1f;

    public static EnemySpawner instance;

    /// <summary>
    /// Enemies still to spawn this wave. The field is static, so every spawner shares it.
    /// </summary>
    private static int attackerCount;

    private static bool finishedSpawning;

    private void Awake() {
        instance = this;
    }
    void Start()
    {
        StartHandlers();
    }

    // Update is called once per frame
    void Update()
    {
        HandleDebugInput();
    }

    private void StartHandlers()
    {
        StartCoroutine(AttackersHandlerTask());
    }

    /// <summary>
    /// A quota of zero marks spawning finished at once. Any positive quota clears the flag until
    /// the coroutine counts it down to zero.
    /// </summary>
    public static void SetCounts(int _attackerCount)
    {
        attackerCount = _attackerCount;
        OnFinishSpawningType();
    }

   

    public static bool SpawnedAllEnemies()
    {
        return finishedSpawning;
    }

    private static void OnFinishSpawningType()
    {
        finishedSpawning = attackerCount == 0;
    }

    private IEnumerator AttackersHandlerTask()
    {
        while (true)
        {
            if(instance == null){
                yield return null;
            }

            // Caps live enemies: with a quota of 5 and three enemies alive, ticks pass with no
            // spawn until one of them dies.
            if (attackerCount > 0 && EnemyManager.GetEnemyCount() < 3)
            {
                SpawnEnemy();

                attackerCount--;

                if(attackerCount == 0)
                {
                    OnFinishSpawningType();
                }
            }

            // Only one check happens per cooldown, so at the default of 1 second at most one enemy
            // spawns per second.
            yield return new WaitForSeconds(instance.attackerSpawnCooldown);
        }
    }

    private void HandleDebugInput()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SpawnEnemy();
        }
    }

    private static void SpawnEnemy(){
        // Create an Enemy and spawn it at a random location
        Vector3 randomSpawnPosition = GetRandomSpawnPosition();

        GameObject enemy = Instantiate(EnemyManager.GetRandomEnemyPrefab(), randomSpawnPosition, Quaternion.identity);

        enemy.transform.SetParent(null);
    }

    private static Vector3 GetRandomSpawnPosition()
    {
        // Get a random spawn position within the spawn radius

        int randomChild = Random.Range(0, instance.transform.childCount);

        // Each child is a spawn point, so the spawner needs at least one child for GetChild to
        // succeed.
        Vector3 targetSpawnPosition = instance.transform.GetChild(randomChild).position;

        // The offset is applied on X and Z only, within a square of side twice spawnRadius, so Y
        // stays at the child's height.
        targetSpawnPosition.x += Random.Range(-instance.spawnRadius, instance.spawnRadius);
        targetSpawnPosition.z += Random.Range(-instance.spawnRadius, instance.spawnRadius);

        return targetSpawnPosition;
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        foreach (Transform child in transform)
        {
            Gizmos.DrawWireSphere(child.position, spawnRadius);
        }
    }
}
