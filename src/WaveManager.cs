/*
 * Runs the wave cycle. StartWave regenerates the player's shield, grants 1000 score, shows the
 * wave number, refreshes the difficulty asset and hands its enemy count to EnemySpawner. EndWave
 * increments the wave and starts the next one after an intermission. FinishedWave reports when
 * spawning is done and every enemy is dead. Ending a wave is triggered through NextWave or
 * EndWave.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class WaveManager : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI waveText;
    [SerializeField]
    private DifficultySettings wave0DifficultySettings;
    [SerializeField]
    private DifficultySettings wave10DifficultySettings;
    /// <summary>
    /// Overwritten at each wave start by UpdateDifficultySettings.
    /// </summary>
    [SerializeField]
    private DifficultySettings currentDifficultySettings;
    [SerializeField]
    private int currentWave;

    public static WaveManager instance;

    [SerializeField]
    private float waveIntermissionDuration = 5;

    #region Encapsulated methods
    public static int GetCurrentWave(){
        return instance.currentWave;
    }

    public static DifficultySettings CurrentDifficultySettings(){
        return instance.currentDifficultySettings;
    }

    public static int AttackerCount(){
        return instance.currentDifficultySettings.attackerCount;
    }

    #endregion

    private void Awake() {
        instance = this;
    }

    void Start()
    {
        StartWave();
    }


    public void NextWave()
    {
        EndWave();
    }

    public static bool FinishedWave(){
        return EnemySpawner.SpawnedAllEnemies() && EnemyManager.AllEnemiesDead();
    }

    private static void StartWave()
    {
        // Appliy wave beginning actions
        PlayerHealth.RegenShield();
        ScoreManager.AddScore(1000);
        
        instance.waveText.text = "Wave " + instance.currentWave;

        UpdateDifficultySettings();

        // Pass settings for enemy spawner to consume
        EnemySpawner.SetCounts(instance.currentDifficultySettings.attackerCount);
    }

    public static void EndWave()
    {
        // Apply wave ending actions
        
        instance.StartCoroutine(instance.IEndWave());
    }

    public IEnumerator IEndWave(){
        // The wave number rises at once, so GetCurrentWave already reports the next wave during
        // the intermission.
        instance.currentWave++;
        yield return new WaitForSeconds(waveIntermissionDuration);
        StartWave();
    }

    private static void UpdateDifficultySettings()
    {
        // Wave n blends at n * 0.1: wave 4 is 40% of the way to the wave 10 settings, and Lerp
        // clamps from wave 10 on. The result is written into the assigned asset itself, so
        // anything else holding that asset sees it.
        instance.currentDifficultySettings.Lerp(instance.wave0DifficultySettings, instance.wave10DifficultySettings, instance.currentWave * 0.1f);
    }
}
