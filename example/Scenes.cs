/*
 * Builds each scene of the game in code. Register maps build indices 0, 1 and 2 to the menu, the
 * ordinary level and the last level, and a scene load calls the matching builder. Each builder
 * makes named objects through Make and its helpers, adds components, and fills their inspector
 * fields through the reflective Set, which returns its target so that calls can be chained.
 * Builders run while the frame loop's loading flag is set, so AddComponent wakes nothing until the
 * whole scene exists. Objects turned into prefabs are taken out of the scene and serve only as
 * sources for copies. Both levels get the player, the managers, the pause UI and the ground from
 * Common.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build's scenes, made in code as Unity's scene loader would make them: blank sprites for the art,
/// every inspector value that a script reads, and the buttons' persistent listeners.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Masks built from these layers are single bits: Ground 6 gives 1 &lt;&lt; 6 = 64, Wall 7
    /// gives 128 and PlayerLayer 8 gives 256.
    /// </summary>
    public const int Ground = 6, Wall = 7, PlayerLayer = 8;

    public static void Register()
    {
        // SceneManage.sceneIndex and the numbers passed to StartLevel refer to these keys; the
        // menu must be key 0 because Launch loads index 0.
        SceneManager.builders[0] = Menu;
        SceneManager.builders[1] = Level;
        SceneManager.builders[2] = LastLevel;
    }

    static void Menu()
    {
        var scenes = Make("SceneManage").AddComponent<SceneManage>();
        var fade = Make("Transition");
        // Set returns the Transition typed as such, so the Back button below can call
        // TransitionOut on it.
        var transition = fade.AddComponent<Transition>().Set("animatorTransition", fade.AddComponent<Animator>());
        var menu = Make("MenuUIManager").AddComponent<MenuUIManager>();
        var icons = Enumerable.Range(1, 11).Select(n => new Sprite("Level" + n + "Icon")).ToArray();
        var blocked = new Sprite("Blocked");
        var levels = Enumerable.Range(1, 11).Select(n =>
        {
            var button = ButtonOn("Level" + n, () => menu.StartLevel(n));
            // Each button passes its own n to StartLevel; only Level1 shows an unlocked icon
            // (icons[0]), and the other ten share the Blocked sprite.
            button.gameObject.AddComponent<Image>().sprite = n == 1 ? icons[0] : blocked;
            return button.gameObject;
        }).ToArray();
        var warning = Hidden("WarningPanel");
        // Buy and Close are children of the hidden WarningPanel, so they stay inactive in the
        // hierarchy until the panel is shown.
        ButtonOn("Buy", menu.ForBuy, warning);
        ButtonOn("Close", () => warning.SetActive(false), warning);
        var secret = Hidden("SecretPanel");
        ButtonOn("Secret1", () => menu.StartLevel(2), secret);
        ButtonOn("Back", () => { secret.SetActive(false); transition.TransitionOut(); }, secret);
        // The names must match MenuUIManager's own fields; lockedLevelsIcn receives the eleven
        // level button objects, not sprites.
        menu.Set("totalCountFruits", Make("TotalFruits").AddComponent<Text>())
            .Set("totalCountDeaths", Make("TotalDeaths").AddComponent<Text>())
            .Set("totalCompletedLevels", Make("TotalLevels").AddComponent<Text>())
            .Set("unlockedLevelsIcn", icons).Set("blockedLevelsIcn", blocked).Set("lockedLevelsIcn", levels)
            .Set("warning", warning).Set("buyingErr", Hidden("BuyErrorPanel")).Set("secretLevels", secret)
            .Set("selectSecretLevel", ButtonOn("Secret", menu.ButtonClicked).gameObject);
        ButtonOn("Play", scenes.SwitchScene);
        ButtonOn("Exit", menu.Exit);
        var music = Make("Volume");
        var audio = music.AddComponent<AudioSource>();
        var slider = Make("VolumeSlider").AddComponent<Slider>();
        // The value is set before the listener is added, so this first value cannot reach the
        // audio through it; only later changes set the volume.
        slider.value = 1;
        slider.onValueChanged.Add(v => audio.volume = v);
        music.AddComponent<Volume>().Set("sliderVol", slider);
    }

    static void Level()
    {
        // Common(2) points this level's SceneManage at build index 2, the last level.
        var game = Common(2);
        var apple = Make("Apple");
        apple.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        apple.AddComponent<Fruits>().Set("circleCollider", Trigger(apple.AddComponent<CircleCollider2D>()))
            .Set("animator", apple.AddComponent<Animator>());
        apple.AddComponent<ForFruits>();
        // Prefab removes the apple from the scene's object list before the load wakes objects, so
        // it never runs; Spawner and Boxes get it only as the source to copy.
        Engine.Prefab(apple);
        var booster = Make("JumpBooster");
        Trigger(booster.AddComponent<BoxCollider2D>());
        Engine.Prefab(booster);
        // Spawner gets apple points at x 3 and x 5 and a booster point at x 14, each a separate
        // Point object in the scene.
        Make("Spawner").AddComponent<Spawner>().Set("prefabs", new[] { apple }).Set("positions", Points((3, 0.5f), (5, 0.5f)))
            .Set("boosterPrefabs", booster).Set("boosterPositions", Points((14, 0.5f)));

        // The wall spans y 0 to 10 on layer 7, the layer that the player's wallLayer mask (128)
        // selects.
        Solid("Wall", -8, 5, 1, 10, Wall);
        var checkpoint = Solid("Checkpoint", -4, 0.75f, 0.5f, 1.5f);
        checkpoint.AddComponent<StartAnim>().Set("animator", checkpoint.AddComponent<Animator>());

        var box = Solid("Box", 9, 2.5f, 1, 1);
        box.AddComponent<SpriteRenderer>();
        box.AddComponent<Animator>();
        Make("Particles", 9, 2.5f, box).AddComponent<ParticleSystem>();
        // Drop1 and Drop2 are made at world x 8.7 and 9.3 and then parented; SetParent keeps world
        // positions, so they end up 0.3 to either side of the box at x 9.
        box.AddComponent<Boxes>().Set("index", 1).Set("health", 2).Set("prefabs", new[] { apple })
            .Set("positions", new[] { Make("Drop1", 8.7f, 2.5f, box).transform, Make("Drop2", 9.3f, 2.5f, box).transform });

        var trampline = Make("Trampline", 34, 0.25f);
        // Being 0.5 high and centred at y 0.25, the trampoline spans y 0 to 0.5 and sits on the
        // ground's top at y 0.
        Trigger(trampline.AddComponent<BoxCollider2D>()).size = new Vector2(1, 0.5f);
        trampline.AddComponent<Trampline>().Set("animator", trampline.AddComponent<Animator>());
        var fan = Make("Fan", 56, 5);
        fan.tag = "Fan";
        // The fan's trigger covers x 55 to 57 and y 0 to 10.
        Trigger(fan.AddComponent<BoxCollider2D>()).size = new Vector2(2, 10);
        Solid("Sand", 66, -0.5f, 4, 1, Ground).AddComponent<Sand>();

        var brown = Solid("BrownPlatform", 76, 2, 2, 0.5f, Ground);
        // platformMask is 256, the player's layer, unlike the ground and wall masks.
        brown.AddComponent<BrownPlatformMove>().Set("animator", brown.AddComponent<Animator>()).Set("colliderG", brown.GetComponent<BoxCollider2D>())
            .Set("firstPoint", Make("BrownPoint1", 76, 2).transform).Set("secondPoint", Make("BrownPoint2", 82, 2).transform)
            .Set("platformMask", (LayerMask)(1 << PlayerLayer));
        var grey = Solid("GreyPlatform", 90, 2, 2, 0.5f, Ground);
        // The brown platform starts on its first point (76) with its second at 82; the grey one
        // starts on its second point (90) with its first at 94.
        grey.AddComponent<GreyPlatformMove>().Set("firstPoint", Make("GreyPoint1", 94, 2).transform).Set("secondPoint", Make("GreyPoint2", 90, 2).transform);
        var falling = Solid("FallingPlatform", 102, 2, 2, 0.5f, Ground);
        // With a kinematic body, the frame loop moves the platform by its velocity but never
        // pushes it out of other colliders.
        falling.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        falling.AddComponent<FallingPlatform>().Set("animator", falling.AddComponent<Animator>());

        var fire = Solid("FireTrap", 110, 0.25f, 1, 0.5f);
        var flame = Make("FireFlame", 110, 1, fire);
        flame.tag = "Fire";
        // The flame is a trigger child 0.75 above the trap and carries the Fire tag; Fire gets the
        // flame's collider, not the trap's.
        fire.AddComponent<Fire>().Set("animator", fire.AddComponent<Animator>()).Set("collider2d", Trigger(flame.AddComponent<BoxCollider2D>()));
        Solid("Spikes", 118, 0.25f, 1, 0.5f);
        // The four targets are the corners of a 4 by 2 rectangle; target4 at (124, 3) is the saw's
        // own starting point.
        Solid("Saw", 124, 3, 1, 1).AddComponent<SawMove>().Set("speed", 0.05f).Set("delay1", 0.5f).Set("delay2", 0.5f)
            .Set("target1", Make("SawTarget1", 128, 3).transform).Set("target2", Make("SawTarget2", 128, 1).transform)
            .Set("target3", Make("SawTarget3", 124, 1).transform).Set("target4", Make("SawTarget4", 124, 3).transform);
        var head = Solid("SpikeHead", 136, 6, 1.5f, 1.5f);
        // The head starts at y 6, on its second point; its first point is at y 1.
        head.AddComponent<Heads>().Set("animator", head.AddComponent<Animator>()).Set("index", 0)
            .Set("firstPoint", Make("HeadPoint1", 136, 1).transform).Set("secondPoint", Make("HeadPoint2", 136, 6).transform);
        var chain = Make("SpikedBall", 146, 4);
        // Ball is a child of SpikedBall, made 3 below the pivot at (146, 4).
        chain.AddComponent<SpikedBall>().Set("ball", Solid("Ball", 146, 1, 1, 1, 0, chain)).Set("speed", 90f);
        var end = Solid("End", 156, 0.5f, 1, 1);
        end.AddComponent<End>();
        game.Set("end", end);
    }

    static void LastLevel()
    {
        // Common(0) points this level's SceneManage back at the menu.
        var game = Common(0);
        var end = Solid("LEnd", 6, 0.5f, 1, 1);
        end.AddComponent<Last>();
        game.Set("end", end);
        var panel = Hidden("FinalPanel");
        // The pause panel from Common also has a button named Menu; click in Program tries buttons
        // on active objects first.
        ButtonOn("Menu", () => game.BackToMenu(0), panel);
        Make("UIForLastLVL").AddComponent<UIForLastLVL>().Set("panel", panel);
    }

    /// <summary>What every level holds: its managers, the UI, the player with the camera on it, and the ground.</summary>
    static GameManager Common(int nextScene)
    {
        Make("SceneManage").AddComponent<SceneManage>().sceneIndex = nextScene;
        var game = Make("GameManager").AddComponent<GameManager>();
        var ui = Make("UIManager").AddComponent<UIManager>();
        var pause = Hidden("PausePanel");
        ButtonOn("Resume", ui.PauseCancel, pause);
        ButtonOn("Restart", ui.RestartGame, pause);
        ButtonOn("Menu", () => game.BackToMenu(0), pause);
        ui.Set("fruitsCounter", Make("Fruits").AddComponent<Text>()).Set("image", Make("Slides").AddComponent<Image>())
            .Set("images", new[] { new Sprite("Slide1"), new Sprite("Slide2"), new Sprite("Slide3") }).Set("panel", pause);
        Make("ResourseManager").AddComponent<ResourseManager>();
        var player = Make("Player", 0, 0.5f);
        player.tag = "Player";
        player.layer = PlayerLayer;
        // With the frame loop's gravity, gravityScale 3 gives 9.81 × 3 = 29.43 per second squared,
        // about 0.59 off the vertical speed in each 0.02 s frame.
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        player.AddComponent<BoxCollider2D>();
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<Animator>();
        // The ground mask (64) and the wall mask (128) each select a single layer.
        player.AddComponent<PlayerControl>().Set("layerMask", (LayerMask)(1 << Ground)).Set("wallLayer", (LayerMask)(1 << Wall));
        player.AddComponent<ItemCollect>();
        Make("Camera", 0, 0.5f).AddComponent<Camera>();
        var background = Make("Background");
        background.AddComponent<SpriteRenderer>();
        background.AddComponent<Background>();
        // Centred on x 73 and 170 wide, the ground spans x −12 to 158 and its top is at y 0, so it
        // reaches from the wall at x −8 to past End at x 156.
        Solid("Ground", 73, -0.5f, 170, 1, Ground);
        return game;
    }

    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector2(x, y);
        // The position is set before parenting and SetParent keeps it, so x and y are world
        // coordinates even for children; a null parent leaves the object at the root.
        o.transform.SetParent(parent?.transform);
        return o;
    }

    static GameObject Hidden(string name)
    {
        var o = Make(name);
        // Children of a hidden object are hidden as well, because activeInHierarchy checks every
        // parent.
        o.SetActive(false);
        return o;
    }

    static GameObject Solid(string name, float x, float y, float width, float height, int layer = 0, GameObject parent = null)
    {
        var o = Make(name, x, y, parent);
        o.layer = layer;
        o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return o;
    }

    static T Trigger<T>(T collider) where T : Collider2D
    {
        // Returning the collider as its own type lets the caller go on, for example by setting a
        // BoxCollider2D's size.
        collider.isTrigger = true;
        return collider;
    }

    static Transform[] Points(params (float x, float y)[] at) => at.Select(p => Make("Point", p.x, p.y).transform).ToArray();

    static Button ButtonOn(string name, Action click, GameObject parent = null)
    {
        // Every button sits at the origin.
        var button = Make(name, 0, 0, parent).AddComponent<Button>();
        button.onClick.Add(click);
        return button;
    }

    /// <summary>Sets an inspector field, private or not, as the scene loader does.</summary>
    static T Set<T>(this T target, string field, object value)
    {
        // GetField searches the static type T, so the field must be declared there or be
        // non-private in a base class; otherwise GetField returns null and SetValue throws. The
        // value must already have the field's type, which is why the masks are cast to LayerMask.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }
}
