using UnityEngine;

/// <summary>
/// Damage done by the ball while it is flagged as held.
/// </summary>
public class WeaponStat : MonoBehaviour {

    // Ссылки на основные компоненты
    BallStat linkBallStat;

    // Сила мяча
    public float damage;
    
    // Квестовый противник получит урон с другим скриптом
    public bool questWeapon;

    // нужно ли наносить урон в колизию ,нужно при взятии мяча в руки
    public bool damageTrue;
    public int grapplerMask;

    void Awake()
    {
        linkBallStat = GetComponent<BallStat>();
    }

    /// <summary>
    /// Mirrors the BallStat state each physics step; damage is only given while held, with a
    /// one-step lag.
    /// </summary>
    void FixedUpdate()
    {
        // Если мяч имеет другой слой ,то записать их как одна шобла
        if (grapplerMask != linkBallStat.grapplerMask)
        {
            grapplerMask = linkBallStat.grapplerMask;
        }        

        // Обновление для колидера , теперь будет убивать соперников ,наносить урон
        damageTrue = linkBallStat.grappled;
    }

    void OnTriggerEnter(Collider collider)
    {
        // Если соперник имеет другой слой ,то наносить урон только не грэббелу
        if (damageTrue == true && collider.gameObject.layer != grapplerMask)
        {
            // Если наносить урон квестовому противнику ,то получить другой скрипт
            if (questWeapon == true)
            {
                if (collider.GetComponent<QuestInputDamage>() != null)
                    collider.GetComponent<QuestInputDamage>().DamageTranslate(damage);
            }
            // Если обычный противник
            else if (collider.GetComponent<InputDamage>() != null)
            {
                collider.GetComponent<InputDamage>().DamageTranslate(damage);
            }
        }
    }

}
