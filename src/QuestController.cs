using UnityEngine;

/// <summary>
/// The quest's controller; GameController keeps a reference to it.
/// </summary>
public class QuestController : MonoBehaviour {

}
