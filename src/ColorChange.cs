using UnityEngine;

/// <summary>
/// One coloured part; ColorChanger chooses which of its materials the Renderer shows.
/// </summary>
public class ColorChange : MonoBehaviour {

    public Material[] myMaterial;

    public void ChangeMaterial(int _index)
    {
        GetComponent<Renderer>().material = myMaterial[_index];
    }
}
