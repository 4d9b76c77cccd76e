/*
 * Plays the game through its scenes on the stub engine and checks what each part visibly does. A
 * typical test loads a scene with Play.Load, holds keys for a stretch of time with Play.Hold, then
 * inspects the objects and texts that Scenes keeps references to. The tests load scene 0 for the
 * menu and scene 1 for the game. A few tests build their own objects and attach game components to
 * them instead of using the scene's. Static state such as Time.timeScale and the pause flag
 * outlives a test, which is why Play.Load resets it and tests run one at a time.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each part of the game, played through the scenes that Scenes builds.</summary>
public class GameplayTests
{
    [Fact]
    public void MenuClosesTheControlsAndStartsTheGame()
    {
        Play.Load(0);
        Assert.Same(Scenes.startButton, Button.selected);
        // JoystickButton1 is expected to hide the controls panel; Return then clicks the selected
        // start button through Button.Update, and the requested scene is only loaded at the start
        // of the next frame, which the 0.1 s hold covers.
        Play.Hold(0.1f, KeyCode.JoystickButton1);
        Assert.False(Scenes.controlsPanel.activeSelf);
        Play.Hold(0.1f, KeyCode.Return);
        Assert.Equal(1, Scenes.loaded);
        Assert.Equal("Wave 0", Scenes.waveText.text);
    }

    [Fact]
    public void MusicPlaysASongThenAnotherAfterTheDelay()
    {
        Play.Load(1);
        Assert.True(Scenes.music.isPlaying);
        Assert.Equal(0.5f, Scenes.music.volume);
        // One second past the clip's length, isPlaying, which the stub works out from Time.time,
        // the clip length and the pitch, has turned false.
        Play.Hold(Scenes.music.clip.length + 1);
        Assert.False(Scenes.music.isPlaying);
        // By 2.5 s later another song is expected to be playing, so the delay between songs must
        // fit inside that window.
        Play.Hold(2.5f);
        Assert.True(Scenes.music.isPlaying);
    }

    [Fact]
    public void NextWaveAfterTheIntermissionRaisesTheDifficulty()
    {
        Play.Load(1);
        Assert.Equal(100, DifficultyManager.GetEnemyHealth());
        WaveManager.instance.NextWave();
        // NextWave is expected to wait about five seconds before the wave begins: the text is
        // unchanged at 4.9 s and shows Wave 1 by 5.1 s.
        Play.Hold(4.9f);
        Assert.Equal("Wave 0", Scenes.waveText.text);
        Play.Hold(0.2f);
        Assert.Equal("Wave 1", Scenes.waveText.text);
        // Wave 1 is expected to raise enemy health from 100 to 140 and set the shield to half of
        // that, 70.
        Assert.Equal(140, DifficultyManager.GetEnemyHealth(), 3);
        Assert.Equal(70, DifficultyManager.GetEnemyShield(), 3);
        Assert.Equal(6, WaveManager.AttackerCount());
    }

    [Fact]
    public void EnemiesSpawnNearASpawnPoint()
    {
        Play.Load(1);
        Play.Hold(0.5f);
        Vector3 position = Play.AnyEnemy().transform.position;
        // Spawn points are expected to lie 15 to 25 units out on x on either side, hence the
        // absolute value, and 15 to 25 on z, at a height of 1.
        Assert.InRange(System.Math.Abs(position.x), 15, 25);
        Assert.InRange(position.z, 15, 25);
        Assert.Equal(1, position.y);
    }

    [Fact]
    public void DamageTakesTheShieldThenHealthAndDeathLeavesItsEffects()
    {
        Play.Load(1);
        Play.Hold(0.5f);
        Enemy enemy = Play.AnyEnemy();
        Vector3 where = enemy.transform.position, rest = Scenes.cameraTransform.localPosition;
        // A full shield of 50, half of the health of 100, fits these numbers: 30 damage leaves 20
        // of 50 (0.4); 70 more spends the last 20 and takes 50 of 100 health (0.5); 50 more kills.
        enemy.TakeDamage(30);
        Assert.Equal(0.4f, enemy.GetShieldPercent(), 3);
        Assert.Equal(1, enemy.GetHealthPercent());
        enemy.TakeDamage(70);
        Assert.Equal(0, enemy.GetShieldPercent());
        Assert.Equal(0.5f, enemy.GetHealthPercent(), 3);
        enemy.TakeDamage(50);
        Assert.Equal("Score 1150", Scenes.scoreText.text);
        Assert.Equal(where, GameObject.Find("Resource(Clone)").transform.position);
        Assert.Equal(where, GameObject.Find("Explosion(Clone)").transform.position);
        AudioSource sound = GameObject.Find("Sound Enemy Explosion").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal(where, sound.transform.position);
        // Asking for a sound by a name with no clip behind it is expected to create no sound
        // object.
        SoundManager.PlaySoundAt("Missing", where, false);
        Assert.Null(GameObject.Find("Sound Missing"));
        // A frame later the dead enemy is expected to be gone and the camera off its rest
        // position.
        Play.Hold(0.1f);
        Assert.Equal(0, EnemyManager.GetEnemyCount());
        Assert.NotEqual(rest, Scenes.cameraTransform.localPosition);
        // Two seconds on, the explosion and its sound object are expected to have been destroyed.
        Play.Hold(2);
        Assert.Null(GameObject.Find("Explosion(Clone)"));
        Assert.Null(GameObject.Find("Sound Enemy Explosion"));
    }

    [Fact]
    public void HudIconScalesItsBarsAndHides()
    {
        var icon = new GameObject("Icon", typeof(RectTransform));
        var health = (RectTransform)new GameObject("Health", typeof(RectTransform)).transform;
        var shield = (RectTransform)new GameObject("Shield", typeof(RectTransform)).transform;
        health.SetParent(icon.transform);
        // Only the health bar is parented under the icon, so hiding the icon makes it inactive;
        // active reads activeInHierarchy in the stub.
        var hud = Scenes.Add<EnemyHUDIcon>(icon, new { healthTransform = health, shieldTransform = shield });
        hud.SetHealthAndShieldPercent(0.5f, 0.25f);
        // Percentages go into the x scale alone: 0.5 health gives (0.5, 1, 1).
        Assert.Equal(new Vector3(0.5f, 1, 1), health.localScale);
        Assert.Equal(new Vector3(0.25f, 1, 1), shield.localScale);
        hud.SetVisible(false);
        Assert.False(health.gameObject.active);
    }

    [Fact]
    public void SpiderWalksTurnsItsHeadAndStaysStillWhilePaused()
    {
        Play.Load(1);
        Transform head = GameObject.Find("Head Yaw Anchor").transform;
        // One second of D should carry the player 5.8 to 6 units along +x and turn the head to a
        // yaw of about 270 degrees.
        Play.Hold(1, KeyCode.D);
        Assert.InRange(Scenes.player.transform.position.x, 5.8f, 6);
        Assert.InRange(head.localRotation.eulerAngles.y, 265, 275);
        Play.Hold(0.1f);
        Play.Hold(0.1f, KeyCode.Escape);
        Vector3 paused = Scenes.player.transform.position;
        // While paused, a second of D and W must not move the player at all.
        Play.Hold(1, KeyCode.D, KeyCode.W);
        Assert.Equal(paused, Scenes.player.transform.position);
        // Escape pressed again, with W held, unpauses; the next second of W must take the player
        // more than 5 units along +z.
        Play.Hold(0.1f, KeyCode.Escape, KeyCode.W);
        Play.Hold(1, KeyCode.W);
        Assert.True(Scenes.player.transform.position.z > paused.z + 5);
    }

    [Fact]
    public void TethersSlowTheSpider()
    {
        Play.Load(1);
        for (int i = 0; i < 5; i++)
            new GameObject("Tether").transform.SetParent(Scenes.tethers);
        Play.Hold(0.1f);
        Assert.Equal(4, Scenes.player.speed, 3);
    }

    /// <summary>
    /// Its own empty Update hides SpiderController's, and Leap calls Jump for the test.
    /// </summary>
    class Jumper : SpiderController
    {
        new void Update() { }

        public void Leap() => Jump();
    }

    [Fact]
    public void JumpLeavesTheGroundInSlowMotion()
    {
        Play.Load(1);
        var body = new GameObject("Jumper");
        body.transform.position = new Vector3(0, 1, 0);
        var jumper = Scenes.Add<Jumper>(body, new { rb = body.AddComponent<Rigidbody>() });
        // The jumper takes the player's ground-check settings so that IsGrounded checks it the
        // same way as the player.
        jumper.groundLayers = Scenes.player.groundLayers;
        jumper.groundCheckDimensions = Scenes.player.groundCheckDimensions;
        jumper.groundCheckOffset = Scenes.player.groundCheckOffset;
        Assert.True(jumper.IsGrounded());
        jumper.Leap();
        // Jump is expected to give an upward velocity of 3 and drop Time.timeScale to 0.2; after
        // 0.9 s the slow motion still holds and after 0.2 s more it is back to 1.
        Assert.Equal(3, body.GetComponent<Rigidbody>().velocity.y);
        Assert.Equal(0.2f, Time.timeScale);
        Play.Hold(0.9f);
        Assert.Equal(0.2f, Time.timeScale);
        Assert.False(jumper.IsGrounded());
        Play.Hold(0.2f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void MDamagesTheShieldThenHealthAndANewWaveRefillsTheShield()
    {
        Play.Load(1);
        // M is expected to deal 50: a shield of 100 drops to half while health stays full; 100
        // damage then empties the remaining 50 of shield and takes 50 of 100 health.
        Play.Hold(0.1f, KeyCode.M);
        Assert.Equal(0.5f, Scenes.shieldBar.localScale.x);
        Assert.Equal(1, Scenes.healthBar.localScale.x);
        PlayerHealth.Damage(100);
        Assert.Equal(0, Scenes.shieldBar.localScale.x);
        Assert.Equal(0.5f, Scenes.healthBar.localScale.x);
        PlayerHealth.Damage(100);
        Assert.Equal(0, Scenes.healthBar.localScale.x);
        WaveManager.instance.NextWave();
        // The new wave, after its intermission, is expected to refill the shield to full.
        Play.Hold(5.1f);
        Assert.Equal(1, Scenes.shieldBar.localScale.x);
    }

    [Fact]
    public void LegsStepOneAtATimeToTheGroundAhead()
    {
        Play.Load(1);
        // Two seconds let the legs settle with every foot on the ground at y 0.
        Play.Hold(2);
        Assert.All(Scenes.legs, leg => Assert.Equal(0, leg.foot.position.y, 3));
        float[] before = Scenes.legs.Select(leg => leg.foot.position.x).ToArray();
        // Ninety frames of 1/60 s with D held: at most one foot may be off the ground in any
        // frame, and each foot must end more than 2 units further along x.
        for (int frame = 0; frame < 90; frame++)
        {
            Play.Hold(1 / 60f, KeyCode.D);
            Assert.True(Scenes.legs.Count(leg => leg.foot.position.y > 0.001f) <= 1);
        }
        Assert.All(Scenes.legs, leg => Assert.True(leg.foot.position.x > before[Scenes.legs.IndexOf(leg)] + 2));
    }

    [Fact]
    public void LegSegmentsMeetAtAKneeBentUpward()
    {
        Play.Load(1);
        Play.Hold(2);
        Leg leg = Scenes.legs[0];
        LegVisualizer visualizer = leg.foot.GetComponent<LegVisualizer>();
        // The base segment starts at the leg root and the top segment at the foot; half the leg
        // length along each segment's up axis must reach the same knee, at least 0.2 above the
        // midpoint of root and foot.
        Assert.Equal(0, Vector3.Distance(leg.transform.position, visualizer.baseSegment.position), 3);
        Assert.Equal(0, Vector3.Distance(leg.foot.position, visualizer.topSegment.position), 2);
        Vector3 knee = visualizer.baseSegment.position + visualizer.baseSegment.up * leg.length / 2;
        Assert.Equal(0, Vector3.Distance(knee, visualizer.topSegment.position + visualizer.topSegment.up * leg.length / 2), 2);
        Assert.True(knee.y > (leg.transform.position.y + leg.foot.position.y) / 2 + 0.2f);
    }

    [Fact]
    public void RopeLineRunsBetweenItsEnds()
    {
        Play.Load(1);
        Transform start = new GameObject("Start").transform, end = new GameObject("End").transform;
        end.position = new Vector3(3, 0, 0);
        var rope = new GameObject("Rope").AddComponent<FabrikVisualizer>();
        rope.Setup(start, end, 4, 4);
        end.position = new Vector3(0, 2, 2);
        Play.Hold(1 / 60f);
        LineRenderer line = rope.GetComponent<LineRenderer>();
        // The line is expected to hold 5 points, one more than the 4 segments, starting exactly at
        // start and ending under 0.05 from where end was moved after Setup, so the rope follows
        // its ends.
        Assert.Equal(5, line.positionCount);
        Assert.Equal(start.position, line.GetPosition(0));
        Assert.Equal(0, Vector3.Distance(end.position, line.GetPosition(4)), 1);
    }

    [Fact]
    public void PlantedFeetRaiseDustOncePerCooldown()
    {
        Play.Load(1);
        Play.Hold(2);
        ParticleSystem dust = Scenes.legs[0].foot.GetComponent<ParticleSystem>();
        int before = dust.particleCount;
        Play.Hold(1);
        // Over one second of planted feet, the first foot's count of emitted particles should grow
        // by 45 to 60.
        Assert.InRange(dust.particleCount - before, 45, 60);
    }

    [Fact]
    public void CameraFollowsTheSpiderAndShakesBackToRest()
    {
        Play.Load(1);
        Vector3 rest = Scenes.cameraTransform.localPosition;
        Play.Hold(1, KeyCode.D);
        // The camera's parent is expected to sit exactly on the player, so the camera follows it
        // through that parent.
        Assert.Equal(Scenes.player.transform.position, Scenes.cameraTransform.parent.position);
        CameraEffects.BeginKillEffect();
        Play.Hold(0.1f);
        Assert.NotEqual(rest, Scenes.cameraTransform.localPosition);
        // A second kill effect straight after the first, followed by 0.5 s, must still leave the
        // camera back exactly at rest.
        CameraEffects.BeginKillEffect();
        Play.Hold(0.5f);
        Assert.Equal(rest, Scenes.cameraTransform.localPosition);
    }

    [Fact]
    public void ExtensionsConvertMeasureRemapAndSave()
    {
        Assert.Equal(new Vector2(1, 2), new Vector2Int(1, 2).ToV2());
        Assert.Equal(new Vector2(1, 3), new Vector3(1, 2, 3).ToV2XZ());
        Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).ToV3XZ());
        Assert.Equal(new Vector3(1, 2, 0), new[] { new Vector2(1, 2) }.ToV3()[0]);
        // (0,0) to (0,1) points straight up, 90 degrees; (1,1) to (0,0) points down and left,
        // -135, so angles below the x axis come out negative.
        Assert.Equal(90, Extensions.GetSegmentAngle(new Vector2(0, 0), new Vector2(0, 1)), 3);
        Assert.Equal(-135, Extensions.GetSegmentAngle(new Vector2(1, 1), new Vector2(0, 0)), 3);
        // Remap takes 0.5 from [0, 1] to [-0.2, 0.5]: -0.2 + 0.5 × 0.7 = 0.15; 2 gives -0.2 + 2 ×
        // 0.7 = 1.2, so inputs outside the range are not clamped.
        Assert.Equal(0.15f, 0.5f.Remap(0, 1, -0.2f, 0.5f), 3);
        Assert.Equal(1.2f, 2f.Remap(0, 1, -0.2f, 0.5f), 3);
        Assert.Equal(1, Extensions.BumpCurve(0.5f), 3);
        Assert.Equal(0, Extensions.BumpCurve(1), 3);
        Assert.Equal(0.5f, Extensions.BumpCurve(0.25f), 3);
        Assert.InRange(Extensions.SinCurve(2, -0.2f, 0.5f), -0.2f, 0.5f);

        string folder = Directory.CreateTempSubdirectory().FullName;
        var texture = new Texture2D(2, 2);
        texture.SetPixel(0, 0, Color.red);
        // Save is expected to write the texture's PNG encoding into the folder as
        // BackgroundSlice.png; the first bytes checked next are the PNG signature.
        texture.Save(folder);
        Assert.Equal(texture.EncodeToPNG(), File.ReadAllBytes(Path.Combine(folder, "BackgroundSlice.png")));
        Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, texture.EncodeToPNG().Take(4));
    }
}
