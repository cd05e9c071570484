using UnityEngine;

/// <summary>
/// Picks up, holds, throws and drops the ball, shared with other fighters through BallStat.
/// </summary>
public class GrappleThrow : MonoBehaviour {

    Animator anim;

    public GameObject buttonThrow;

    public Transform grappleArmPoint;
    public Transform throwPoint;

    public float grappleRadius;

    public int grappleMask;

    public bool ballInArm;

    GameObject tformBall;

	// Use this for initialization
	void Start ()
    {
        anim = GetComponent<Animator>();
	}

    /// <summary>
    /// Another fighter taking or dropping the ball clears this fighter's held flag.
    /// </summary>
    void Update()
    {
        // Если в руке мяч не я захватил то отключить эффект захвата 
        if(tformBall != null && tformBall.GetComponent<BallStat>().grappler != gameObject)
        {
            ballInArm = false;
        }
    }

    public void StartReset()
    {
        ballInArm = false;
    }

    // Метод для нажатия кнопки
    public void PressButton(bool _press)
    {
        // The same button throws when holding the ball and grabs otherwise.
        if (ballInArm == true)
        {
            anim.SetBool("Throw", _press);
        }
        else
        {
            GrapAnim(_press);
        }
    }

    // Анимация захвата
    public void GrapAnim(bool press)
    {
        anim.SetBool("Grapple", press);
    }

    // Метод захвата мяча
    public void Grappling()
    {
        // Создать радиус в котором будет видеть .Скопировать нужные слои в массив
        Collider[] collBallArr = Physics.OverlapSphere(grappleArmPoint.position, grappleRadius, 1 << grappleMask);

        // Если массив не нулевой
        if (collBallArr.Length > 0 && collBallArr != null)
        {
            // Для каждого объекта ...
            foreach (Collider collBall in collBallArr)
            {

                // Если это мяч и его ещё никто не захватил
                if (collBall.GetComponent<BallStat>() != null && collBall.GetComponent<BallStat>().grappled == false)
                {
                    // Every free ball in range is grabbed in turn, so with several the last one
                    // wins and is held.
                    tformBall = collBall.GetComponent<BallStat>().gameObject;
                                        
                    tformBall.GetComponent<BallStat>().grappled = true;
                    // The holder's layer is stored so the ball will not hurt its own side.
                    tformBall.GetComponent<BallStat>().grapplerMask = gameObject.layer;

                    Grapple(collBall);
                }
            }
        }
    }

    public void Grapple(Collider collBall)
    {
        // Установить физические параметры мячу(  у человека будет)
        collBall.GetComponent<Rigidbody>().useGravity = false;
        collBall.GetComponent<Rigidbody>().isKinematic = true;

        // Сделать мяч дочерним к руке персонажа ,что бы он был дальше
        tformBall.transform.SetParent(grappleArmPoint.transform);
        // Если мяч в руке ,переместить его на позицию с рукой что бы не было блика
        tformBall.transform.position = grappleArmPoint.transform.position;
        tformBall.transform.rotation = grappleArmPoint.transform.rotation;

        // Записать ,что мяч теперь в его руке ,назначить переменной непости мяч
        ballInArm = true;
        // Other fighters check this owner to clear their own held flags.
        tformBall.GetComponent<BallStat>().grappler = this.gameObject;

        // The throw button exists only for the object named "Player".
        if(gameObject.name == "Player")
        {
            buttonThrow.SetActive(true);
        }
    }

    /// <summary>
    /// Requires a held ball: tformBall must be set, or the first line throws.
    /// </summary>
    public void Throw()
    {
        // Сделать для него родительский объект Маленьким и отключить фиксированный объект
        tformBall.transform.SetParent(null);
        tformBall.GetComponent<Rigidbody>().useGravity = true;
        tformBall.GetComponent<Rigidbody>().isKinematic = false;

        // Записать ,что мяч теперь не в его руке 
        ballInArm = false;
        tformBall.GetComponent<BallStat>().grappler = null;
        tformBall.GetComponent<BallStat>().grappled = false;

        // Перед броском перенести туда куда надо ,в этом случае его развернуть в сторону броска
        tformBall.transform.position = throwPoint.position;
        tformBall.transform.rotation = throwPoint.rotation;

        // Бросок мяча на расстояние
        tformBall.GetComponent<Rigidbody>().AddForce(tformBall.transform.forward * 10, ForceMode.Impulse);

        if (gameObject.name == "Player")
        {
            buttonThrow.SetActive(false);
        }
    }

    /// <summary>
    /// Safe to call with no ball, since StaminaNull calls it every frame while knocked out; the
    /// player's throw button is still hidden.
    /// </summary>
    public void Drop()
    {
        if (tformBall != null && tformBall.GetComponent<BallStat>().grappler == gameObject)
        {
            // Выкинуть мяч из рук
            // Сделать для него родительский объект Маленьким и отключить фиксированный объект
            tformBall.transform.SetParent(null);
            tformBall.GetComponent<Rigidbody>().useGravity = true;
            tformBall.GetComponent<Rigidbody>().isKinematic = false;

            // Записать ,что мяч теперь не в его руке 
            ballInArm = false;
            tformBall.GetComponent<BallStat>().grappler = null;
            tformBall.GetComponent<BallStat>().grappled = false;
        }
        if (gameObject.name == "Player")
        {
            // Спрятать кнопку у игрока 
            buttonThrow.SetActive(false);
        }
    }


    // Отрисовка радиуса захвата
    void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;

        // Если точка захвата задана
        if (grappleArmPoint != null)
        {
            Gizmos.DrawWireSphere(grappleArmPoint.position, grappleRadius);
        }
    }
}
