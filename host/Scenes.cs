using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

/// <summary>
/// Builds the two scenes' objects in code, as Unity's scene loader would from the scene files, with
/// serialized fields set by name. Art and sound are blank, named placeholders.
/// </summary>
public static class Scenes
{
    static readonly Dictionary<string, GameObject> named = new();

    /// <summary>The scene object of that name, or null once destroyed.</summary>
    public static GameObject Find(string name) => named.TryGetValue(name, out var go) && go != null ? go : null;

    public static void BuildMenu()
    {
        named.Clear();
        MakeCamera();
        Add<AudioManagerMenu>(Make("AudioManagerMenu"), ("menuMusic", Clip("menu music", 120f)));
        var slider = Make("volume slider").AddComponent<Slider>();
        Add<Menu>(Make("Menu"), ("volumeSlider", slider));
        Add<MainMenuLogic>(Make("MainMenuLogic"), ("_firstImageGroup", Group("intro 1")), ("_secondImageGroup", Group("intro 2")));
    }

    public static void BuildGame()
    {
        named.Clear();
        MakeCamera();
        var context = Make("SceneContext");
        var sceneContext = context.AddComponent<SceneContext>();
        var installer = context.AddComponent<LevelContext>();
        Set(sceneContext, "_monoInstallers", new List<MonoInstaller> { installer });

        Box(Make("wall", 4f, 3f, 1f, 6), 8f, 6f, 0.2f);

        var player = Make("player", 1f, 0f, 0f);
        player.tag = "Player";
        var controller = player.AddComponent<CharacterController>();
        controller.size = new Vector3(0.5f, 1f, 0.5f);
        var playerSprite = player.AddComponent<SpriteRenderer>();
        var animator = player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        Add<CharacterAnimation>(player, ("_controller", controller), ("_animator", animator),
            ("_spriteRenderer", playerSprite), ("_walkClip", Clip("step", 0.3f)));

        var ladder = Make("ladder", 4f, 2.5f, 0f, 2);
        Box(ladder, 1f, 5f, 2f).isTrigger = true;
        ladder.AddComponent<Ladder>();

        var outline = new Material { name = "outline" };
        Item<TestDrag>("log 1", 1.5f, outline);
        Item<TestDrag>("log 2", 2f, outline);
        Item<CoffeeCup>("coffee cup", 3f, outline);
        Item<CoffeeCup>("coffee cup 2", 2.5f, outline);
        Item<CoffeeCup>("coffee cup 3", 3.5f, outline);
        Item<CoffeeCup>("coffee cup 4", 4f, outline);
        Item<CoffeeCup>("coffee cup 5", 4.5f, outline);
        Item<WindowWood>("window wood", 5f, outline);
        Item<MobileLamp>("lamp", 6f, outline);

        // Made before the stove and the door, whose SoundSources register with it when enabled.
        Add<SoundDesignManager>(Make("SoundDesignManager"), ("autoTrigger", true), ("scarySounds", new[]
        {
            new SoundDesignManager.ScarySound { soundName = "creak", clip = Clip("creak", 2f) },
            new SoundDesignManager.ScarySound { soundName = "knock", clip = Clip("knock", 1.5f) },
        }));

        var stove = Make("stove", 2f, 2f, 0f, 8);
        Box(stove, 1f, 1f, 0.5f);
        var closed = new Sprite { name = "closed" };
        stove.AddComponent<SpriteRenderer>().sprite = closed;
        stove.AddComponent<AudioSource>();
        Add<CookPlate>(stove, ("_closeSprite", closed), ("_openSprite", new Sprite { name = "open" }),
            ("_openClip", Clip("stove open", 1f)), ("_closeClip", Clip("stove close", 1f)));
        Add<SoundSource>(stove, ("allowedSoundNames", new[] { "creak", "knock" }));

        var drinker = Make("coffee drinker", 7f, 1f, 0f, 8);
        Box(drinker, 1f, 2f, 0.5f);
        drinker.AddComponent<AudioSource>().clip = Clip("drink", 1.5f);
        drinker.AddComponent<CoffeeCharacter>();

        var door = Make("door", 7f, 4f, 0f, 9);
        Box(door, 1f, 2f, 0.5f);
        var scream = Clip("scream", 2f);
        door.AddComponent<AudioSource>().clip = scream;
        Add<Door>(door, ("_doorUIPanel", Hidden("door panel")), ("_screamImage", Hidden("scream image")), ("_simpleImage", Hidden("simple image")));
        Add<SoundSource>(door, ("audioClip", scream), ("allowedSoundNames", new[] { "knock" }));

        Ambient<Megafon>("Megafon", ("StartMessage", Clip("start message", 5f)));
        Ambient<Wind>("Wind", ("windClips", new List<AudioClip> { Clip("wind 1", 20f), Clip("wind 2", 15f) }));
        Ambient<GlobasSoundSystem>("GlobasSoundSystem", ("_scarySounds", new List<AudioClip> { Clip("scary 1", 3f), Clip("scary 2", 4f) }));
        Make("SceneAudioInitializer").AddComponent<SceneAudioInitializer>();
        Add<AudioManager>(Make("AudioManager"), ("tracks", new[]
        {
            new AudioManager.Track { name = "track 1", clip = Clip("track 1", 180f) },
            new AudioManager.Track { name = "track 2", clip = Clip("track 2", 180f) },
        }));

        var timer = Make("timer");
        Add<UI_Timer>(timer, ("_timerText", timer.AddComponent<TMP_Text>()));
        Gauge<UI_TemperatureSlider>("temperature slider");
        Gauge<UI_CoffeeSlider>("coffee slider");
        Add<UI_LevelLogic>(Make("UI_LevelLogic"), ("_tempGO", Hidden("temperature overlay")),
            ("_coffeeGO", Hidden("coffee overlay")), ("_completeGO", Hidden("completion overlay")));
        Add<UI_LevelMenu>(Make("UI_LevelMenu"), ("_menuObj", Hidden("pause menu")));

        Set(installer, "characterController", controller);
        Set(installer, "movementSO", ScriptableObject.CreateInstance<CharacterMovementSO>());
        Set(installer, "temperatureSettingsSO", ScriptableObject.CreateInstance<TemperatureSettingsSO>());
        Set(installer, "_envMask", (LayerMask)(1 << 6));
        Set(installer, "_dragMask", (LayerMask)(1 << 7));
        Set(installer, "_dropMask", (LayerMask)(1 << 8));
        Set(installer, "_clickMask", (LayerMask)(1 << 8 | 1 << 9));
    }

