using UnityEngine;

/// <summary>
/// Punch animation cycling and the overlap hit test called from the animation.
/// </summary>
public class Punching : MonoBehaviour {

    public GameObject prefDamageEffect;

    public bool playerChar;
    public AudioClip damageSound;

    public Transform damagePoint;
    public float damageRadius;
    public LayerMask damageMask;

    public float damageCurrent;

    Animator anim;

    int animNum;
    [SerializeField]
    int animNumMax;

    void Start()
    {
        anim = GetComponent<Animator>();
        animNum = 0;

        // Если это игрок
        if(playerChar == true)
        {
            // Начальный урон игрока
            PowerUp(1);
        }
        
    }

    // Улучшение сил для переменной существующего урона
    public void PowerUp(float _powerUp)
    {
        if(_powerUp > 0)
        {
            // Требуется настройка
            damageCurrent = 4 + (_powerUp * 2);
        }
        else
        {
            // По умолчанию
            damageCurrent = 4;
        }
    }

    // Нажатие кнопки "Атака" ,через виртуальную кнопку EventTrigger
    public void AnimPunching(bool _press)
    {
        anim.SetBool("Punch", _press);
        anim.SetInteger("PunchNum", animNum);

        if (_press == false)
        {
            // The next punch animation is chosen on release, cycling from 0 to animNumMax
            // inclusive.
            animNum++;
            
            if(animNum > animNumMax)
            {
                animNum = 0;
            }
        }
    }

    // Нанесение урона
    public void GiveDamage()
    {
        // Записать массив в радиусе атаки где есть носители промежуточного слоя
        Collider[] collDamageArr = Physics.OverlapSphere(damagePoint.position, damageRadius, damageMask.value);

        // Если в массиве что-то есть
        if (collDamageArr.Length > 0)
        {
            try
            {
                // Для каждого противника взятого из массива ...
                foreach (Collider collDamageObj in collDamageArr)
                {
                    // Если ударяют в того, кого можно ударить ,то дать урон
                    InputDamage inputDamageLink = collDamageObj.GetComponent<InputDamage>();

                    // если линк существует ,то вызвать метод дать урон
                    if (inputDamageLink != null)
                    {
                        inputDamageLink.DamageTranslate(damageCurrent);
                    }
                }

                if (damageSound != null)
                {
                    SoundPlayer.Instance.PlayAtPoint(damageSound, 1f, transform.position);
                }

                // Если везде урон нанесен ,то создать эффект
                if (prefDamageEffect != null)
                {
                    GameObject temp = Instantiate(prefDamageEffect, damagePoint.position, damagePoint.rotation) as GameObject;
                    // The effect object is removed after one second.
                    Destroy(temp, 1);
                }
            }
            catch
            {
                // ошибка
            }
        }

    }

    // Отрисовка радиуса удара
    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;

        // Если точка удара задана
        if (damagePoint != null)
        {
            Gizmos.DrawWireSphere(damagePoint.position, damageRadius);
        }
    }

}
