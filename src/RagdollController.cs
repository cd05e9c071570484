using UnityEngine;

/// <summary>
/// In the menu the model is shown frozen: every child rigidbody is made kinematic and every
/// collider disabled.
/// </summary>
public class RagdollController : MonoBehaviour {

    public bool MainMenuChecker;

    // Компоненты рэгдолла
    Rigidbody[] _rigidbodys;
    Collider[] _colliders;

    // Use this for initialization
    void Start ()
    {
        // Only runs in Start, so ModelChange has to set this flag before then.
        if(MainMenuChecker == true)
            ControlRagdoll();
	}
	
	// Отключить физику рэгдолла
	void ControlRagdoll()
    {
        // Получить все компоненты RigidBody в этом объекте и поставить их как Кинематику
        _rigidbodys = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rigid in _rigidbodys)
        {
            if(rigid.isKinematic == false)
            {
                rigid.isKinematic = true;
            }           
        }

        // Получить все Collider компоненты в этом объекте(его детей) и отключить их
        _colliders = GetComponentsInChildren<Collider>();
        foreach(Collider col in _colliders)
        {
            if(col.enabled == true)
            {
                col.enabled = false;
            }
        }
    }
}