    static GameObject Make(string name, float x = 0f, float y = 0f, float z = 0f, int layer = 0)
    {
        var go = new GameObject(name) { layer = layer };
        go.transform.position = new Vector3(x, y, z);
        named[name] = go;
        return go;
    }

    static GameObject Hidden(string name)
    {
        var go = Make(name);
        go.SetActive(false);
        return go;
    }

    static void MakeCamera()
    {
        var camera = Make("Main Camera", 4f, 3f, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
    }

    static T Add<T>(GameObject go, params (string field, object value)[] fields) where T : Component, new()
    {
        var component = go.AddComponent<T>();
        foreach (var (field, value) in fields) Set(component, field, value);
        return component;
    }

    static void Set(object target, string field, object value)
    {
        FieldInfo info = null;
        for (var type = target.GetType(); info == null; type = type.BaseType)
            info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        info.SetValue(target, value);
    }

    static BoxCollider Box(GameObject go, float width, float height, float depth)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(width, height, depth);
        return box;
    }

    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    static CanvasGroup Group(string name)
    {
        var group = Make(name).AddComponent<CanvasGroup>();
        group.alpha = 0f;
        return group;
    }

    static void Item<T>(string name, float x, Material outline) where T : Component, new()
    {
        var go = Make(name, x, 0.5f, 0f, 7);
        Box(go, 0.4f, 0.4f, 0.4f);
        go.AddComponent<T>();
        go.AddComponent<Rigidbody>();
        go.AddComponent<SpriteRenderer>().material = new Material { name = "sprite" };
        Add<OutlineObject>(go, ("unlitMaterial", outline));
    }

    static void Ambient<T>(string name, (string, object) clips) where T : Component, new()
    {
        var go = Make(name);
        Add<T>(go, ("_source", go.AddComponent<AudioSource>()), clips);
        go.AddComponent<AudioStopper>();
    }

    static void Gauge<T>(string name) where T : Component, new()
    {
        var go = Make(name);
        var slider = go.AddComponent<Slider>();
        slider.maxValue = 100f;
        slider.value = 100f;
        var gradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(1f, 0f, 0f), 0f), new GradientColorKey(new Color(0f, 1f, 0f), 1f) } };
        Add<T>(go, ("_slider", slider), ("_fillImage", go.AddComponent<Image>()), ("_sliderGradient", gradient));
    }
}
