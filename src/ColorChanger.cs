using UnityEngine;

/// <summary>
/// Gives each ColorChange a different colour index, starting from the saved PlayerColor and
/// wrapping at each one's material count.
/// </summary>
public class ColorChanger : MonoBehaviour {

    public ColorChange[] colorChange;
    public int currentColor;
   

    void Awake()
    {
        // checkpoint для color. Получить от последнего цветного цвет. В первой сцене ставится 0
        currentColor = PlayerPrefs.GetInt("PlayerColor");
    }

    void Start()
    {
        // для остальных скриптов последующие цвета
        for (int i = 0; i < colorChange.Length; i++)
        {
            // Цвет меняется на определённый variable
            colorChange[i].GetComponent<ColorChange>().ChangeMaterial(currentColor);

            // ПРЕДЫДУЩИЙ ДОЛЖЕН ОТЛИЧАТЬСЯ ОТ НОВОГО
            currentColor++;

            //Не разрешять выходить из рамок
            if (currentColor >= colorChange[i].GetComponent<ColorChange>().myMaterial.Length)
            {
                currentColor = 0;
            }
        }
    }
}
