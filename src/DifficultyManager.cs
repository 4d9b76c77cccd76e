/*
 * Exposes the enemy stats of one DifficultySettings asset through static getters that read it via
 * the instance set in Awake. Every getter needs a DifficultyManager that has already woken and has
 * currentDifficulty assigned.
 */
using UnityEngine;

public class DifficultyManager : MonoBehaviour
{
    public static DifficultyManager instance;

    [SerializeField]
    private DifficultySettings currentDifficulty;

    private void Awake() {
        instance = this;
    }

    #region getter methods

    public static float GetEnemyDamage(){
        return instance.currentDifficulty.attackerDamage;
    }

    public static float GetEnemyHealth()
    {
        return instance.currentDifficulty.attackerHealth;
    }

    public static float GetEnemyShield(){
        return instance.currentDifficulty.attackerShield;
    }

    public static int GetEnemyCount(){
        return instance.currentDifficulty.attackerCount;
    }

    #endregion
    
}
