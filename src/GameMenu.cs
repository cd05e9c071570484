using System;
using UnityEngine;

/// <summary>
/// The round's end menu: the win panel, or the loss panel with its continue button.
/// </summary>
public class GameMenu : MonoBehaviour {

    public static GameMenu Instance;

    // Continue after a loss; GameController restores the player
    public event Action OnReplaySuccess;

    public GameObject winPanel;
    public GameObject losePanel;

    void Awake()
    {
        Instance = this;
    }

    public void OnEnd(bool _win, int _first, int _second, int _third)
    {
        if (_win == true)
        {
            winPanel.SetActive(true);
        }
        else
        {
            losePanel.SetActive(true);
        }
    }

    // Кнопка "Продолжить" на панели поражения
    public void Replay()
    {
        losePanel.SetActive(false);
        if (OnReplaySuccess != null)
        {
            OnReplaySuccess();
        }
    }
}
