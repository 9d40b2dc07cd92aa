/*
 * Button that calls CarResetter.CarReset when clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class ResetCarButton : MonoBehaviour
{
    Button _button;

    void Awake()
    {
        _button = GetComponent<Button>();
    }

    /// <summary>
    /// Awake runs before OnEnable, so _button is set here; the listener is removed on disable so it
    /// never doubles.
    /// </summary>
    void OnEnable()
    {
        _button.onClick.AddListener(OnClick);
    }

    void OnDisable()
    {
        _button.onClick.RemoveListener(OnClick);
    }

    void OnClick()
    {
        ResetCar();
    }

    void ResetCar()
    {
        CarResetter.CarReset();
    }
}
