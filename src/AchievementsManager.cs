using UnityEngine;

/// <summary>
/// Achievement progress, kept in PlayerPrefs under each achievement's id.
/// </summary>
public static class AchievementsManager {

    public static void AddProgress(string _id, int _amount)
    {
        PlayerPrefs.SetInt(_id, PlayerPrefs.GetInt(_id) + _amount);
    }
}
