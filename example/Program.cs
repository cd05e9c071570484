/*
 * Runs one scripted round in the console. It builds and activates the arena, then on each frame
 * presses keys once GameController.startGame is on, plays the frame through Arena.Play, and prints
 * what has changed. Changes are found by comparing the countdown text, the ball's grappler, and
 * each fighter's health, block and knockout flags against the values kept from the frame before.
 * The loop stops when GameMenu shows either panel, or after 5000 frames, which is 100 s at the
 * stub's 0.02 s step. The last line reports the win panel with XP and best time, or else prints
 * "Loss panel".
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Plays one round: presses the player's keys and prints what the player would see, a line an event.
/// </summary>
public static class Program {

    static void Main()
    {
        Arena.Build().SetActive(true);
        GameController game = Object.FindObjectOfType<GameController>();
        BallStat ball = Object.FindObjectOfType<BallStat>();
        CharStat[] fighters = { Arena.Player.GetComponent<CharStat>(), Arena.Enemy.GetComponent<CharStat>() };
        // NaN makes the first comparison record each fighter's health without printing a hit,
        // since the print also requires the stored value not to be NaN.
        float[] health = { float.NaN, float.NaN };
        bool[] knocked = new bool[2], blocking = new bool[2];
        string countdown = "";
        GameObject holder = null;

        // frame caps the run; go counts only the frames in which startGame was on before the frame
        // played.
        for (int frame = 0, go = 0; !GameMenu.Instance.winPanel.activeSelf && !GameMenu.Instance.losePanel.activeSelf && frame < 5000; frame++)
        {
            if (game.startGame)
            {
                // The pre-increment means the first frame with startGame on passes 1 to Keys.
                Keys(++go);
            }
            Arena.Play();

            // A hidden countdown reads as "", so only a change to a new non-empty text is printed,
            // once.
            string text = game.textCountdown.gameObject.activeSelf ? game.textCountdown.text : "";
            if (text != countdown && text != "")
            {
                Say(text);
            }
            countdown = text;
            if (ball.grappler != holder)
            {
                // This branch runs only when the grappler changed, so when grappler is null,
                // holder still names the fighter who had the ball.
                Say(ball.grappler != null ? ball.grappler.name + " grabs the ball" : holder.name + " throws the ball");
                holder = ball.grappler;
            }
            for (int i = 0; i < fighters.Length; i++)
            {
                CharStat fighter = fighters[i];
                string name = fighter.gameObject.name;
                if (fighter.curHP != health[i] && !float.IsNaN(health[i]))
                {
                    Say(name + " is hit: stamina " + fighter.staminaCurrent + "/" + fighter.staminaMax + ", health " + fighter.curHP + "/" + fighter.maxHP);
                    if (fighter.curHP <= 0)
                    {
                        Say(name + " dies");
                    }
                }
                health[i] = fighter.curHP;
                if (fighter.GetComponent<Blocking>().blockCheck != blocking[i])
                {
                    blocking[i] = !blocking[i];
                    Say(name + (blocking[i] ? " blocks" : " lowers the block"));
                }
                if (fighter.uncondCheck != knocked[i])
                {
                    knocked[i] = fighter.uncondCheck;
                    Say(name + (knocked[i] ? " is knocked out" : " comes round"));
                }
            }
        }
        // The stub's PlayerPrefs.GetFloat returns 0 for a key that was never set, so a best time
        // that was never saved prints as 0.
        Say(GameMenu.Instance.winPanel.activeSelf ? "Win panel: XP " + Object.FindObjectOfType<CharPanel>().textXP.text + ", best time " + PlayerPrefs.GetFloat("BestTime") + " s" : "Loss panel");
    }

    // The player's keys, by frames since "Go!"
    static void Keys(int _go)
    {
        // Keys runs before Arena.Play, so each press is taken up by that frame's NextFrame and
        // reads true during that frame's Update. From frame 150, Fire1 goes down on multiples of
        // 20 (160, 180, and so on) and up 5 frames later (165, 185, and so on).
        if (_go == 1)
        {
            CrossPlatformInputManager.SetButtonDown("Fire2");
        }
        else if (_go == 2)
        {
            CrossPlatformInputManager.SetButtonDown("Fire3");
        }
        else if (_go == 150)
        {
            CrossPlatformInputManager.SetButtonUp("Fire3");
            CrossPlatformInputManager.SetButtonDown("Fire2");
        }
        else if (_go > 150 && _go % 20 == 0)
        {
            CrossPlatformInputManager.SetButtonDown("Fire1");
        }
        else if (_go > 150 && _go % 20 == 5)
        {
            CrossPlatformInputManager.SetButtonUp("Fire1");
        }
    }

    static void Say(string _line)
    {
        System.Console.WriteLine(_line);
    }
}
