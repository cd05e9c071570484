/*
 * Plays the game's scene frame by frame through Arena.Play and checks the countdown, input-driven
 * animation, punching, blocking, ball grabbing and throwing, knockout, round results, falling
 * deaths, computer movement, model and colour choice, and upgrades. Before each test the
 * constructor clears Engine and PlayerPrefs and redirects Console into a StringWriter, and sounds
 * are counted by matching "Sound: ..." lines in that log. Load, Begin, Press, Release and
 * HoldEnemyAt build the scene, play until the countdown ends, push virtual buttons and pin the
 * computer fighter in place. The scene and input state are shared statics, so parallel test runs
 * are turned off for the assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's scene is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job through the example's scene, frames played through the stand-in's loop.
/// </summary>
public class GameTests {

    /// <summary>
    /// Collects everything written to Console during one test. It is installed in the constructor,
    /// before any scene exists, so no sound line is lost.
    /// </summary>
    readonly StringWriter log = new StringWriter();
    /// <summary>
    /// Looked up on every access rather than cached, so after Engine.Clear and a rebuild it points
    /// at the new player's CharStat.
    /// </summary>
    CharStat player => Arena.Player.GetComponent<CharStat>();
    CharStat enemy => Arena.Enemy.GetComponent<CharStat>();

    /// <summary>
    /// xUnit makes a fresh instance for each test, so this is the per-test reset. Wiping
    /// PlayerPrefs keeps saved XP, best times, achievements, model and colour from carrying between
    /// tests.
    /// </summary>
    public GameTests()
    {
        Engine.Clear();
        PlayerPrefs.DeleteAll();
        Console.SetOut(log);
    }

    /// <summary>
    /// Activating the built root is what starts its objects. The model test calls Build and
    /// SetActive separately so it can set a field in between.
    /// </summary>
    static void Load() => Arena.Build().SetActive(true);

    // Loads the arena and plays until "Go!"
    static GameController Begin()
    {
        Load();
        GameController game = Object.FindObjectOfType<GameController>();
        // Plays with no frame limit, so if startGame never turns true the test hangs instead of
        // failing.
        while (game.startGame == false)
        {
            Arena.Play();
        }
        return game;
    }

    /// <summary>
    /// Plays two frames after the button-down so the components reading the button have run before
    /// the caller asserts.
    /// </summary>
    static void Press(string _button)
    {
        CrossPlatformInputManager.SetButtonDown(_button);
        Arena.Play(2);
    }

    static void Release(string _button)
    {
        CrossPlatformInputManager.SetButtonUp(_button);
        Arena.Play();
    }

    /// <summary>
    /// Turns ControlAI off first, otherwise the computer fighter would walk away from the given
    /// spot. Fighters face each other along z in these tests.
    /// </summary>
    void HoldEnemyAt(float _z)
    {
        Arena.Enemy.GetComponent<ControlAI>().enabled = false;
        Arena.Enemy.transform.position = new Vector3(0, 0, _z);
    }

    [Fact]
    public void RoundCountsDownFromMaxThenStartsEveryoneWithOneSound()
    {
        Load();
        GameController game = Object.FindObjectOfType<GameController>();
        Arena.Play();
        // Only one frame has passed, so countdown is 3 minus one deltaTime, while the label
        // already reads "2".
        Assert.Equal(3 - Time.deltaTime, game.countdown, 3);
        Assert.Equal("2", game.textCountdown.text);
        Assert.False(Arena.Player.GetComponent<CharController>().startGame);

        int frames = 1;
        for (; game.startGame == false; frames++)
        {
            Arena.Play();
        }
        // frames starts at 1 to count the frame already played. The range absorbs float rounding
        // where the countdown crosses zero.
        Assert.InRange(frames, 150, 152);
        Assert.Equal("Go!", game.textCountdown.text);
        Assert.True(Arena.Player.GetComponent<CharController>().startGame);
        Assert.True(Arena.Enemy.GetComponent<ControlAI>().startGame);
        // The "Go!" label stays up for at least 70 more frames and is hidden within the 10 after
        // that.
        Arena.Play(70);
        Assert.True(game.textCountdown.gameObject.activeSelf);
        Arena.Play(10);
        Assert.False(game.textCountdown.gameObject.activeSelf);
        // Exactly one start sound, even though both fighters started.
        Assert.Single(Regex.Matches(log.ToString(), "Sound: Start"));

        // Checks the ru-RU table and that an unknown key comes back unchanged, then puts the
        // original culture back.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        Assert.Equal("Вперёд", XLocalization.Get("Go"));
        Assert.Equal("Missing", XLocalization.Get("Missing"));
        CultureInfo.CurrentUICulture = culture;
    }

    [Fact]
    public void AxesAndJumpDriveTheAnimatorRelativeToFacing()
    {
        Begin();
        Animator anim = Arena.Player.GetComponent<Animator>();
        // With the player turned 90° about y, "Vertical" pushes sideways to its facing: Forward
        // stays near 0 and Turn settles at −π/2. "Horizontal" then lines up with the facing,
        // giving Forward 1 and Turn 0.
        Arena.Player.transform.rotation = Quaternion.AngleAxis(90, Vector3.up);
        CrossPlatformInputManager.SetAxis("Vertical", 1);
        Arena.Play(50);
        Assert.Equal(0, anim.GetFloat("Forward"), 2);
        Assert.Equal(-Math.PI / 2, anim.GetFloat("Turn"), 2);

        CrossPlatformInputManager.SetAxis("Vertical", 0);
        CrossPlatformInputManager.SetAxis("Horizontal", 1);
        Arena.Play(50);
        Assert.Equal(1, anim.GetFloat("Forward"), 2);
        Assert.Equal(0, anim.GetFloat("Turn"), 2);

        // Jump is true only on the frame after the button-down and is cleared on the next.
        CrossPlatformInputManager.SetButtonDown("Jump");
        Arena.Play();
        Assert.True(anim.GetBool("Jump"));
        Arena.Play();
        Assert.False(anim.GetBool("Jump"));
    }

    [Fact]
    public void PunchHurtsOnlyAnEnemyInReachAndCyclesItsAnimation()
    {
        Begin();
        // At z 1.2 the enemy is in reach. After the first punch it is moved to z 3, so the other
        // three punches must change neither its stamina nor the Hit count.
        HoldEnemyAt(1.2f);
        Animator anim = Arena.Player.GetComponent<Animator>();
        int[] punchNums = new int[4];
        for (int i = 0; i < punchNums.Length; i++)
        {
            Press("Fire1");
            Assert.True(anim.GetBool("Punch"));
            punchNums[i] = anim.GetInteger("PunchNum");
            Release("Fire1");
            if (i == 0)
            {
                // PowerUp(1) at Start: 6, unblocked
                Assert.Equal(14, enemy.staminaCurrent);
                // An unblocked hit of 6 takes it all from stamina and half from health: 20−6=14
                // and 20−3=17. The bars read 14/20=0.7 and 17/20=0.85.
                Assert.Equal(17, enemy.curHP);
                Assert.Equal(0.7f, enemy.GetComponentInChildren<CharUI>().staminaBar.fillAmount, 3);
                Assert.Equal(0.85f, enemy.GetComponentInChildren<CharUI>().healthBar.fillAmount, 3);
                Assert.Single(Regex.Matches(log.ToString(), "Sound: Hit"));
                Arena.Enemy.transform.position = new Vector3(0, 0, 3);
            }
        }
        // PunchNum cycles 0, 1, 2 and then wraps back to 0.
        Assert.Equal(new[] { 0, 1, 2, 0 }, punchNums);
        Assert.Equal(14, enemy.staminaCurrent);
        // Punching costs the puncher no stamina.
        Assert.Equal(30, player.staminaCurrent);
        Assert.Single(Regex.Matches(log.ToString(), "Sound: Hit"));
    }

    [Fact]
    public void BlockMovesAHitFromStaminaToHealth()
    {
        Begin();
        InputDamage input = Arena.Player.GetComponent<InputDamage>();
        Press("Fire3");
        // While blocking, a hit of 8 takes half from stamina and all of it from health: 30−4=26
        // and 30−8=22.
        input.DamageTranslate(8);
        Assert.Equal(26, player.staminaCurrent);
        Assert.Equal(22, player.curHP);

        Release("Fire3");
        // Unblocked, the split reverses: stamina 26−8=18 and health 22−4=18.
        input.DamageTranslate(8);
        Assert.Equal(18, player.staminaCurrent);
        Assert.Equal(18, player.curHP);
    }

    [Fact]
    public void BallIsGrabbedIntoTheHandAndThrownForward()
    {
        Begin();
        BallStat ball = Object.FindObjectOfType<BallStat>();
        GrappleThrow grapple = Arena.Player.GetComponent<GrappleThrow>();
        // A ball already held by the enemy cannot be taken, so the first press leaves it with the
        // enemy.
        ball.grappled = true;
        ball.grappler = Arena.Enemy;
        Press("Fire2");
        Assert.False(grapple.ballInArm);
        Assert.Equal(Arena.Enemy, ball.grappler);

        ball.grappled = false;
        ball.grappler = null;
        Press("Fire2");
        Assert.True(grapple.ballInArm);
        Assert.Equal(Arena.Player, ball.grappler);
        Assert.Equal(8, ball.grapplerMask);
        Assert.Equal(grapple.grappleArmPoint.position.z, ball.transform.position.z, 3);
        Assert.True(grapple.buttonThrow.activeSelf);

        // A third press throws the ball. It is released with z velocity 10, placed past
        // throwPoint, and the throw button is hidden.
        Press("Fire2");
        Assert.False(grapple.ballInArm);
        Assert.False(ball.grappled);
        Assert.False(grapple.buttonThrow.activeSelf);
        Assert.Equal(10, ball.GetComponent<Rigidbody>().velocity.z, 3);
        Assert.True(ball.transform.position.z > grapple.throwPoint.position.z);

        // Knocking out the thrower leaves the ball with whoever holds it now
        GrappleThrow enemyGrapple = Arena.Enemy.GetComponent<GrappleThrow>();
        // Putting the ball at the enemy's arm point and calling Grappling gives it to the enemy.
        // Emptying the player's 30 stamina must then leave the ball where it is.
        ball.transform.position = enemyGrapple.grappleArmPoint.position;
        enemyGrapple.Grappling();
        player.TakeDamage(30, 0);
        Assert.True(ball.grappled);
        Assert.Equal(Arena.Enemy, ball.grappler);
    }

    [Fact]
    public void HeldBallHurtsOtherLayersOnlyAndQuestWeaponLandsUnblocked()
    {
        Begin();
        HoldEnemyAt(3);
        // The held ball leaves the player's own health at 30. Once the enemy is pulled into reach,
        // the ball takes 4 stamina and 2 health from it (20→16 and 20→18).
        Press("Fire2");
        Arena.Play(2);
        Assert.Equal(30, player.curHP);
        HoldEnemyAt(1.2f);
        Arena.Play();
        Assert.Equal(16, enemy.staminaCurrent);
        Assert.Equal(18, enemy.curHP);

        // With questWeapon set, QuestInputDamage added and the enemy blocking, the hit still
        // splits as unblocked: 16−4=12 and 18−2=16. Moving the enemy away for a frame and back
        // gives a fresh contact.
        Object.FindObjectOfType<WeaponStat>().questWeapon = true;
        Arena.Enemy.AddComponent<QuestInputDamage>();
        Arena.Enemy.GetComponent<Blocking>().BlockingAnim(true);
        HoldEnemyAt(3);
        Arena.Play();
        HoldEnemyAt(1.2f);
        Arena.Play();
        Assert.Equal(12, enemy.staminaCurrent);
        Assert.Equal(16, enemy.curHP);

        HoldEnemyAt(3);
        // A further Fire2 releases the ball, and the enemy at z 3 then loses no stamina over 30
        // frames.
        Press("Fire2");
        Arena.Play(30);
        Assert.Equal(12, enemy.staminaCurrent);
    }

    [Fact]
    public void EmptyStaminaKnocksOutIntoRagdollUntilTheTimerRuns()
    {
        Begin();
        Press("Fire2");
        Collider hips = player.GetComponentInChildren<RagdollController>().GetComponentInChildren<Collider>();
        // Taking all 30 stamina swaps to the ragdoll. The hips collider turns on, the body
        // collider turns off and the rigidbody goes kinematic. The animator also stops, the ball
        // is dropped and the throw button is hidden.
        player.TakeDamage(30, 0);
        Assert.True(hips.enabled);
        Assert.False(Arena.Player.GetComponent<Collider>().enabled);
        Assert.True(Arena.Player.GetComponent<Rigidbody>().isKinematic);
        Assert.False(player.anim.enabled);
        Assert.Null(Object.FindObjectOfType<BallStat>().grappler);
        Assert.False(Arena.Player.GetComponent<GrappleThrow>().buttonThrow.activeSelf);

        // At 50 frames the fighter is still out with the stamina bar about half refilled. By 110
        // frames it is back at 30 with the animator and collider restored.
        Arena.Play(50);
        Assert.True(player.uncondCheck);
        Assert.Equal(0.5f, player.GetComponentInChildren<CharUI>().staminaBar.fillAmount, 1);
        Arena.Play(60);
        Assert.False(player.uncondCheck);
        Assert.Equal(30, player.staminaCurrent);
        Assert.True(player.anim.enabled);
        Assert.True(Arena.Player.GetComponent<Collider>().enabled);
        Assert.False(hips.enabled);
    }

    [Fact]
    public void KillsWinTheRoundAndTheFightersDeathLosesIt()
    {
        GameController game = Begin();
        // With 20 health, the enemy dies to TakeDamage(0, 20). The win records 10 XP, hides the
        // enemy, stores roundTime as BestTime and sets each of the four achievement keys to 1.
        Arena.Enemy.AddComponent<QuestEnemyStat>();
        Arena.Play(50);
        enemy.TakeDamage(0, 20);
        Assert.Equal(1, game.fragCounter);
        Assert.True(GameMenu.Instance.winPanel.activeSelf);
        Assert.Equal(10, PlayerPrefs.GetFloat("XP"));
        Assert.Equal("10", Object.FindObjectOfType<CharPanel>().textXP.text);
        Assert.False(Arena.Enemy.activeSelf);
        float best = game.GetComponent<BestTimeCounter>().roundTime;
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime"));
        foreach (string id in new[] { "Junior", "Professional", "Star", "Champion" })
        {
            Assert.Equal(1, PlayerPrefs.GetInt(id));
        }

        // A slower win keeps the best time; the player's death shows the loss panel
        Engine.Clear();
        game = Begin();
        Arena.Play(100);
        enemy.TakeDamage(0, 20);
        Assert.Equal(best, PlayerPrefs.GetFloat("BestTime"));
        Assert.Equal(2, PlayerPrefs.GetInt("Champion"));
        player.TakeDamage(0, 30);
        Assert.True(GameMenu.Instance.losePanel.activeSelf);
    }

    /// <summary>
    /// Layers 8, 9, 11 and 12 die at z −20 and layer 10 does not.
    /// </summary>
    [Theory]
    [InlineData(8, true)]
    [InlineData(9, true)]
    [InlineData(11, true)]
    [InlineData(12, true)]
    [InlineData(10, false)]
    public void FallingAreaKillsFightersOfItsLayers(int _layer, bool _dies)
    {
        Begin();
        Arena.Enemy.layer = _layer;
        HoldEnemyAt(-20);
        Arena.Play();
        Assert.Equal(_dies, enemy.deadCheck);
    }

    [Fact]
    public void ReplayAfterALossRestoresHealth()
    {
        Begin();
        player.TakeDamage(0, 30);
        Assert.True(GameMenu.Instance.losePanel.activeSelf);
        // Replay hides the loss panel and puts the player's health back to its full 30.
        GameMenu.Instance.Replay();
        Assert.False(GameMenu.Instance.losePanel.activeSelf);
        Assert.Equal(30, player.curHP);
    }

    [Fact]
    public void ComputerFighterChasesFacesAndPunchesOnItsCooldown()
    {
        Load();
        Transform body = Arena.Enemy.transform;
        // Still at z 5 after 140 frames, before the countdown ends. Twenty frames later it walks
        // towards the player, facing −z with Forward above 0.5.
        Arena.Play(140);
        Assert.Equal(5, body.position.z, 3);
        Arena.Play(20);
        Assert.InRange(body.position.z, 4.5f, 4.7f);
        Assert.Equal(-1, body.forward.z, 3);
        Assert.True(Arena.Enemy.GetComponent<Animator>().GetFloat("Forward") > 0.5f);

        Arena.Play(90);
        Assert.InRange(body.position.z, 1.1f, 1.2f);
        // It stops at z 1.1–1.2 and has landed one unblocked hit of 4 (30−4=26). There is no
        // further hit in the next 90 frames.
        Assert.Equal(26, player.staminaCurrent);
        Arena.Play(90);
        Assert.Equal(26, player.staminaCurrent);

        // Knocked out by 20 stamina, it stays put. After 100 more frames it has recovered, and
        // once the player is dead it stands still.
        body.position = new Vector3(0, 0, 5);
        enemy.TakeDamage(20, 0);
        Arena.Play(20);
        Assert.Equal(5, body.position.z, 3);
        Arena.Play(100);
        Assert.False(enemy.uncondCheck);
        float z = body.position.z;
        player.TakeDamage(0, 30);
        Arena.Play(20);
        Assert.Equal(z, body.position.z, 3);
    }

    [Fact]
    public void ModelsAreBuiltBoundAndChosenInTurn()
    {
        // With Models set to 1 the player gets ModelB while the enemy keeps ModelA. The punch
        // point, arm point and bodyPart are bound to RightHand, Crutch and Hips inside the chosen
        // model.
        PlayerPrefs.SetInt("Models", 1);
        Load();
        RagdollController model = player.GetComponentInChildren<RagdollController>();
        Assert.Equal("ModelB(Clone)", model.gameObject.name);
        Assert.Equal("ModelA(Clone)", enemy.GetComponentInChildren<RagdollController>().gameObject.name);
        Assert.Equal("RightHand", Arena.Player.GetComponent<Punching>().damagePoint.gameObject.name);
        Assert.Equal(model.GetComponentInChildren<Crutch>().transform, Arena.Player.GetComponent<GrappleThrow>().grappleArmPoint);
        Assert.Equal("Hips", player.bodyPart.gameObject.name);
        Assert.Equal(model, player.bodyPart.GetComponentInParent<RagdollController>());

        ModelChange modelChange = Arena.Player.GetComponent<ModelChange>();
        // NextModel goes from 1 to 0, saves it and rebinds the arm point and bodyPart to the new
        // model. PreviousModel goes back to 1.
        modelChange.NextModel();
        Assert.Equal(0, PlayerPrefs.GetInt("Models"));
        model = player.GetComponentInChildren<RagdollController>();
        Assert.Equal("ModelA(Clone)", model.gameObject.name);
        Assert.False(model.MainMenuChecker);
        Assert.Equal(model.GetComponentInChildren<Crutch>().transform, Arena.Player.GetComponent<GrappleThrow>().grappleArmPoint);
        Assert.Equal(model, player.bodyPart.GetComponentInParent<RagdollController>());
        modelChange.PreviousModel();
        Assert.Equal(1, PlayerPrefs.GetInt("Models"));

        // In the main menu the model is frozen
        Engine.Clear();
        GameObject root = Arena.Build();
        // Sets the private main-menu flag before activation so the model starts frozen, with its
        // collider off and rigidbody kinematic.
        Arena.Set(Arena.Player.GetComponent<ModelChange>(), "_mainMenuSceneCheck", true);
        root.SetActive(true);
        Arena.Play();
        model = player.GetComponentInChildren<RagdollController>();
        Assert.True(model.MainMenuChecker);
        Assert.False(model.GetComponentInChildren<Collider>().enabled);
        Assert.True(model.GetComponentInChildren<Rigidbody>().isKinematic);
    }

    [Fact]
    public void ColoursFollowTheSavedOneAndWrap()
    {
        // With PlayerColor 2 saved, the first part gets the Blue material and the second gets Red.
        PlayerPrefs.SetInt("PlayerColor", 2);
        Load();
        Arena.Play();
        ColorChange[] parts = Object.FindObjectOfType<ColorChanger>().colorChange;
        Assert.Equal("Blue", parts[0].GetComponent<Renderer>().material.name);
        Assert.Equal("Red", parts[1].GetComponent<Renderer>().material.name);
    }

    [Fact]
    public void UpgradesFollowTheirFormulas()
    {
        Begin();
        // After losing 10 stamina and 10 health, HealthUp(3) raises maxHP to 40 and refills both
        // stamina and health to 40, so the bar is full.
        player.TakeDamage(10, 10);
        player.HealthUp(3);
        Assert.Equal(40, player.maxHP);
        Assert.Equal(40, player.staminaCurrent);
        Assert.Equal(40, player.curHP);
        Assert.Equal(1, player.GetComponentInChildren<CharUI>().healthBar.fillAmount);

        Punching punching = Arena.Player.GetComponent<Punching>();
        // damageCurrent is 4 + 2×level: 0 gives 4, 1 gives 6 and 2 gives 8.
        punching.PowerUp(2);
        Assert.Equal(8, punching.damageCurrent);
        punching.PowerUp(0);
        Assert.Equal(4, punching.damageCurrent);

        player.speed = 2;
        // From 2, SpeedUp(4) gives 4 and SpeedUp(0.5) gives 0.5.
        player.SpeedUp(4);
        Assert.Equal(4, player.speed);
        player.SpeedUp(0.5f);
        Assert.Equal(0.5f, player.speed);
    }

    [Fact]
    public void StartPositionsPutBallAndFighterBack()
    {
        Begin();
        Press("Fire2");
        BallStat ball = Object.FindObjectOfType<BallStat>();
        ball.GetComponent<Rigidbody>().velocity = new Vector3(1, 0, 0);
        // The ball leaves the hand, loses its grappler, returns to z 0.9 and stops.
        ball.StartPosition();
        Arena.Play();
        Assert.False(Arena.Player.GetComponent<GrappleThrow>().ballInArm);
        Assert.Null(ball.grappler);
        Assert.Equal(0.9f, ball.transform.position.z, 3);
        Assert.Equal(0, ball.GetComponent<Rigidbody>().velocity.magnitude);

        // StartPosition moves the player to whatever startPosition holds, here x 2.
        player.startPosition = new GameObject("PlayerStart").transform;
        player.startPosition.position = new Vector3(2, 0, 2);
        Arena.Player.transform.position = new Vector3(5, 0, 5);
        player.StartPosition();
        Assert.Equal(2, Arena.Player.transform.position.x, 3);
    }
}
