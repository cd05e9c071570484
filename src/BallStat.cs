using UnityEngine;

/// <summary>
/// Holds the ball's shared state: whether it is held, who holds it, and the holder's layer, which
/// WeaponStat reads to avoid hurting the thrower.
/// </summary>
public class BallStat : MonoBehaviour {

    public Transform startPosition;
    public bool grappled;

    private GameController linkGameController;

    public int grapplerMask;

    public GameObject grappler;

    void Awake()
    {
        linkGameController = FindObjectOfType<GameController>();
    }

	// Use this for initialization
	void Start ()
    {
        // Если на игровом пол есть точки старта мяча то записать точку старта
        GameObject startObject = GameObject.Find("BallStartPosition");
        if (startObject != null)
        {
            startPosition = startObject.transform;
        }
    }

    /// <summary>
    /// A held ball becomes a trigger so it passes through bodies and fires OnTriggerEnter in
    /// WeaponStat instead of bouncing.
    /// </summary>
    void Update()
    {
        if (grappled)
            gameObject.GetComponent<Collider>().isTrigger = true;
        else
            gameObject.GetComponent<Collider>().isTrigger = false;
    }

    // Установить этот мяч на определённую позицию
    public void StartPosition()
    {
        // При перезапуске ,мяч открепляется от всех родителей
        transform.SetParent(null);
        // Clearing these releases the ball from whoever held it, so every GrappleThrow's Update
        // drops its ballInArm flag.
        grappled = false;
        grappler = null;

        // Перемещение свободного мяча на точку старта и стереть его инерцию
        if(startPosition != null)
        {
            gameObject.transform.position = startPosition.position;
            gameObject.transform.rotation = startPosition.rotation;
            gameObject.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
        }
        else
            Debug.Log("Start position for " + gameObject.name + "not found!");
    }

}
