using UnityEngine;

/// <summary>
/// Marks a quest enemy; CharStat.Dead calls QDead when it dies.
/// </summary>
public class QuestEnemyStat : MonoBehaviour {

    // Убрать квестового врага с арены
    public void QDead()
    {
        gameObject.SetActive(false);
    }
}
