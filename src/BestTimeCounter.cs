using UnityEngine;

/// <summary>
/// Counts the round's time while the GameController's startGame is on; a win keeps it as the best
/// time in PlayerPrefs when it beats the one kept.
/// </summary>
public class BestTimeCounter : MonoBehaviour {

    public float roundTime;

    private GameController linkGameController;

    void Awake()
    {
        linkGameController = GetComponent<GameController>();
    }

    void Update()
    {
        if (linkGameController.startGame == true)
        {
            roundTime += Time.deltaTime;
        }
    }

    public void EndGame()
    {
        // Остановить счёт
        enabled = false;
        if (PlayerPrefs.HasKey("BestTime") == false || roundTime < PlayerPrefs.GetFloat("BestTime"))
        {
            PlayerPrefs.SetFloat("BestTime", roundTime);
        }
    }
}
