using UnityEngine;

/// <summary>
/// Marks the hand point where a ball is held; ModelChange finds it by this type.
/// </summary>
public class Crutch : MonoBehaviour {

	// Use this for initialization
	void Start ()
    {
	   
	}
}
