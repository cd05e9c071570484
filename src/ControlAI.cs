using UnityEngine;

/// <summary>
/// Drives a computer fighter: walks its NavMeshAgent toward enemyChar[curEnemy], faces that enemy,
/// and punches on a random cooldown once within stopping distance.
/// </summary>
public class ControlAI : MonoBehaviour {

    // Включить/Выключить поведенческий алгоритм
    public bool startGame;

    // Текущий враг, к которому будет устремляться AI
    public int curEnemy;

    // Массив врагов
    public GameObject[] enemyChar;

    // Компонент NavMeshAgent
    public NavMeshAgent navAgent;

    // ссылка на текущий мяч , к которому устремляемся
    public GameObject targetBall;
    public Transform targetGrappler;

    // Схватил ли в руку хоть один персонаж мяч
    public bool iGrappler;
    
    // Ссылка на компонент BallStat где хранятся основные характеристики мяча и схемы
    BallStat ballStat;

    // Перезарядка удара и длительность таймера
    public float curAttackCD;
    /// <summary>
    /// Randomised to an integer from 2 to 4 after each punch, because the int overload of
    /// Random.Range excludes its upper bound.
    /// </summary>
    public float attackMaxCD;
    public float timerCur;
    public float timerMax;
    
    // Ссылки на основные компоненты для ведения AI
    GrappleThrow linkGrappleThrow;
    CharStat linkCharStat;
    Punching linkPunching;
    [HideInInspector]
    public PlayerMove linkPlayerMove;

    /// <summary>
    /// The agent only positions the body; ControlAI turns it with LookAt and PlayerMove feeds the
    /// animator, so agent rotation is switched off here.
    /// </summary>
    void Awake()
    {
        // Получить компоненты персонажа

        linkGrappleThrow = GetComponent<GrappleThrow>();
        linkCharStat = GetComponent<CharStat>();
        linkPunching = GetComponent<Punching>();
        linkPlayerMove = GetComponent<PlayerMove>();

        // Компонент NavMeshAgent
        navAgent = GetComponent<NavMeshAgent>();

        // Запретить вращать navAgent ,вместо этого вертеться будет ControlAI
        navAgent.updateRotation = false;
        navAgent.updatePosition = true;
    }

	// Использование
	void Start ()
    {
        // Стартовые параметры
        curEnemy = 0;

        // Поиск мяча
        targetBall = GameObject.FindWithTag("Ball");

        // Двигаться к первому в списке врагу
        navAgent.SetDestination(enemyChar[curEnemy].transform.position);

        // Перезарядка удара готова
        curAttackCD = attackMaxCD;
    }

	/// <summary>
	/// The enemy is looked up by index every frame, so enemyChar must hold at least curEnemy + 1
	/// entries or the LookAt call throws before the null check further down.
	/// </summary>
	void Update ()
    {
        // Если старт игры разрешен
        if(startGame == true)
        {
            // Если персонаж жив
            if (GetComponent<CharStat>().deadCheck == false)
            {
                // Запустить компонент навигации
                navAgent.Resume();

                // Если персонаж не без сознания
                if(linkCharStat.uncondCheck == false)
                {
                    // Смотреть на текущего врага
                    transform.LookAt(enemyChar[curEnemy].transform);
                }
            }
            else
            {
                // Отключить компонент навигации
                navAgent.Stop();

                // Пустое значение, что бы персонаж не смотрел на текущего
                transform.LookAt(null);
            }

            // Изменять направление тольео тогда, когда точка назначения есть
            if (enemyChar[curEnemy] != null)
            {
                // The destination is refreshed every frame so the agent keeps chasing a moving
                // target.
                navAgent.SetDestination(enemyChar[curEnemy].transform.position);
            }
            
            // Если остаток Remaining шагов больше минимального навигации то идти дальше
            if (navAgent.remainingDistance > navAgent.stoppingDistance)
            {
                // While the knockout timer is running the fighter must not walk, even though the
                // target is still out of reach.
                if(linkCharStat.unconsciousCurCD > 0)
                {
                    linkPlayerMove.Move(Vector3.zero, false);
                    navAgent.Stop();
                }
                else
                {
                    // Компонент ход персонажа плавного 
                    linkPlayerMove.Move(navAgent.desiredVelocity, false);
                    // Прекратить бить
                    linkPunching.AnimPunching(false);
                }
                
            }
            // Если остаток Remaining необходимых шагов достигнут
            else
            {
                // Остановить ход
                linkPlayerMove.Move(Vector3.zero, false);
                // Within stopping distance the fighter stands still and alternates between waiting
                // out the cooldown and one punch press.
                navAgent.Stop();

                // Если все необходимые шаги сделаны достигнуты то применить пинок
                if (navAgent.remainingDistance <= navAgent.stoppingDistance)
                {
                    // Бить
                    if (curAttackCD < attackMaxCD)
                    {
                        linkPunching.AnimPunching(false);
                        // Example: with attackMaxCD at 3 the punch fires about 3 seconds after the
                        // previous one; the press is released on the frames that follow.
                        curAttackCD += Time.deltaTime;
                    }
                    else
                    {
                        linkPunching.AnimPunching(true);
                        attackMaxCD = Random.Range(2, 5);
                        // Resetting to 0 holds the punch for only one frame; every later frame of
                        // the cooldown sends a release, and each release advances Punching to its
                        // next animation.
                        curAttackCD = 0;
                    }

                }

            }
            
        }
        // Если старт игры не разрешен
        else
        {
            // Остановить всевозможное движение
            navAgent.Stop();

            // Остановить компонент движения
            linkPlayerMove.Move(Vector3.zero, false);
        }
    }
}
