/*
 * Turns cross-platform input into calls on the movement, grab/throw, punch and block components on
 * the same object, once per frame. Input is ignored until startGame is true, which GameController
 * sets when the round countdown ends. Until then the character is sent a zero move every frame.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class CharController : MonoBehaviour
{
    // Включить ли контроллер управления
    public bool startGame;

    private Vector3 m_Move;
    private bool jumpCheck;

    // Ссылки на скрипты которые находятся в компонентах
    GrappleThrow grappleThrowLink;
    PlayerMove playerMoveLink;
    Punching punchingLink;
    Blocking blockingLink;

    void Awake()
    {
        grappleThrowLink = GetComponent<GrappleThrow>();
        playerMoveLink = GetComponent<PlayerMove>();
        punchingLink = GetComponent<Punching>();
        blockingLink = GetComponent<Blocking>();
    }

    void Start()
    {
        // Cleared in Start so the player stays still through the countdown, even if the field was
        // ticked in the Inspector.
        startGame = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Если старт игры активен
        if (startGame == true)
        {
            // Получить оси клавиатуры
            float h = CrossPlatformInputManager.GetAxis("Horizontal");
            float v = CrossPlatformInputManager.GetAxis("Vertical");


            // Двигаться
            m_Move = v * Vector3.forward + h * Vector3.right;
            jumpCheck = CrossPlatformInputManager.GetButtonDown("Jump");
            // Vertical maps to world forward and horizontal to world right, so a diagonal press
            // gives a vector of length about 1.41. PlayerMove normalises it and converts it to
            // local space.
            playerMoveLink.Move(m_Move, jumpCheck);

            // Вызвать грэб
            grappleThrowLink.PressButton(CrossPlatformInputManager.GetButtonDown("Fire2"));

            // Бить
            if (CrossPlatformInputManager.GetButtonDown("Fire1"))
            {
                // Punch stays true while Fire1 is held. The release sends false, which also moves
                // Punching on to its next punch animation.
                punchingLink.AnimPunching(true);
            }
            if(CrossPlatformInputManager.GetButtonUp("Fire1"))
            {
                punchingLink.AnimPunching(false);
            }

            // Нажатие открыть/закрыть блок
            if(CrossPlatformInputManager.GetButtonDown("Fire3"))
            {
                // Block is held only while Fire3 is down, so blockCheck in Blocking follows the
                // button exactly.
                blockingLink.BlockingAnim(true);
                
            }
            if(CrossPlatformInputManager.GetButtonUp("Fire3"))
            {
                blockingLink.BlockingAnim(false);
            }
        }

        // Если старт игры не активен
        else
        {
            // Остановить компонент движения
            playerMoveLink.Move(Vector3.zero, jumpCheck);
        }
    }

}
