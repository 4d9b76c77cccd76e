using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The game keeps static instances, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the game as the host joins it: scenes from Scenes, keys held, frames run.</summary>
static class Play
{
    static Play()
    {
        Scenes.Register();
    }

    public static void Load(int scene)
    {
        Time.timeScale = 1;
        GameStateManager.isPaused = false;
        Input.SetKeys(new KeyCode[0]);
        SceneManager.LoadScene(scene);
        Engine.RunFrame(1 / 60f);
    }

    public static void Hold(float seconds, params KeyCode[] keys)
    {
        Input.SetKeys(keys);
        Engine.Run(seconds);
    }

    public static Enemy AnyEnemy() => GameObject.Find("Enemy(Clone)")?.GetComponent<Enemy>();

    /// <summary>Kills that many attackers as they spawn, for a minute at most.</summary>
    public static void KillAttackers(int count)
    {
        for (int frame = 0; count > 0 && frame < 3600; frame++, Engine.RunFrame(1 / 60f))
            if (AnyEnemy() is Enemy enemy)
            {
                enemy.TakeDamage(1e6f);
                count--;
            }
    }
}
