// The scenes that the engine would load from its scene files, built here in code from the game's
// scripts and wired as their fields say. The art is left blank: plain objects and empty renderers.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.KeyCode;

/// <summary>
/// Each builder runs inside Engine.Load after the old scene's objects are dropped; making a
/// GameObject puts it in the scene, and its behaviours get Start on the next Frame.
/// </summary>
public static class Scenes
{
    // One screen, the distance the camera scrolls.
    public const float Width = 16f;
    /// <summary>
    /// The players' groundLayer mask is 1 &lt;&lt; 8 = 256, and a layer-mask query with it matches
    /// only objects on this layer, which here is just the ground.
    /// </summary>
    const int GroundLayer = 8;

    /// <summary>
    /// Must run before the first Engine.Load, which throws KeyNotFoundException for a scene name
    /// with no builder.
    /// </summary>
    public static void Register()
    {
        Engine.scenes["Menu"] = Menu;
        Engine.scenes["Credits"] = () => Screen("Credits");
        Engine.scenes["Options"] = () => Screen("Options");
        Engine.scenes["Game"] = Game;
        Engine.scenes["End"] = End;
    }

    // Calls a public method on the scene's object that holds the class, as a UI button does.
    public static void Click(string target)
    {
        var names = target.Split('.');
        // Takes the first behaviour whose class name, without namespace, matches, on any object in
        // the scene, active or not; a target without a dot throws once names[1] is read.
        var holder = Engine.objects.SelectMany(o => o.GetComponents<MonoBehaviour>()).FirstOrDefault(b => b.GetType().Name == names[0]);
        if (holder == null)
        {
            Console.WriteLine("nothing holds " + names[0]);
            return;
        }
        // GetMethod by name alone finds only public methods, and no arguments are passed, so the
        // method must be public and take none.
        holder.GetType().GetMethod(names[1]).Invoke(holder, null);
    }

    static void Menu()
    {
        Add<Camera>("Main Camera", null);
        // The Text lets Show print this object, since Show lists only objects with a Text, an
        // enabled Image, a Camera or a SpriteRenderer.
        Add<MainMenuController>("Menu", null).gameObject.AddComponent<Text>().text = "StartEasy StartHard Options Credits Quit";
        // Passing RectTransform makes it the transform, so the cast below holds and rect.width
        // reads 800.
        var background = new GameObject("Background", typeof(RectTransform));
        ((RectTransform)background.transform).sizeDelta = new Vector2(800, 600);
        var spawner = background.AddComponent<spawner>();
        // Children keep the order they were parented in, so Backdrop is GetChild(0) and Bubbles is
        // GetChild(1).
        new GameObject("Backdrop").transform.parent = background.transform;
        new GameObject("Bubbles").transform.parent = background.transform;
        spawner.spawneds = new List<GameObject>();
        spawner.spawnables = new List<GameObject>();
        for (int i = 1; i <= 3; i++)
        {
            var prefab = new GameObject("Bubble " + i, typeof(RectTransform));
            prefab.AddComponent<Image>();
            // Once out of Engine.objects, the prefab gets no frames or physics and is neither
            // shown nor clickable, yet Instantiate can still copy it into the scene.
            Engine.objects.Remove(prefab);
            spawner.spawnables.Add(prefab);
        }
        Set(spawner, "xposmax", 1000f);
    }

    static void Screen(string name)
    {
        Add<Camera>("Main Camera", null);
        Add<CreditController>(name, null).gameObject.AddComponent<Text>().text = name + ": Escape or Back returns to the menu";
    }

    static void End()
    {
        Add<Camera>("Main Camera", null);
        var end = Add<EndController>("End", null);
        end.gameObject.AddComponent<Text>().text = "wins! QuitToMenu or Quit";
        Set(end, "oma", Add<SpriteRenderer>("Oma", null, -2, 0).gameObject);
        Set(end, "opa", Add<SpriteRenderer>("Opa", null, 2, 0).gameObject);
    }

