using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs the round countdown, starts and stops all fighters, and handles win or loss.
/// </summary>
public class GameController : MonoBehaviour
{

    [SerializeField]
    QuestController qController;

    // Колличество убитых и колличество требуемых убитых игроков 
    public int fragCounter;
    public int fragToWin;

    // Можно ли играть
    public bool startGame;

    public AudioClip startGameSound;

    public Text textCountdown;
    public Text textCurrentRound;

    // Таймер ,который стартует обратный отсчет 3,2,1\а для появления игрока
    public float countdown;
    public float countdownMax;

    // Ссылки на компоненты участников
    CharController linkCharControl;
    /// <summary>
    /// Fighters are found once in Awake, so fighters added later are not controlled.
    /// </summary>
    ControlAI[] linkControlAI;
    CharStat[] linkCharStat;

    float miniTimer;

    void Awake()
    {
        // Записать ссылку с контроллером игрока
        linkCharControl = FindObjectOfType<CharController>();

        // Записать ссылки с контроллерами AI
        linkControlAI = FindObjectsOfType<ControlAI>();

        // Записать ссылки с параметрами обеих сторон
        linkCharStat = FindObjectsOfType<CharStat>();
    }

    void Start()
    {
        GameMenu.Instance.OnReplaySuccess += RestoreGame;
        NewRound();
    }

    // Update is called once per frame
    void Update()
    {
        // Once the countdown ends, GoGame runs every frame until the text hides about 1.5 seconds
        // later; the start sound plays on the first of those frames.
        if (countdown > 0)
        {
            GameStarter();
        }
        else if (textCountdown.gameObject.activeSelf == true)
        {
            GoGame();
        }
    }

    // Начало нового раунда
    void NewRound()
    {
        foreach (CharStat charS in linkCharStat)
        {
            charS.GetComponent<GrappleThrow>().StartReset();
        }

        // Начало отсчета
        countdown = countdownMax;

        // Присвоить мини таймеру 0 ,вторая половина в методе GoGame()
        miniTimer = 0;
    }

    /// <summary>
    /// _player true means the player's fighter died and the round is lost; otherwise the kill
    /// target was reached and win progress is recorded.
    /// </summary>
    public void EndRound(bool _player)
    {
        foreach (ControlAI AIStart in linkControlAI)
        {
            AIStart.startGame = false;
            AIStart.navAgent.Stop();
        }
        
        if(_player == true)
        {
            GameMenu.Instance.OnEnd(false, 0, 0, -1);
        }
        else
        {
            GameMenu.Instance.OnEnd(true, 0, 0, -1);
            GetComponent<BestTimeCounter>().EndGame();
            Debug.Log("You win!");

            AchievementsManager.AddProgress("Junior", 1);
            AchievementsManager.AddProgress("Professional", 1);
            AchievementsManager.AddProgress("Star", 1);
            AchievementsManager.AddProgress("Champion", 1);
        }
    }


    void GoGame()
    {
        // Как только таймер на нужном расстоянии ,можно поиграть
        linkCharControl.startGame = true;
        startGame = true;

        if (startGameSound != null && miniTimer == 0)
        {
            SoundPlayer.Instance.Play(startGameSound);
        }

        // Запуск всего AI
        foreach (ControlAI AIStart in linkControlAI)
        {
            AIStart.startGame = true;
        }

        textCountdown.text = XLocalization.Get("Go") + "!";
        if (miniTimer < 1.5f)
        {
            miniTimer += Time.deltaTime;
        }
        else
        {
            textCountdown.gameObject.SetActive(false);
        }

    }

    // Обратный отсчёт перед стартом
    void GameStarter()
    {
        textCountdown.gameObject.SetActive(true);
        if (countdown > 0)
        {
            countdown -= Time.deltaTime;
            // Casting truncates, so 2.7 shows "2" and the last part of the second shows "0".
            textCountdown.text = "" + ((int)countdown);
        }
    }

    public void RestoreGame()
    {
        GameObject temp = GameObject.Find("Player");
        // Only health is restored; stamina and the dead flag are left as they are.
        temp.GetComponent<CharStat>().curHP = temp.GetComponent<CharStat>().maxHP;
    }


    private void OnDestroy()
    {
        // Unsubscribes so the GameMenu event does not call into a destroyed controller.
        GameMenu.Instance.OnReplaySuccess -= RestoreGame;
    }

}
