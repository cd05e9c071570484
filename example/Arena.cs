/*
 * Builds the arena scene in code under one inactive root and then drives its frames for the
 * example run. Build resets the record of sent clip events, creates every object with its fields
 * filled in, and stores the two fighters in Player and Enemy. Play advances Engine one frame at a
 * time. Because the stub Animator plays no clips, Play stands in for their events: it calls
 * GiveDamage, Grappling and Throw when an animator bool turns on, and StopTakeDamageAnim while
 * TakeDamage is on. Build must come before Play and before anything reads Player or Enemy.
 * Activating the returned root is what calls Awake on the scripts beneath it.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the host's part of Unity: builds the arena's scene as a scene file would hold it, and plays
/// frames, calling the events that the animation clips would.
/// </summary>
public static class Arena {

    /// <summary>
    /// Each Build sets these to the newest scene's fighters; they stay null until the first Build.
    /// </summary>
    public static GameObject Player;
    public static GameObject Enemy;

    // Animator parameters whose clip has already sent its event
    static readonly HashSet<(Animator, string)> playing = new HashSet<(Animator, string)>();

    /// <summary>
    /// Builds the scene inactive, its fields set as Unity's inspector would; activating the root
    /// returned loads it.
    /// </summary>
    public static GameObject Build()
    {
        // Entries left over from an earlier Build would hold animators of the old scene, so the
        // set starts empty for each new one.
        playing.Clear();
        GameObject root = new GameObject("Scene");
        // The stub's AddComponent calls Awake only for objects already in the scene, so keeping
        // the root inactive defers every Awake until all fields below are set. The SetActive(true)
        // in the caller then wakes the active objects down the tree.
        root.SetActive(false);

        GameObject game = Make("GameController", root);
        GameController gameController = game.AddComponent<GameController>();
        gameController.countdownMax = 3;
        gameController.fragToWin = 1;
        // Clips get names because the stub AudioSource logs "Sound: " followed by the clip's name.
        gameController.startGameSound = new AudioClip { name = "Start" };
        gameController.textCountdown = Make("Countdown", root).AddComponent<Text>();
        // BestTimeCounter must share this object, since its Awake takes
        // GetComponent<GameController>() from its own object.
        game.AddComponent<BestTimeCounter>();

        GameMenu menu = Make("GameMenu", root).AddComponent<GameMenu>();
        // Both panels start hidden; GameMenu.OnEnd shows one of them, and Program's loop stops
        // once either one is active.
        menu.winPanel = Make("WinPanel", root);
        menu.losePanel = Make("LosePanel", root);
        menu.winPanel.SetActive(false);
        menu.losePanel.SetActive(false);

        GameObject sound = Make("SoundPlayer", root);
        // SoundPlayer's Awake looks for the AudioSource on its own object, so both go on the same
        // object.
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundPlayer>();
        // CharPanel.TakeXP writes the running XP total into this Text, which Program prints when
        // the round is won.
        Make("CharPanel", root).AddComponent<CharPanel>().textXP = Make("XP", root).AddComponent<Text>();

        // The models are separate inactive roots outside the scene, which is how the stub
        // represents a prefab (see Object.Instantiate). Both fighters share the same array.
        GameObject[] models = { Model("ModelA"), Model("ModelB") };
        // The layers are swapped between the two fighters (player 8 hitting 9, enemy 9 hitting 8),
        // so each one's punch mask selects the other.
        Player = Fighter("Player", 8, 9, Vector3.zero, models, root);
        Player.GetComponent<CharStat>().playerChar = true;
        // This runs after Fighter has set its default of 20, so the player ends up with 30.
        Player.GetComponent<CharStat>().maxHP = 30;
        Player.GetComponent<Punching>().playerChar = true;
        Player.GetComponent<GrappleThrow>().buttonThrow = Make("ButtonThrow", root);
        Player.GetComponent<GrappleThrow>().buttonThrow.SetActive(false);
        Player.AddComponent<CharController>();

        Enemy = Fighter("Enemy", 9, 8, new Vector3(0, 0, 5), models, root);
        Enemy.GetComponent<CharStat>().fighterNumber = 1;
        Enemy.GetComponent<CharStat>().takedXP = 10;
        // With the stub's fixed 0.02 s step, speed 2 moves the agent at most 0.04 units a frame,
        // and it stops moving within 1.2 of its destination.
        NavMeshAgent agent = Enemy.AddComponent<NavMeshAgent>();
        agent.speed = 2;
        agent.stoppingDistance = 1.2f;
        ControlAI controlAI = Enemy.AddComponent<ControlAI>();
        controlAI.enemyChar = new[] { Player };
        controlAI.attackMaxCD = 1;

        // BallStartPosition sits exactly where the ball starts, 0.9 in front of the player.
        Make("BallStartPosition", root, new Vector3(0, 0, 0.9f));
        GameObject ball = Make("Ball", root, new Vector3(0, 0, 0.9f));
        // The tag lets GameObject.FindWithTag("Ball") find the ball.
        ball.tag = "Ball";
        ball.layer = 10;
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>().radius = 0.3f;
        ball.AddComponent<BallStat>();
        ball.AddComponent<WeaponStat>().damage = 4;

        // The stub treats colliders as spheres, and this one is a trigger. The ball, radius 0.3,
        // enters it once its centre is within 5.3 of (0, 0, -20); moving along -z from 0.9, that
        // happens at z -14.7. OnTriggerEnter then goes to both objects.
        Collider fall = Make("FallingArea", root, new Vector3(0, 0, -20)).AddComponent<Collider>();
        fall.radius = 5;
        fall.isTrigger = true;
        fall.gameObject.AddComponent<FallingArea>();

        GameObject colors = Make("Colors", root);
        Material[] materials = { new Material { name = "Red" }, new Material { name = "Green" }, new Material { name = "Blue" } };
        ColorChanger colorChanger = colors.AddComponent<ColorChanger>();
        // There are two parts, each a Renderer with a ColorChange. ChangeMaterial(i) sets the
        // Renderer's material to myMaterial[i], so i must be 0, 1 or 2.
        colorChanger.colorChange = new ColorChange[2];
        for (int i = 0; i < colorChanger.colorChange.Length; i++)
        {
            GameObject part = Make("Part" + i, colors);
            part.AddComponent<Renderer>();
            colorChanger.colorChange[i] = part.AddComponent<ColorChange>();
            // Every part gets the same array instance, so both parts index one shared list of
            // three materials.
            colorChanger.colorChange[i].myMaterial = materials;
        }
        return root;
    }

    // Plays frames; each clip's event follows the frame that sets its parameter
    public static void Play(int _frames = 1)
    {
        // The clip events run after the whole frame, so the Update that set a bool has already
        // finished when its event fires.
        for (int i = 0; i < _frames; i++)
        {
            Engine.Frame();
            // The stub's FindObjectsOfType returns only objects in the scene, so fighters that
            // have been deactivated or removed are skipped.
            foreach (CharStat fighter in Object.FindObjectsOfType<CharStat>())
            {
                // A disabled animator plays no clip
                if (fighter.anim.enabled == false)
                {
                    continue;
                }
                // Starts fires on the rise of a bool only. If Punch is on from frame 10 through
                // 14, GiveDamage runs once, after frame 10. If Punch is off at frame 15 and back
                // on at frame 20, it runs again after frame 20.
                if (Starts(fighter.anim, "Punch"))
                {
                    fighter.GetComponent<Punching>().GiveDamage();
                }
                if (Starts(fighter.anim, "Grapple"))
                {
                    fighter.GetComponent<GrappleThrow>().Grappling();
                }
                if (Starts(fighter.anim, "Throw"))
                {
                    fighter.GetComponent<GrappleThrow>().Throw();
                }
                // This check has no Starts edge test, so StopTakeDamageAnim is called after every
                // frame in which TakeDamage is still on.
                if (fighter.anim.GetBool("TakeDamage"))
                {
                    fighter.StopTakeDamageAnim();
                }
            }
        }
    }

    // Sets a field as the inspector does, private [SerializeField] ones too
    public static void Set(object _component, string _field, object _value)
    {
        // GetField returns null for a name it does not find, and the SetValue call then throws a
        // NullReferenceException. A value of the wrong type makes SetValue throw an
        // ArgumentException. Private fields declared in a base class are not found with these
        // flags.
        _component.GetType().GetField(_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(_component, _value);
    }

    /// <summary>
    /// The result is true only on the first call after the bool turns on, because HashSet.Add
    /// returns false for a pair that is already present. A false bool removes the pair so that the
    /// next rise fires again.
    /// </summary>
    static bool Starts(Animator _anim, string _parameter)
    {
        if (_anim.GetBool(_parameter) == false)
        {
            playing.Remove((_anim, _parameter));
            return false;
        }
        return playing.Add((_anim, _parameter));
    }

    /// <summary>
    /// The position is set after SetParent and is in world coordinates, not relative to the parent.
    /// </summary>
    static GameObject Make(string _name, GameObject _parent, Vector3 _position = default)
    {
        GameObject made = new GameObject(_name);
        made.transform.SetParent(_parent.transform);
        made.transform.position = _position;
        return made;
    }

    // Everything a fighter carries on one object; the model comes from ModelChange
    static GameObject Fighter(string _name, int _layer, int _enemyLayer, Vector3 _position, GameObject[] _models, GameObject _root)
    {
        // ThrowPoint and CharUI below are placed in world coordinates through Make. The player's
        // ThrowPoint ends up at (0, 0, 0.8) and the enemy's at (0, 0, 5.8).
        GameObject fighter = Make(_name, _root, _position);
        fighter.layer = _layer;
        CharStat charStat = fighter.AddComponent<CharStat>();
        // These are the defaults for both fighters; Build overrides maxHP for the player
        // afterwards.
        charStat.maxHP = 20;
        charStat.staminaMax = 20;
        charStat.unconsciousMaxCD = 2;
        fighter.AddComponent<Animator>();
        fighter.AddComponent<Rigidbody>();
        fighter.AddComponent<Collider>();
        fighter.AddComponent<PlayerMove>();
        GrappleThrow grappleThrow = fighter.AddComponent<GrappleThrow>();
        grappleThrow.grappleRadius = 0.6f;
        grappleThrow.grappleMask = 10;
        grappleThrow.throwPoint = Make("ThrowPoint", fighter, _position + new Vector3(0, 0, 0.8f)).transform;
        Punching punching = fighter.AddComponent<Punching>();
        punching.damageRadius = 0.5f;
        // This is a bit mask of the other fighter's layer. For the player, 1 << 9 = 512, and
        // OverlapSphere keeps a collider only if mask & (1 << its layer) is nonzero, so only layer
        // 9 objects pass.
        punching.damageMask = 1 << _enemyLayer;
        punching.damageCurrent = 4;
        punching.damageSound = new AudioClip { name = "Hit" };
        // animNumMax is presumably not public, so it is set through reflection as the inspector
        // would set a serialized field.
        Set(punching, "animNumMax", 2);
        fighter.AddComponent<Blocking>();
        fighter.AddComponent<InputDamage>();
        // _prefabModels is set through Set, the same way, with the shared inactive models.
        Set(fighter.AddComponent<ModelChange>(), "_prefabModels", _models);
        GameObject ui = Make("CharUI", fighter, _position);
        CharUI charUI = ui.AddComponent<CharUI>();
        // Both bars sit on the CharUI object; CharUI.UpdateHP fills each one with its value
        // divided by its maximum.
        charUI.staminaBar = ui.AddComponent<Image>();
        charUI.healthBar = ui.AddComponent<Image>();
        return fighter;
    }

    // A blank placeholder model: its children are the bones of the ragdoll
    static GameObject Model(string _name)
    {
        // The model stays inactive and has no parent, so it never enters the scene and its scripts
        // are not woken here.
        GameObject model = new GameObject(_name);
        model.SetActive(false);
        model.AddComponent<RagdollController>().MainMenuChecker = true;
        // Hips and RightHand match the HumanBodyBones names because the stub
        // Animator.GetBoneTransform finds bones by child object name.
        GameObject hips = Make("Hips", model);
        hips.AddComponent<Collider>().radius = 0.3f;
        hips.AddComponent<Rigidbody>();
        GameObject hand = Make("RightHand", model, new Vector3(0, 0, 0.5f));
        hand.AddComponent<Collider>().radius = 0.1f;
        hand.AddComponent<Rigidbody>();
        // Make takes world positions, so the Crutch lands at z 0.5, right on the hand, not 0.5
        // past it.
        Make("Crutch", hand, new Vector3(0, 0, 0.5f)).AddComponent<Crutch>();
        return model;
    }
}
