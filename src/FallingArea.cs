/*
 * Kills any character that enters this trigger by calling Dead on the CharStat of colliders on
 * layers 8, 9, 11 or 12, whatever their health.
 */
using UnityEngine;

public class FallingArea : MonoBehaviour
{
    GameController linkGameController;
    public LayerMask charMask;

    void Awake()
    {
        linkGameController = FindObjectOfType<GameController>();
    }

    void OnTriggerEnter(Collider collider)
    {
        // The CharStat must be on the entering collider's own object, not on a parent.
        if(collider.gameObject.layer == 8 )
        {
            collider.GetComponent<CharStat>().Dead();
        }
        if (collider.gameObject.layer == 9)
        {
            collider.GetComponent<CharStat>().Dead();
        }
        if (collider.gameObject.layer == 11)
        {
            collider.GetComponent<CharStat>().Dead();
        }
        if (collider.gameObject.layer == 12)
        {
            collider.GetComponent<CharStat>().Dead();
        }
    }
}
