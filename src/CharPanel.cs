using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's panel: experience from defeated fighters, kept in PlayerPrefs under "XP".
/// </summary>
public class CharPanel : MonoBehaviour {

    public Text textXP;

    public void TakeXP(float _xp)
    {
        float total = PlayerPrefs.GetFloat("XP") + _xp;
        PlayerPrefs.SetFloat("XP", total);
        textXP.text = "" + total;
    }
}
