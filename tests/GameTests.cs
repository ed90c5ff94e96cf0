/*
 * Drives the game's scenes frame by frame through Engine and Scenes and checks what a player would
 * see. Load resets shared static state and loads a scene. Run advances frames with a fixed set of
 * keys held, and Click presses a named button through Scenes and then runs one frame. Find looks
 * up components among Engine.objects. Most game tests start from Game, which goes through the menu
 * as a player would, and press Space to leave the intro before steering anyone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static UnityEngine.KeyCode;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Resets Time.timeScale and Engine.quit first because both are static and outlive a test: a
    /// paused game leaves the time scale at 0, and the quit test leaves quit set.
    /// </summary>
    static void Load(string scene)
    {
        Time.timeScale = 1;
        Engine.quit = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Load();
    }

    /// <summary>
    /// Calls Engine.Frame once per frame with the same keys held throughout, so Run(0) does nothing
    /// and Run(1) with no keys is an idle frame.
    /// </summary>
    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(keys);
        }
    }

    /// <summary>
    /// The extra frame after the click comes before any assertion, so each caller checks the state
    /// after that frame.
    /// </summary>
    static void Click(string target)
    {
        Scenes.Click(target);
        Run(1);
    }

    /// <summary>
    /// Returns the first matching component in the order of Engine.objects, or null when nothing
    /// matches. A null name matches every object, and any other name must match exactly.
    /// </summary>
    static T Find<T>(string name = null) where T : class =>
        Engine.objects.Where(o => name == null || o.name == name).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

    // The game from the menu's easy or hard button, its intro still up.
    static GameController Game(bool hard = false)
    {
        Load("Menu");
        Click(hard ? "MainMenuController.StartHard" : "MainMenuController.StartEasy");
        Run(1);
        return Find<GameController>();
    }

    /// <summary>
    /// The y value -0.5 is the height a player rests at after landing, as the jump test checks.
    /// Zeroing the velocity stops earlier momentum from carrying the player away from x.
    /// </summary>
    static void Place(PlayerController player, float x)
    {
        player.transform.position = new Vector3(x, -0.5f, 0);
        player.GetComponent<Rigidbody2D>().velocity = new Vector2();
    }

    [Fact]
    public void KeySetDefaultsAndShuffle()
    {
        // getDefaultControls must give the first four keys in order. The random controls must be a
        // permutation of the whole list, and shuffling must leave keySet itself in its original
        // order.
        var set = new PlayerKeySet { keySet = new List<KeyCode> { W, A, S, D, Q, E } };
        Assert.Equal(new[] { W, A, S, D }, set.getDefaultControls());
        Assert.Equal(set.keySet.OrderBy(k => k), set.getRandomControls().OrderBy(k => k));
        Assert.Equal(new[] { W, A, S, D, Q, E }, set.keySet);
    }

    [Fact]
    public void MenuStartsGameWithModeKeys()
    {
        foreach (var hard in new[] { false, true })
        {
            var game = Game(hard);
            // The menu stores the chosen mode as 1 for hard and 0 for easy, and each player gets
            // the matching set from GameController.
            Assert.Equal(hard ? 1 : 0, PlayerPrefs.GetInt("Mode"));
            Assert.Same(hard ? game.p1HardSet : game.p1EasySet, game.playerOne.playerKeySet);
            Assert.Same(hard ? game.p2HardSet : game.p2EasySet, game.playerTwo.playerKeySet);
            Assert.Equal(hard, game.KeyHard.activeInHierarchy);
            Assert.Equal(!hard, game.KeyEasy.activeInHierarchy);
            var opa = game.playerTwo;
            // The first four keys of the set map in order to jump, left, hit and right. For Oma's
            // defaults W, A, S, D, that means W jumps and S hits.
            Assert.Equal(opa.playerKeySet.keySet.Take(4), new[] { opa.jump, opa.left, opa.hit, opa.right });
        }
    }

    [Fact]
    public void CreditsAndOptionsReturnToMenu()
    {
        foreach (var screen in new[] { "Credits", "Options" })
        {
            Load("Menu");
            Click("MainMenuController." + screen);
            // Both screens carry a CreditController on an object named after the screen. They are
            // left once with Escape and once, after loading the screen directly, with its Back
            // button.
            Assert.NotNull(Find<CreditController>(screen));
            Run(1, Escape);
            Assert.NotNull(Find<MainMenuController>());
            Load(screen);
            Click("CreditController.Back");
            Assert.NotNull(Find<MainMenuController>());
        }
    }

    [Fact]
    public void IntroHoldsPlayersUntilSpace()
    {
        var game = Game();
        // During the intro, twenty frames of movement keys must leave both players at their start
        // points, -3 and 3.
        Run(20, D, W, LeftArrow, UpArrow);
        Assert.Equal(-3, game.playerOne.transform.position.x, 3);
        Assert.Equal(3, game.playerTwo.transform.position.x, 3);
        Run(1, Space);
        Assert.False(game.intro.activeInHierarchy);
        Run(10, D);
        Assert.True(game.playerOne.transform.position.x > -2.5f);
    }

    [Fact]
    public void PlayerWalksJumpsAndSwings()
    {
        var oma = Game().playerOne;
        var body = oma.GetComponent<Rigidbody2D>();
        Run(1, Space);
        Run(10, A);
        // Ten frames of A must move Oma left from -3 past -3.5, and the label then shows the real
        // key.
        Assert.True(oma.transform.position.x < -3.5f);
        Assert.Equal("A", Find<Text>("Oma left").text);
        Run(1, W);
        Assert.True(body.velocity.y > 5);
        Run(10);
        var rising = body.velocity.y;
        Run(1, W);
        // A second W press in mid-air must not raise the upward speed above what it had already
        // fallen to.
        Assert.True(body.velocity.y < rising);
        Run(100);
        Assert.Equal(-0.5f, oma.transform.position.y, 3);
        Run(1, S);
        var miss = Find<AudioSource>("missSound");
        Assert.True(oma.GetComponentInChildren<Animator>().GetBool("Attack"));
        Assert.True(miss.isPlaying);
        Assert.InRange(miss.pitch, 0.85f, 1.25f);
        // The miss sound's pitch must be varied within 0.85 to 1.25. The NotEqual check rejects
        // the unvaried AudioSource pitch of 1.
        Assert.NotEqual(1f, miss.pitch);
    }

    [Fact]
    public void KeyLabelsScrambleUntilKnown()
    {
        Game();
        Run(1, Space);
        Run(1, D, LeftArrow);
        Assert.Equal("D", Find<Text>("Oma right").text);
        Assert.Equal("Left", Find<Text>("Opa left").text);
        foreach (var label in new[] { "Oma hit", "Opa jump" })
        {
            // Keys that have not been pressed yet must still show some KeyCode whose numeric value
            // is in this range.
            Assert.InRange((int)Enum.Parse<KeyCode>(Find<Text>(label).text), 1, 88);
        }
    }

    [Fact]
    public void SwordKnocksDownAndRespawns()
    {
        // Each attacker comes from behind its victim, so only the victim is hit.
        foreach (var omaAttacks in new[] { true, false })
        {
            var game = Game();
            Run(1, Space);
            var (attacker, victim) = omaAttacks ? (game.playerOne, game.playerTwo) : (game.playerTwo, game.playerOne);
            // When Oma attacks, it starts 2 units to the victim's right and walks left with A.
            // When Opa attacks, it starts 2 units to the left and walks right.
            Place(attacker, victim.transform.position.x + (omaAttacks ? 2 : -2));
            Run(15, omaAttacks ? A : RightArrow);
            var animator = victim.GetComponentInChildren<Animator>();
            var ring = victim.countDownTimer.GetComponentInChildren<Image>();
            Assert.True(animator.GetBool("isDead"));
            Assert.False(attacker.GetComponentInChildren<Animator>().GetBool("isDead"));
            Assert.False(victim.GetComponent<Collider2D>().enabled || victim.hitCollider.enabled);
            // The knock-back pushes the victim away from the attacker. For example, when Oma comes
            // from the right, the victim's x velocity must be negative.
            Assert.True(victim.GetComponent<Rigidbody2D>().velocity.x * (omaAttacks ? 1 : -1) < 0);
            Assert.True(Find<AudioSource>("hitSound").isPlaying);
            Assert.True(Find<AudioSource>(omaAttacks ? "grandpaSound" : "grandmaSound").isPlaying);
            Assert.False(Find<AudioSource>(omaAttacks ? "grandmaSound" : "grandpaSound").isPlaying);
            Assert.True(ring.enabled);
            Run(100);
            Assert.InRange(ring.fillAmount, 0.1f, 0.9f);
            // Waits at most 300 frames for the respawn, so a victim that stays down fails at the
            // next assertion instead of hanging the test.
            for (int i = 0; i < 300 && animator.GetBool("isDead"); i++)
            {
                Run(1);
            }
            Assert.Equal(victim.respawnPoint.position, victim.transform.position);
            Assert.True(victim.GetComponent<Collider2D>().enabled && victim.hitCollider.enabled);
            Run(20);
            Assert.False(ring.enabled);
        }
    }

    [Fact]
    public void HotkeysSwitchAndReshuffleKeys()
    {
        var game = Game();
        Run(1, Space);
        var (oma, opa) = (game.playerOne, game.playerTwo);
        // F3 selects the hard sets, and F2 and F1 select the easy sets. The knows flags are set
        // before each press, so the test can see them cleared by the reshuffle.
        foreach (var (key, hard) in new[] { (F3, true), (F2, false), (F1, false) })
        {
            oma.knowsRight = opa.knowsLeft = true;
            Run(1, key);
            Assert.False(oma.knowsRight || opa.knowsLeft);
            Assert.Same(hard ? game.p1HardSet : game.p1EasySet, oma.playerKeySet);
            Assert.Same(hard ? game.p2HardSet : game.p2EasySet, opa.playerKeySet);
            Assert.Contains(oma.right, oma.playerKeySet.keySet);
            Run(1);
        }
        // While the game is paused, the same hotkeys must do nothing. The knows flag stays set,
        // and the sets chosen by the last F1 remain.
        Run(1, Escape);
        oma.knowsRight = true;
        foreach (var key in new[] { F3, F2, F1 })
        {
            Run(1, key);
            Run(1);
        }
        Assert.True(oma.knowsRight);
        Assert.Same(game.p1EasySet, oma.playerKeySet);
    }

    [Fact]
    public void EscapePausesAndResumes()
    {
        var game = Game();
        var menu = Find<SpriteRenderer>("Pause menu").gameObject;
        Run(1, Space);
        Run(1, Escape);
        Assert.Equal(0, Time.timeScale);
        Assert.True(menu.activeInHierarchy);
        Run(20, D);
        // Twenty frames of D while paused must leave Oma at -3.
        Assert.Equal(-3, game.playerOne.transform.position.x, 3);
        Run(1, Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.False(menu.activeInHierarchy);
        Run(1, Escape);
        Click("PauseMenu.Resume");
        Assert.False(game.pauseMenu.gameIsPaused);
        Run(1, Escape);
        Click("PauseMenu.QuitToMenu");
        // Quitting to the menu from the pause menu must restore the time scale to 1.
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Find<MainMenuController>());
    }

    [Fact]
    public void EdgesScrollForTheirPlayerOnly()
    {
        var game = Game();
        var (oma, opa) = (game.playerOne, game.playerTwo);
        var camera = Camera.main.transform;
        Run(1, Space);
        Place(oma, -6);
        Run(30, A);
        // Walking left, Oma stops at the left edge, -7.5, and the camera does not move.
        Assert.Equal(-7.5f, oma.transform.position.x, 2);
        Assert.Equal(0, camera.position.x);
        Place(oma, 6);
        Run(20, D);
        Assert.True(oma.disableControl);
        Run(60);
        // Crossing the right edge takes control away until the camera has moved one scene width.
        // Opa is carried to the width plus 2. Oma must then forget the right key and regain
        // control.
        Assert.Equal(Scenes.Width, camera.position.x, 3);
        Assert.Equal(Scenes.Width + 2, opa.transform.position.x, 3);
        Assert.False(oma.knowsRight || oma.disableControl);
        Place(oma, Scenes.Width + 4);
        Place(opa, Scenes.Width - 6);
        Run(30, LeftArrow);
        Run(60);
        Assert.Equal(0, camera.position.x, 3);
        // Opa walking off the left edge of the second screen brings the camera back to 0 and puts
        // Oma at -2.
        Assert.Equal(-2, oma.transform.position.x, 3);
    }

    [Fact]
    public void GoalEndsGameForItsOwnPlayerOnly()
    {
        foreach (var omaWins in new[] { true, false })
        {
            var game = Game();
            // Winner is set to 2 first so that an unchanged value shows no winner was recorded.
            PlayerPrefs.SetInt("Winner", 2);
            Run(1, Space);
            var (winner, other) = omaWins ? (game.playerOne, game.playerTwo) : (game.playerTwo, game.playerOne);
            var goal = omaWins ? game.playerOneGoal : game.playerTwoGoal;
            var (side, key) = omaWins ? (1, D) : (-1, LeftArrow);
            // The other player is put 1.5 units in front of the winner's goal and walks into it.
            // The game must carry on.
            Place(other, goal.position.x - side * 1.5f);
            Run(10, omaWins ? RightArrow : A);
            Assert.Equal(2, PlayerPrefs.GetInt("Winner"));
            Assert.NotNull(Find<GameController>());
            Place(other, 0);
            Place(winner, goal.position.x - side * 1.5f);
            Run(10, key);
            Run(1);
            // Winner is 0 when Oma reaches its goal and 1 when Opa does. The end scene then shows
            // only the winner's sprite.
            Assert.Equal(omaWins ? 0 : 1, PlayerPrefs.GetInt("Winner"));
            Assert.Equal(omaWins, Find<SpriteRenderer>("Oma").gameObject.activeInHierarchy);
            Assert.Equal(!omaWins, Find<SpriteRenderer>("Opa").gameObject.activeInHierarchy);
        }
        // The last loop pass leaves the end scene loaded, so its QuitToMenu button is reachable
        // here.
        Click("EndController.QuitToMenu");
        Assert.NotNull(Find<MainMenuController>());
    }

    [Fact]
    public void ProgressBarFollowsPlayers()
    {
        var game = Game();
        var bar = Find<ProgressIndicator>().pondBar;
        // Opa's goal is at -22 and the goals lie 44 apart.
        foreach (var (omaX, opaX, fill) in new[] { (-3f, 3f, 22f / 44), (10f, -10f, 32f / 44), (-2f, -10f, 12f / 44) })
        {
            Place(game.playerOne, omaX);
            Place(game.playerTwo, opaX);
            Run(1);
            Assert.Equal(fill, bar.fillAmount, 3);
        }
    }

    [Fact]
    public void BackgroundFollowsCamera()
    {
        Game();
        var layer = Find<paralax>();
        Camera.main.transform.position = new Vector3(Scenes.Width, 0, 0);
        Run(1);
        // The layer moves by the camera's offset times scrollSpeed. A camera one scene width to
        // the right puts the layer at width × scrollSpeed.
        Assert.Equal(Scenes.Width * layer.scrollSpeed, layer.Layer.transform.position.x, 3);
    }

    [Fact]
    public void MenuSpawnerKeepsTenNewest()
    {
        Load("Menu");
        var spawner = Find<spawner>();
        // Spawned objects are parented to the spawner's second child, and the check below compares
        // against that child.
        var holder = spawner.transform.GetChild(1);
        Run(20);
        Assert.Empty(spawner.spawneds);
        Run(10);
        // Nothing spawns in the first 20 frames, and exactly one object exists by frame 30.
        Assert.Single(spawner.spawneds);
        Run(400);
        var spawned = Engine.objects.Where(o => o.transform.parent == holder).ToList();
        Assert.Equal(10, spawner.spawneds.Count);
        // After 430 frames, only ten objects remain under the holder, in the same order as the
        // spawneds list.
        Assert.Equal(spawner.spawneds, spawned);
        foreach (var size in spawned.Select(o => o.GetComponent<RectTransform>().sizeDelta))
        {
            Assert.Equal(size.x, size.y);
            // Each spawned object is square, with a side from 80 to 119.
            Assert.InRange(size.x, 80, 119);
        }
    }

    [Fact]
    public void QuitEndsTheLoop()
    {
        foreach (var (scene, button) in new[] { ("Menu", "MainMenuController.Quit"), ("Game", "PauseMenu.Quit"), ("End", "EndController.Quit") })
        {
            Load(scene);
            Assert.False(Engine.quit);
            // Calls Scenes.Click directly with no frame after it, so quit must be set by the click
            // itself.
            Scenes.Click(button);
            Assert.True(Engine.quit);
        }
    }
}
