using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the living enemies. Removing an enemy that is not in the list does nothing.
/// </summary>
public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    [SerializeField]
    private List<GameObject> enemyPrefabs = new List<GameObject>();

    private static List<Enemy> enemies = new List<Enemy>();

    private void Awake() {
        instance = this;
    }

    public static GameObject GetRandomEnemyPrefab(){
        return instance.enemyPrefabs[Random.Range(0, instance.enemyPrefabs.Count)];
    }

    public static void AddEnemy(Enemy enemy){
        enemies.Add(enemy);
    }

    public static void RemoveEnemy(Enemy enemy){
        enemies.Remove(enemy);
    }

    public static int GetEnemyCount(){
        return enemies.Count;
    }

    public static bool AllEnemiesDead(){
        return enemies.Count == 0;
    }
}