    static void Game()
    {
        // GameController comes first, so its Start hands out the key sets before the players start.
        var game = Add<GameController>("GameController", null);
        var camera = Add<Camera>("Main Camera", null);
        // With its centre at y -3 and a height of 4, the ground's top is at y -1, and a width of
        // 60 spans x -30 to 30, past both goals at ±22.
        var ground = Add<BoxCollider2D>("Ground", null, 0, -3);
        ground.size = new Vector2(60, 4);
        ground.gameObject.layer = GroundLayer;
        ground.gameObject.AddComponent<SpriteRenderer>();
        var audio = Add<AudioManager>("AudioManager", null);
        foreach (var field in typeof(AudioManager).GetFields().Where(f => f.FieldType == typeof(AudioSource)))
        {
            field.SetValue(audio, Add<AudioSource>(field.Name, audio.transform));
        }
        var pause = Add<PauseMenu>("PauseMenu", null);
        Set(pause, "pauseMenuUI", Add<SpriteRenderer>("Pause menu", pause.transform).gameObject);

        var oma = Player("Oma", PlayerController.Player.OMA, -3, camera.transform, audio, pause);
        var opa = Player("Opa", PlayerController.Player.OPA, 3, camera.transform, audio, pause);
        game.playerOne = oma;
        game.playerTwo = opa;
        game.pauseMenu = pause;
        game.p1EasySet = Keys(W, A, S, D);
        game.p2EasySet = Keys(UpArrow, LeftArrow, DownArrow, RightArrow);
        game.p1HardSet = Keys(W, A, S, D, Q, E, R, F, Z, X);
        game.p2HardSet = Keys(I, J, K, L, U, O, P, H, N, M);
        game.intro = Add<SpriteRenderer>("Intro", null).gameObject;
        game.KeyEasy = Add<SpriteRenderer>("KeyEasy", null).gameObject;
        game.KeyHard = Add<SpriteRenderer>("KeyHard", null).gameObject;
        // 16 * 1.5 - 2 = 22, so Oma's goal lies 22 to the right and Opa's 22 to the left.
        game.playerOneGoal = Goal("Oma goal", Width * 1.5f - 2, oma);
        game.playerTwoGoal = Goal("Opa goal", 2 - Width * 1.5f, opa);

        var right = Edge("Right edge", 1, camera.transform, oma, opa);
        var left = Edge("Left edge", -1, camera.transform, oma, opa);
        Set(right, "otherCollider", left);
        Set(left, "otherCollider", right);

        var progress = Add<ProgressIndicator>("Progress", null, 0, 4);
        progress.gameController = game;
        progress.pondBar = Add<Image>("pondBar", progress.transform);
        progress.bingoBar = Add<Image>("bingoBar", progress.transform);
        var hills = Add<paralax>("Hills", null);
        hills.gameObject.AddComponent<SpriteRenderer>();
        hills.mainCamera = camera;
        hills.scrollSpeed = 0.5f;
        hills.Layer = hills.gameObject;
    }

