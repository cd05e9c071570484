using UnityEngine;

public class InputDamage : MonoBehaviour {

    private CharStat charStatLink;
    private Blocking blockingLink;

    void Awake()
    {
        // Получить ссылку на основной компонент в Hierarchy
        charStatLink = GetComponentInParent<CharStat>();
        // Получить ссылку на компонент блока
        blockingLink = GetComponent<Blocking>();

    }

    /// <summary>
    /// Blocking moves the hit to health: a blocked hit of 8 costs 4 stamina and 8 health, an
    /// unblocked one 8 stamina and 4 health.
    /// </summary>
    public void DamageTranslate(float damage)
    {
        // Защищается ли в данный момент персонаж.Отнимать бонус у персонажа за защиту
        if (blockingLink.blockCheck == true)
        {
            charStatLink.TakeDamage(damage / 2, damage);
        }
        else
        {
            charStatLink.TakeDamage(damage, damage / 2);
        } 
    }
}
