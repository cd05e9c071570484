/*
 * Tracks a fighter's health, stamina and knockout state and switches the body between animation
 * and ragdoll physics. Damage lowers stamina and HP. Empty stamina ragdolls the character, drops
 * the ball and runs a knockout timer from Update; when the timer fills, stamina refills and
 * animation returns. HP at zero calls Dead, which reports to GameController: fighter 0 dying ends
 * the round as a loss, other deaths count frags toward fragToWin.
 */
using UnityEngine;

public class CharStat : MonoBehaviour {

    public bool playerChar;
    /// <summary>
    /// XP handed to CharPanel when this character dies and is not the player.
    /// </summary>
    public float takedXP;

    /// <summary>
    /// 0 marks the fighter whose death ends the round as a loss; any other value needs a ControlAI
    /// component and counts as a frag.
    /// </summary>
    public int fighterNumber;

    public Transform startPosition;

    public Animator anim;

    public Collider mainCollider;
    /// <summary>
    /// Filled by SetNewModel, including inactive children. The object's own collider is also in
    /// this array, so loops skip it by reference.
    /// </summary>
    public Collider[] ragdollColliders;

    public Rigidbody mainRB;
    public Rigidbody[] ragdollRB;

    public float staminaCurrent;
    public float staminaMax;

    public float curHP;
    public float maxHP;

    public float speed;

    public Transform bodyPart;

    /// <summary>
    /// Knockout timer in seconds. It counts up from 0 while stamina is empty and resets to 0 when
    /// it reaches unconsciousMaxCD.
    /// </summary>
    public float unconsciousCurCD;
    public float unconsciousMaxCD;

    /// <summary>
    /// True while the knockout timer runs; ControlAI stops turning toward its enemy while it is
    /// set.
    /// </summary>
    public bool uncondCheck;
    public bool deadCheck;

    private GameController linkGameController;
    private CharUI linkCharUI;
    private GrappleThrow linkGrappleThrow;
    private CharPanel charPanel;

    void Awake()
    {
        // Runs first so the ragdoll arrays exist before Start calls StaminaFull. ModelChange calls
        // it again after swapping the body.
        SetNewModel();

        anim = GetComponent<Animator>();
        linkCharUI = GetComponentInChildren<CharUI>();
        linkGrappleThrow = GetComponent<GrappleThrow>();
        linkGameController = FindObjectOfType<GameController>();
        charPanel = FindObjectOfType<CharPanel>();

    }

    void Start()
    {
        curHP = maxHP;

        // For the player, stamina capacity equals max HP. Other characters keep the staminaMax set
        // in the Inspector.
        if (playerChar == true)
        {
            staminaMax = maxHP;
        }
        
        staminaCurrent = staminaMax;


        // Puts the body into animated, non-ragdoll physics whatever state the prefab's components
        // start in.
        StaminaFull();
    }

    // Update is called once per frame
    void Update()
    {
        // While stamina stays empty, StaminaNull runs every frame to advance the knockout timer.
        // Once it refills stamina, the next frame matches staminaMax and StaminaFull restores
        // animation. Between these states neither runs.
        if (staminaCurrent <= 0 && deadCheck == false)
        {
            StaminaNull();
        }
        else if (staminaCurrent == staminaMax)
        {
            StaminaFull();
        }
    }
    
    public void SetNewModel()
    {
        mainCollider = GetComponent<Collider>();
        ragdollColliders = GetComponentsInChildren<Collider>(true);


        mainRB = GetComponent<Rigidbody>();
        ragdollRB = GetComponentsInChildren<Rigidbody>(true);


    }



    public void HealthUp(float newMaxHP)
    {
        // Example: newMaxHP 3 gives maxHP 40, and stamina and HP are both refilled to 40.
        maxHP = 10 * newMaxHP + 10;
        staminaMax = maxHP;
        curHP = maxHP;
        staminaCurrent = staminaMax;
        linkCharUI.UpdateHP(staminaCurrent, staminaMax, curHP, maxHP);
    }

    /// <summary>
    /// Values above 1 add half their amount, so speed 5 with 4 becomes 7. Values of 1 or less
    /// replace speed outright.
    /// </summary>
    public void SpeedUp(float _speedUp)
    {
        // Не обожествлять скорость капец резко
        if(_speedUp > 1)
        {
            speed += _speedUp / 2;
        }
        else
        {
            speed = _speedUp;
        }
        
    }

    public void TakeDamage(float damageStamina, float damageHP)
    {

        // Neither value is clamped, so both can go negative, and the UI gets the raw numbers.
        staminaCurrent = staminaCurrent - damageStamina;
        curHP = curHP - damageHP;
        linkCharUI.UpdateHP(staminaCurrent, staminaMax, curHP, maxHP);

        if (staminaCurrent <= 0)
        {
            // A hit that empties stamina ragdolls the character in the same frame instead of
            // playing the hurt animation.
            StaminaNull();
        }
        else
        {
            // Stays set until StopTakeDamageAnim or StaminaNull clears it.
            anim.SetBool("TakeDamage", true);
        }
         

        // deadCheck stops a second death only for fighters whose Dead sets it.
        if (curHP <= 0 && deadCheck == false)
        {
            Dead();
        }

    }

