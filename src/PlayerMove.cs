using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Turns a move vector into animator Forward and Turn values; root motion or the animator does the
/// actual moving.
/// </summary>
public class PlayerMove : MonoBehaviour
{
    Animator anim;
    float turnAmount;
    float forwardAmount;

    [SerializeField]
    float gravity = -9.8f;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Передвижение персонажа
    public void Move(Vector3 move, bool jump)
    {

        // Ограничить длину вектора движения
        if (move.magnitude > 1f)
        {
            move.Normalize();
        }

        // Example: a world move straight ahead of a character facing sideways becomes pure x, so
        // Turn is about ±π/2 and Forward 0.
        move = transform.InverseTransformDirection(move);


        // в итоге количество поворотов верчение по npc,к примеру AI
        turnAmount = Mathf.Atan2(move.x, move.z);
        forwardAmount = move.z;

        // Компонент анимации
        AnimatorUpdate(move, jump);
    }

    void AnimatorUpdate(Vector3 move, bool jumping)
    {
        // The 0.1 damping smooths the values over frames.
        anim.SetFloat("Forward", forwardAmount, 0.1f, Time.deltaTime);
        anim.SetFloat("Turn", turnAmount, 0.1f, Time.deltaTime);
        anim.SetBool("Jump", jumping);
    }
}
