using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Creates the chosen character model as a child and points the fighting components at its bones;
/// the choice is kept in PlayerPrefs under _modelName.
/// </summary>
public class ModelChange : MonoBehaviour {

    [SerializeField] private bool _mainMenuSceneCheck;
    [SerializeField] private GameObject[] _prefabModels;
    [SerializeField] private GameObject _currentModel;
    [SerializeField] private int _modelNumber;
    [SerializeField] private string _modelName = "Models";

    private Punching _punching;
    private Animator _animator;

    private void Awake()
    {
        _animator = GetComponent<Animator>();
        _punching = GetComponent<Punching>();
        // A missing key gives 0, the first model.
        _modelNumber = PlayerPrefs.GetInt(_modelName);
        SwapModel(_modelNumber);

    }

    private void Start()
    {
        
    }

    // Выбор следующей модели, сохраняется через PlayerPrefs
    public void NextModel()
    {
        _modelNumber++;
        if(_modelNumber >= _prefabModels.Length)
        {
            _modelNumber = 0;
        }
        PlayerPrefs.SetInt(_modelName, _modelNumber);
        // The loop only calls SwapModel once, for the new index.
        for(int i = 0; i < _prefabModels.Length; i++)
        {
            if(i == _modelNumber)
            {
                SwapModel(i);
            }
        }

        // Отчистка трансформ
        StartCoroutine(RebindAnimator());
    }

    // Выбор предыдущей модели
    public void PreviousModel()
    {
        _modelNumber--;
        if (_modelNumber < 0)
        {
            // Wraps from the first model to the last.
            _modelNumber = _prefabModels.Length-1;
        }
        PlayerPrefs.SetInt(_modelName, _modelNumber);
        for (int i = 0; i < _prefabModels.Length; i++)
        {
            if (i == _modelNumber)
            {
                SwapModel(i);
            }
        }

        StartCoroutine(RebindAnimator());
    }

    private void SwapModel(int _modelCounter)
    {

        // Уничтожить текущую модель ,если она есть
        if (_currentModel != null)
        {
            // Taken out of the hierarchy now, as Destroy waits for the end of the frame
            _currentModel.transform.SetParent(null);
            Destroy(_currentModel);
        }

        // Фикс счётчика модели ,что бы могло чередовать еесает к нему + 1
        if (GetComponent<CharStat>().playerChar == false)
        {
            // Computer fighters use the model after the saved one, wrapping at the end, so they
            // look different from the player.
            _modelCounter++;
            if (_modelCounter >= _prefabModels.Length)
            {
                _modelCounter = 0;
            }
        }

        // Создаём новую модель (этот класс нужен ,к примеру для скинов в campaign)
        GameObject temp = Instantiate(_prefabModels[_modelCounter], transform.position, transform.rotation) as GameObject;

        // Всю модель вставить в дочерний компонент родительского класса 
        temp.transform.SetParent(transform);

        // Записываем текущую новую модель для последующего удаления
        _currentModel = temp;

        // Если это не MainMenu ,то перезаписать всю модель для всех компонетнов этого класса через методы CharStat,RagdollController
        if (_mainMenuSceneCheck == false)
        {
            // The character's collider and rigidbody lists must be rebuilt, because the old model
            // was destroyed and the new one added.
            GetComponent<CharStat>().SetNewModel();
            GetComponentInChildren<RagdollController>().MainMenuChecker = false;
        }


        // Rebinding makes the animator find the new skeleton before bones are looked up below.
        _animator.Rebind();

        // Записываем правую руку как точку нанесения урона (для нанесения урона)
        _punching.damagePoint = _animator.GetBoneTransform(HumanBodyBones.RightHand);
        // Записываем Crutch как точку захвата мяча
        GetComponent<GrappleThrow>().grappleArmPoint = GetComponentInChildren<Crutch>().transform;
        // Записываем таз как часть тела персонажа
        GetComponent<CharStat>().bodyPart = _animator.GetBoneTransform(HumanBodyBones.Hips);
    }



    /// <summary>
    /// Rebinds again a frame later, after Destroy has removed the old model at the end of the
    /// current frame.
    /// </summary>
    IEnumerator RebindAnimator()
    {
        yield return new WaitForSeconds(0.000001f);
        _animator.Rebind();
    }
}
