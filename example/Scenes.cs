/*
 * Builds the menu and game scenes as plain objects, registered under indexes 0 and 1, and keeps
 * static references to the parts that Status reports. Add is the one path for setting component
 * fields: each property of an anonymous object is written to the same-named field on the component
 * or a base class. Status reads the references of whichever scene was built last, so it needs a
 * build first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the part of Unity's scene files: builds scene 0 (the menu) and scene 1 (the game) in code,
/// setting serialized fields by reflection as Unity's scene loader does. Prefabs are objects that
/// stay inactive.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Used both as the floor's layer and, as 1 &lt;&lt; 6 = 64, as the mask bit, so ground checks
    /// with that mask see the floor.
    /// </summary>
    public const int GroundLayer = 6;

    /// <summary>
    /// 0 after BuildMenu and 1 after BuildGame; Status picks its format from it.
    /// </summary>
    public static int loaded;

    public static Button startButton;
    public static GameObject controlsPanel;

    public static TextMeshProUGUI waveText, scoreText;
    public static RectTransform healthBar, shieldBar;
    public static PlayerController player;
    public static AudioSource music;
    public static Transform tethers, cameraTransform;
    public static List<Leg> legs;

    public static void Register()
    {
        SceneManager.Register(0, BuildMenu);
        SceneManager.Register(1, BuildGame);
    }

    static void BuildMenu()
    {
        loaded = 0;
        var menu = new GameObject("Menu");
        startButton = Add<Button>(new GameObject("Start Button", typeof(RectTransform)));
        controlsPanel = new GameObject("Controls Panel", typeof(RectTransform));
        // The property names must match MenuManager's fields, and onClick is bound to StartGame on
        // this same MenuManager instance.
        startButton.onClick = Add<MenuManager>(menu, new { initialButton = startButton, controlMenu = controlsPanel }).StartGame;
    }

    static void BuildGame()
    {
        loaded = 1;
        LayerMask ground = 1 << GroundLayer;
        var floor = new GameObject("Ground") { layer = GroundLayer };
        floor.transform.position = new Vector3(0, -0.5f, 0);
        // The box is 200 by 200 and 1 thick, centred at y -0.5, so its top face is at y 0.
        Add<BoxCollider>(floor, new { size = new Vector3(200, 1, 200) });

        // The HUD gets a RectTransform so Child gives its children RectTransforms, which the casts
        // for the bars rely on.
        var hud = new GameObject("HUD", typeof(RectTransform)).transform;
        waveText = Add<TextMeshProUGUI>(Child("Wave Text", hud).gameObject);
        scoreText = Add<TextMeshProUGUI>(Child("Score Text", hud).gameObject);
        healthBar = (RectTransform)Child("Health Bar", hud);
        shieldBar = (RectTransform)Child("Shield Bar", hud);

        var enemy = Prefab("Enemy");
        // EnemyHealth is added first so the Enemy on the same prefab can take it as a field.
        Add<Enemy>(enemy, new { enemyHealth = Add<EnemyHealth>(enemy) });
        var explosion = Prefab("Explosion");
        Add<ParticleSystem>(explosion);

        // WaveManager and DifficultyManager both get this one object, so each sees what the other
        // writes into it.
        var difficulty = ScriptableObject.CreateInstance<DifficultySettings>();
        var game = new GameObject("Game");
        // Wave 0 against wave 10: 4 and 24 attackers, 100 and 500 health, 50 and 250 shield, 10
        // and 50 damage.
        Add<WaveManager>(game, new
        {
            waveText,
            wave0DifficultySettings = Difficulty(4, 100, 50, 10),
            wave10DifficultySettings = Difficulty(24, 500, 250, 50),
            currentDifficultySettings = difficulty,
        });
        Add<DifficultyManager>(game, new { currentDifficulty = difficulty });
        Add<EnemyManager>(game, new { enemyPrefabs = new List<GameObject> { enemy } });
        Add<ResourceSpawner>(game, new { resourcePrefabs = new List<GameObject> { Prefab("Resource") } });
        Add<ScoreManager>(game, new { scoreText });
        Add<EffectsManager>(game, new { explosionPrefab = explosion });
        // SoundManager finds clips by name, so callers must use exactly this name.
        Add<SoundManager>(game, new { clips = new List<AudioClip> { Clip("Enemy Explosion", 1) } });
        Add<PlayerHealth>(game, new { healthBar, shieldBar });
        Add<GameStateManager>(game);
        Add<SlowMotionManager>(game);
        // Kept in music so Status can report whether a song plays, and which one.
        music = Add<AudioSource>(game);
        Add<MusicManager>(game, new { source = music, songs = new List<AudioClip> { Clip("Song 1", 20), Clip("Song 2", 30) } });

        var spawner = new GameObject("Spawner").transform;
        Add<EnemySpawner>(spawner.gameObject);
        // The spawn points are at x -20 and x 20, both at y 1 and z 20, as children of the
        // spawner.
        Child("Spawn Point 1", spawner, new Vector3(-20, 1, 20));
        Child("Spawn Point 2", spawner, new Vector3(20, 1, 20));
        tethers = Add<TetherManager>(new GameObject("Tethers")).transform;

        var spider = new GameObject("Player");
        spider.transform.position = new Vector3(0, 1, 0);
        var body = Child("Body", spider.transform);
        var headYawAnchor = Child("Head Yaw Anchor", body);
        var headTiltAnchor = Child("Head Tilt Anchor", headYawAnchor);
        // The legs are at yaws 45, 135, 225 and 315, one toward each diagonal.
        legs = Enumerable.Range(0, 4).Select(i => Leg(body, 45 + 90 * i, ground)).ToList();

        var rig = new GameObject("Camera Rig");
        cameraTransform = Child("Camera", rig.transform, new Vector3(0, 12, -6));
        Add<CameraEffects>(cameraTransform.gameObject);
        Add<TopDownCameraController>(rig, new { player = spider.transform });

        Add<Player>(spider, new { camera = cameraTransform.gameObject });
        // LegsManager and Rigidbody go on the body, not the Player root. The anonymous object,
        // including the Head child made inside it, exists before PlayerController is added.
        player = Add<PlayerController>(spider, new
        {
            body,
            head = Child("Head", headTiltAnchor),
            headYawAnchor,
            headTiltAnchor,
            legsManager = Add<LegsManager>(body.gameObject, new { legs }),
            rb = Add<Rigidbody>(body.gameObject),
            speed = 6f,
            minSpeed = 2f,
            headingVelocityStrength = 0.1f,
            groundLayers = ground,
            groundCheckDimensions = new Vector3(0.5f, 0.6f, 0.5f),
            groundCheckOffset = new Vector3(0, -0.5f, 0),
        });
    }

    /// <summary>A leg turned outward by yaw, its foot on the ground below, and the foot's dust.</summary>
    static Leg Leg(Transform body, float yaw, LayerMask ground)
    {
        // The leg is placed 0.5 out from the body centre along its yaw: for 45, Euler(0, 45, 0) *
        // (0, 0, 0.5) is about (0.35, 0, 0.35).
        var leg = Child("Leg", body, Quaternion.Euler(0, yaw, 0) * new Vector3(0, 0, 0.5f));
        // The same yaw turns the foot's local +Z offset outward. With the player at y 1, the
        // foot's local -1 puts it at y 0, the floor's top.
        leg.localRotation = Quaternion.Euler(0, yaw, 0);
        var foot = Child("Foot", leg, new Vector3(0, -1, 1.5f));
        var baseSegment = Child("Base Segment", leg);
        Child("Bone", baseSegment);
        var visualizer = Add<LegVisualizer>(foot.gameObject, new { baseJoint = leg, baseSegment, topSegment = Child("Top Segment", leg) });
        // Status sums the particle count of this ParticleSystem on each foot as dust.
        Add<ParticleEmitter>(foot.gameObject, new { particles = Add<ParticleSystem>(foot.gameObject), collisionMask = ground, boxSize = new Vector3(0.2f, 0.2f, 0.2f), cooldown = 0.25f });
        return Add<Leg>(leg.gameObject, new { visualizer, foot, groundLayers = ground, raycastOriginHeight = 0.5f, raycastOriginExtension = 1.5f, raycastLength = 3f });
    }

    public static string Status() => loaded == 0
        ? $"menu | selected {Button.selected?.gameObject.name} | controls panel {(controlsPanel.activeSelf ? "open" : "closed")}"
        : $"{waveText.text} | {scoreText.text} | enemies {EnemyManager.GetEnemyCount()} | player {player.transform.position}"
          + $" | health {healthBar.localScale.x:F2} shield {shieldBar.localScale.x:F2} | song {(music.isPlaying ? music.clip.name : "none")}"
          + $" | dust {legs.Sum(l => l.foot.GetComponent<ParticleSystem>().particleCount)} | {(GameStateManager.isPaused ? "paused" : "running")}";

    /// <summary>Adds the component and sets its fields, private ones included, from the members of fields.</summary>
    public static T Add<T>(GameObject gameObject, object fields = null) where T : Component
    {
        T component = gameObject.AddComponent<T>();
        // When fields is null, the loop runs over an empty array and only the component is added.
        // Inferred names such as waveText set the field of that name.
        foreach (PropertyInfo value in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
            Field(typeof(T), value.Name).SetValue(component, value.GetValue(fields));
        return component;
    }

    /// <summary>
    /// The search climbs BaseType until a type declares the field. A name that no class declares
    /// reaches object, whose BaseType is null, and the call on null throws.
    /// </summary>
    static FieldInfo Field(System.Type type, string name) =>
        type.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) ?? Field(type.BaseType, name);

    static Transform Child(string name, Transform parent, Vector3 localPosition = default)
    {
        // A child of a RectTransform gets its own RectTransform.
        var child = new GameObject(name, parent is RectTransform ? new[] { typeof(RectTransform) } : new System.Type[0]).transform;
        child.SetParent(parent);
        // This is set after SetParent so the position is relative to the parent.
        child.localPosition = localPosition;
        return child;
    }

    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name);
        // The prefab is inactive, so the frame loop runs none of its components.
        prefab.SetActive(false);
        return prefab;
    }

    static DifficultySettings Difficulty(int count, float health, float shield, float damage)
    {
        // Each call makes a new instance, so the two wave settings share no state.
        var settings = ScriptableObject.CreateInstance<DifficultySettings>();
        settings.attackerCount = count;
        settings.attackerHealth = health;
        settings.attackerShield = shield;
        settings.attackerDamage = damage;
        return settings;
    }

    /// <summary>A silent placeholder clip of that many seconds.</summary>
    static AudioClip Clip(string name, int seconds) => AudioClip.Create(name, seconds * 44100, 1, 44100, false);
}
