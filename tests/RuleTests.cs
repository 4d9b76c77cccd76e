/*
 * Checks the rules that the gameplay rests on: the Fabrik chain solver, difficulty interpolation,
 * spawning and wave completion, leg stepping and step timing, clearing children and saving a
 * texture. The solver and difficulty tests build their objects directly and need no scene. The
 * rest load scene 1 through Play and run frames on the stub engine.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The rules that the parts of the game rest on.</summary>
public class RuleTests
{
    [Fact]
    public void FabrikKeepsItsLengthsPinsTheStartAndBendsTowardTheAttractor()
    {
        // Two segments of length 1 from the origin; with the target at 1.5 on x and the attractor
        // high above, the middle joint rises to the apex of a triangle of sides 1, 1 and 1.5:
        // sqrt(1 − 0.75²) ≈ 0.66.
        var fabrik = new Fabrik(Vector3.zero, new Vector3(0, 0, 2), 2, 2);
        fabrik.SetStartEnd(Vector3.zero, new Vector3(1.5f, 0, 0));
        fabrik.SetAttractor(new Vector3(0.75f, 5, 0));
        fabrik.Calculate();
        Assert.Equal(Vector3.zero, fabrik.points[0]);
        Assert.Equal(1, Vector3.Distance(fabrik.points[0], fabrik.points[1]), 3);
        Assert.Equal(1, Vector3.Distance(fabrik.points[1], fabrik.points[2]), 3);
        Assert.Equal(0, Vector3.Distance(new Vector3(1.5f, 0, 0), fabrik.points[2]), 2);
        Assert.Equal(0.66f, fabrik.points[1].y, 2);

        // A target 5 away is out of reach of a chain 2 long, so the chain is expected to lie
        // straight and end at 2 on x.
        fabrik.SetStartEnd(Vector3.zero, new Vector3(5, 0, 0));
        fabrik.Calculate();
        Assert.Equal(0, Vector3.Distance(new Vector3(2, 0, 0), fabrik.points[2]), 3);
    }

    [Fact]
    public void DifficultyLerpClampsTAndRoundsTheCountHalfToEven()
    {
        var easy = new DifficultySettings { attackerCount = 4, attackerHealth = 100 };
        var hard = new DifficultySettings { attackerCount = 9, attackerHealth = 200 };
        var settings = new DifficultySettings();
        // The count runs from 4 to 9: at 0.5 it is 6.5, rounded half to even down to 6; at 0.3 it
        // is 5.5, rounded up to 6; t of 2 or -1 is clamped to the ends.
        settings.Lerp(easy, hard, 0.5f);
        Assert.Equal(6, settings.attackerCount);
        Assert.Equal(150, settings.attackerHealth);
        settings.Lerp(easy, hard, 0.3f);
        Assert.Equal(6, settings.attackerCount);
        settings.Lerp(easy, hard, 2);
        Assert.Equal(9, settings.attackerCount);
        Assert.Equal(200, settings.attackerHealth);
        settings.Lerp(easy, hard, -1);
        Assert.Equal(4, settings.attackerCount);
    }

    [Fact]
    public void SpawnerKeepsThreeAliveOneSpawnPerCooldownAndSpaceSpawnsPastThat()
    {
        Play.Load(1);
        // One enemy after 0.5 s, a second a second later, a third by 4.5 s; with three alive no
        // more spawn though the wave is not all spawned, and Space forces a fourth.
        Play.Hold(0.5f);
        Assert.Equal(1, EnemyManager.GetEnemyCount());
        Play.Hold(1);
        Assert.Equal(2, EnemyManager.GetEnemyCount());
        Play.Hold(3);
        Assert.Equal(3, EnemyManager.GetEnemyCount());
        Assert.False(EnemySpawner.SpawnedAllEnemies());
        Play.Hold(0.1f, KeyCode.Space);
        Assert.Equal(4, EnemyManager.GetEnemyCount());
    }

    [Fact]
    public void WaveFinishesOnlyOnceAllItsAttackersAreSpawnedAndDead()
    {
        Play.Load(1);
        // Wave 0 has four attackers; after NextWave and its 5 s wait, wave 1 has six, so five
        // kills leave it unfinished and the sixth finishes it.
        Play.KillAttackers(4);
        Assert.True(WaveManager.FinishedWave());
        WaveManager.instance.NextWave();
        Play.Hold(5);
        Play.KillAttackers(5);
        Assert.False(WaveManager.FinishedWave());
        Play.KillAttackers(1);
        Assert.True(WaveManager.FinishedWave());
    }

    [Fact]
    public void LegStepsOnlyWhenGrantedAndStepDurationsAreClamped()
    {
        Play.Load(1);
        Play.Hold(2);
        Leg leg = Scenes.legs[0];
        Scenes.legs.Remove(leg);
        Vector3 planted = leg.foot.position;
        // Without permission the leg wants to step but its foot stays put; once canStep is set it
        // steps more than 1 unit along x and canStep is cleared again.
        Play.Hold(0.5f, KeyCode.D);
        Assert.True(leg.stepDesire);
        Assert.Equal(planted, leg.foot.position);
        leg.canStep = true;
        Play.Hold(0.5f, KeyCode.D);
        Assert.False(leg.canStep);
        Assert.True(leg.foot.position.x > planted.x + 1);

        LegsManager legsManager = leg.transform.parent.GetComponent<LegsManager>();
        // Durations are expected to be clamped: an input of 5 gives 0.06 and an input of 0 gives
        // 0.3.
        legsManager.CalculateAnimationDurations(5);
        Assert.Equal(0.06f, Scenes.legs[0].stepAnimationDuration, 3);
        legsManager.CalculateAnimationDurations(0);
        Assert.Equal(0.3f, Scenes.legs[0].stepAnimationDuration, 3);
    }

    [Fact]
    public void ClearDestroysChildrenAtTheFrameEndInPlayModeAndAtOnceInEditMode()
    {
        Play.Load(1);
        Transform parent = new GameObject("Parent").transform;
        new GameObject("Child").transform.SetParent(parent);
        // In play mode Clear leaves the child until the frame ends, as Destroy does in the stub;
        // with Application.isPlaying false it removes the child at once.
        parent.Clear();
        Assert.Equal(1, parent.childCount);
        Play.Hold(1 / 60f);
        Assert.Equal(0, parent.childCount);
        new GameObject("Child").transform.SetParent(parent);
        Application.isPlaying = false;
        parent.Clear();
        Assert.Equal(0, parent.childCount);
    }

    [Fact]
    public void SaveIntoAMissingFolderLogsAndWritesNothing()
    {
        string folder = Directory.CreateTempSubdirectory().FullName, missing = Path.Combine(folder, "missing");
        var log = new StringWriter();
        TextWriter error = System.Console.Error;
        System.Console.SetError(log);
        // Standard error is swapped for a StringWriter around the call and restored after, so the
        // test can read the message Save writes there.
        new Texture2D(1, 1).Save(missing);
        System.Console.SetError(error);
        Assert.Contains(missing + " path does not exist.", log.ToString());
        Assert.Empty(Directory.GetFileSystemEntries(folder));
    }
}