    static PlayerController Player(string name, PlayerController.Player who, float x, Transform camera, AudioManager audio, PauseMenu pause)
    {
        // The default 1 by 1 box at y -0.5 spans y -1 to 0 and rests on the ground's top; Overlaps
        // ignores contact under 1e-4, so touching alone does not block.
        var player = Add<PlayerController>(name, null, x, -0.5f);
        player.gameObject.AddComponent<Rigidbody2D>();
        // The colliders here and on the sword find this body through GetComponentInParent, so they
        // move with it and never block or trigger each other.
        player.gameObject.AddComponent<BoxCollider2D>();
        var sprite = Add<SpriteRenderer>(name + " sprite", player.transform);
        sprite.gameObject.AddComponent<Animator>();
        // The sword is held in front; PlayerController mirrors the sprite, and the sword with it.
        var sword = Add<BoxCollider2D>(name + " sword", sprite.transform, 0.8f, 0);
        // As a trigger the sword neither blocks nor is pushed; at local x 0.8 with width 0.6 it
        // spans 0.5 to 1.1, just past the body's edge at 0.5.
        sword.isTrigger = true;
        sword.size = new Vector2(0.6f, 0.2f);
        sword.gameObject.AddComponent<HitMechanic>();
        player.PLAYER = who;
        player.speed = 5;
        player.jumpHeight = 350;
        player.knockback = 300;
        player.groundLayer = 1 << GroundLayer;
        player.hitCollider = sword;
        player.groundPosition = Add<Transform>(name + " feet", player.transform, 0, -0.5f);
        player.particelSystem = Add<ParticleSystem>(name + " particles", player.transform);
        // Parented to the camera, the respawn point moves with each scroll and stays 5 in on the
        // player's own side.
        player.respawnPoint = Add<Transform>(name + " respawn", camera, x < 0 ? -5 : 5, 2);
        player.audioManager = audio;
        player.pauseMenu = pause;
        Set(player, "facingRight", x < 0);

        player.countDownTimer = Add<CountDownTimer>(name + " countdown", null, x * 2, 3);
        Add<Image>(name + " ring", player.countDownTimer.transform).enabled = false;
        var keys = Add<UIControlDisplay>(name + " keys", null, x * 2, 5);
        keys.player = player;
        keys.jump = Label(name + " jump", keys.transform, 0, 1);
        keys.left = Label(name + " left", keys.transform, -1, 0);
        keys.hit = Label(name + " hit", keys.transform, 0, 0);
        keys.right = Label(name + " right", keys.transform, 1, 0);
        player.uiControlDisplay = keys;
        return player;
    }

    static Text Label(string name, Transform parent, float x, float y)
    {
        var text = Add<Text>(name, parent, x, y);
        text.gameObject.AddComponent<Animator>();
        return text;
    }

    static Transform Goal(string name, float x, PlayerController winner)
    {
        var goal = Add<BoxCollider2D>(name, null, x, 0);
        // The goal is 20 high and solid, with no trigger and no body, so a player running into it
        // is stopped and both get OnCollisionEnter2D.
        goal.size = new Vector2(1, 20);
        goal.gameObject.AddComponent<SpriteRenderer>();
        Set(goal.gameObject.AddComponent<TargetCollider>(), "winningPlayer", winner.GetComponent<Rigidbody2D>());
        return goal.transform;
    }

    // An edge just outside the view: side 1 is the right one, which lets Oma through.
    static CameraMoveCollider Edge(string name, int side, Transform camera, PlayerController oma, PlayerController opa)
    {
        // The box sits ±8.5 from the camera and is 1 wide, so it spans 8 to 9, just past the
        // view's half-width of 8.
        var box = Add<BoxCollider2D>(name, camera, side * (Width / 2 + 0.5f), 0);
        box.size = new Vector2(1, 20);
        var edge = box.gameObject.AddComponent<CameraMoveCollider>();
        Set(edge, "cameraMovementDirection", side > 0 ? 1 : 0);
        Set(edge, "playerRight", oma.GetComponent<Rigidbody2D>());
        Set(edge, "playerLeft", opa.GetComponent<Rigidbody2D>());
        Set(edge, "moveDistance", Width);
        Set(edge, "aniCurve", new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1)));
        Set(edge, "time", 1f);
        return edge;
    }

    static PlayerKeySet Keys(params KeyCode[] keys) => new PlayerKeySet { keySet = keys.ToList() };

    // A new object at (x, y) under parent, holding T; a Transform is the object's own.
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component
    {
        var o = new GameObject(name);
        // Parent goes before localPosition: setting the parent keeps the world position, so x and
        // y set afterwards stay relative to the parent.
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, 0);
        // A second Transform would replace the one just placed, so asking for Transform returns
        // the object's own.
        return typeof(T) == typeof(Transform) ? (T)(Component)o.transform : o.AddComponent<T>();
    }

    // What the inspector sets in a serialized private field.
    static void Set(object target, string field, object value)
    {
        // A private field declared on a base class is not found, so f is null and the next line
        // throws.
        var f = target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        f.SetValue(target, f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, value) : value);
    }
}
