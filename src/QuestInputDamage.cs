using UnityEngine;

/// <summary>
/// Takes a quest weapon's hit. A quest enemy can't block, so the hit always lands as an unblocked
/// one, like InputDamage's.
/// </summary>
public class QuestInputDamage : MonoBehaviour {

    private CharStat charStatLink;

    void Awake()
    {
        charStatLink = GetComponentInParent<CharStat>();
    }

    public void DamageTranslate(float _damage)
    {
        charStatLink.TakeDamage(_damage, _damage / 2);
    }
}
