using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fighter's two bars. While it is knocked out CharStat sends the knockout timer in the stamina
/// places, so the stamina bar shows the recovery.
/// </summary>
public class CharUI : MonoBehaviour {

    public Image staminaBar;
    public Image healthBar;

    // Заполнить полосы пропорционально
    public void UpdateHP(float _stamina, float _staminaMax, float _hp, float _hpMax)
    {
        staminaBar.fillAmount = _stamina / _staminaMax;
        healthBar.fillAmount = _hp / _hpMax;
    }
}