    // Смерть персонажа
    public void Dead()
    {
        // The agent is stopped and a zero move is sent so the body stops. Reaching fragToWin calls
        // EndRound(false), which GameController reports as a win.
        if(fighterNumber != 0)    
        {
            GetComponent<ControlAI>().navAgent.Stop();
            GetComponent<ControlAI>().linkPlayerMove.Move(Vector3.zero, false);

            linkGameController.fragCounter++;
            if (linkGameController.fragCounter >= linkGameController.fragToWin)
                linkGameController.EndRound(false);

            deadCheck = true;
        }

        // EndRound(true) is the player-lost outcome in GameController.
        if (fighterNumber == 0 && deadCheck == false)
        {
            linkGameController.EndRound(true);
        }
                

        // Only non-player deaths pay out takedXP. A QuestEnemyStat on the same object is also told
        // of the death.
        if(playerChar == false)
        {
            charPanel.TakeXP(takedXP);
            if(GetComponent<QuestEnemyStat>() != null)   // Если имеется Компонент Квестового врага , то убить его
            {
                GetComponent<QuestEnemyStat>().QDead();
            }
        }
    }

    // Установить этого персонажа на определённую позицию
    public void StartPosition()
    {

        // Перемещение персонажа на точку старта
        if (startPosition != null)
        {
            // Only the transform is reset; health, stamina and physics state are left as they are.
            gameObject.transform.position = startPosition.position;
            gameObject.transform.rotation = startPosition.rotation;
        }
        else
            Debug.Log("Start position for " + gameObject.name + "not found!");
    }

    // Стоп анимация урона ,для метода InputDamage
    public void StopTakeDamageAnim()
    {
        anim.SetBool("TakeDamage", false);
    }

    // Полная выносливость
    void StaminaFull()
    {
        // Reverses StaminaNull: animator on, child colliders off and child bodies kinematic, with
        // the main collider on and the main body simulated. Each change is guarded, so calling
        // this every frame at full stamina changes nothing once the state is reached.
        if(anim.enabled == false)
        {
            // Включить анимации
            anim.enabled = true;
        }

        // Отключить всех ragdolls
        foreach (Collider ragdollCollider in ragdollColliders)
        {
            if(ragdollCollider.enabled == true && ragdollCollider != mainCollider)
            {
                ragdollCollider.enabled = false;
            }            
        }

        if(mainCollider.enabled == false)
        {
            mainCollider.enabled = true;
        }
        

        foreach (Rigidbody ragdollRigidbody in ragdollRB)
        {
            if(ragdollRigidbody.isKinematic == false && ragdollRigidbody != mainRB)
            {
                ragdollRigidbody.isKinematic = true;
            }   
        }

        // Включить физику основного Rigidbody
        if (mainRB.isKinematic == true)
        {
            mainRB.isKinematic = false;
        }

    }

    // Нерабочая выносливость . К примеру у персонажа кончилась выносливость и он должен отдохнуть
    void StaminaNull()
    {
        // Персонаж больше не в состоянии отражать ,на драку. Убрать анимацию
        anim.SetBool("TakeDamage", false);

        // Включить всех ragdolls
        foreach (Collider ragdollCollider in ragdollColliders)
        {
            // Hands the body to the ragdoll: child colliders and bodies become active. The main
            // collider is disabled and the main body is frozen so they don't fight the limbs.
            if (ragdollCollider.enabled == false && ragdollCollider != mainCollider)
            {
                ragdollCollider.enabled = true;
            }
        }

        if (mainCollider.enabled == true)
        {
            mainCollider.enabled = false;
        }
        

        foreach (Rigidbody ragdollRigidbody in ragdollRB)
        {
            if (ragdollRigidbody.isKinematic == true && ragdollRigidbody != mainRB)
            {
                ragdollRigidbody.isKinematic = false;
            }
        }

        if (mainRB.isKinematic == false)
        {
            mainRB.isKinematic = true;
        }

        // Отключить аниматор персонажа
        if (anim.enabled == true)
        {
            // Отключить анимации
            anim.enabled = false;
        }
        

        // Выпустить мяч из рук
        linkGrappleThrow.Drop();

        // While the timer is below its maximum the character counts as unconscious, and the timer
        // is shown in the UI in place of stamina. A dead character never advances it.
        if(unconsciousCurCD < unconsciousMaxCD)
        {
            if (deadCheck == false)
            {
                // Скорость восстановления в зависимости от скорости игрока
                if (playerChar == true)
                {
                    // Speed 5 makes the timer run 1.5 times as fast.
                    unconsciousCurCD += Time.deltaTime + speed * 0.1f * Time.deltaTime;
                }
                else
                {
                    // Other characters recover in real time; unconsciousMaxCD 3 means about 3
                    // seconds.
                    unconsciousCurCD += Time.deltaTime;
                }
                // Вывести своё состояние
                linkCharUI.UpdateHP(unconsciousCurCD, unconsciousMaxCD, curHP, maxHP);
            }
            uncondCheck = true;
            
        }
        else
        {
            // Refilling stamina here is what lets Update call StaminaFull on the next frame.
            uncondCheck = false;
            staminaCurrent = staminaMax;
            unconsciousCurCD = 0;
        }
         
    }
}
