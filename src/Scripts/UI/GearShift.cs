/*
 * Keeps a gear slider and the car's gear in step in both directions and shows the matching gear
 * image. Tutorial arrows point to a target gear until the player reaches it. Moving the slider
 * sets the car's input gear, and the car reports gear changes back through a delegate attached
 * whenever GameManager reports a new car.
 */
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class GearShift : MonoBehaviour
{
    public Slider slider;
    public Image[] gearImages;
    public Image[] tutorialArrow;

    private int currentArrow;
    private bool arrowIsActive = true;

    void Awake()
    {
        // arrowIsActive starts true, so this first call does hide every arrow.
        DisableArrows();
    }

    void Start()
    {
        slider.onValueChanged.AddListener(onValueChanged);
        // Applies the slider's starting value once.
        onValueChanged(slider.value);
        GameManager.instance.carChanged = SetGearShift;
    }

    void SetGearShift(CarPlayer car)
    {
        if (car != null)
        {
            car.axisCarController.GearChanged = CarGearChanged;
        }
    }

    private void CarGearChanged(int value)
    {
        // Skips the update when the slider already shows that gear, so the slider and the car
        // don't keep resetting each other.
        if (slider.value != value)
        {
            slider.value = value;
            onValueChanged(value);
        }
    }

    void onValueChanged(float value)
    {
        // For example, 1.6 rounds to gear 2.
        int gear = Mathf.RoundToInt(value);
        onValueChanged(gear);
    }
    void onValueChanged(int value)
    {
        // Reaching the gear the arrow points at hides that arrow and ends the tutorial step.
        if (arrowIsActive && currentArrow == value)
        {
            tutorialArrow[currentArrow].gameObject.SetActive(false);
            arrowIsActive = false;
        }

        SetGearImages(value);
        SetGear(value);
    }

    public void SetGearImages(int value)
    {
        ShowImages(value, gearImages);
    }

    public void SetArrowActive(int value)
    {
        // No arrow is shown when the slider already sits on the target gear.
        if (value == slider.value) return;

        currentArrow = value;

        ShowImages(value, tutorialArrow);

        arrowIsActive = true;
    }

    public void DisableArrows()
    {
        if (!arrowIsActive) return;

        arrowIsActive = false;

        for (int i = 0; i < tutorialArrow.Length; i++)
        {
            tutorialArrow[i].gameObject.SetActive(false);
        }
    }

    public void ShowImages(int value, Image[] image)
    {
        for (int i = 0; i < image.Length; i++)
        {
            // Only the entry at the given index shows; null entries are skipped, and an
            // out-of-range value hides every entry.
            if (image[i] == null) continue;

            if (i == value)
            {
                image[i].gameObject.SetActive(true);
            }
            else
            {
                image[i].gameObject.SetActive(false);
            }
        }
    }

    void SetGear(int value)
    {
        if (GameManager.instance == null) return;
        if (GameManager.instance.currentCar == null) return;

        AxisCarController carController = GameManager.instance.currentCar.axisCarController;
        // The input gear and the SwitchGear achievement only change when the gear actually
        // differs.
        if (carController != null && carController.inputGear != value)
        {
            carController.inputGear = value;
            AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.SwitchGear, 1);
        }
    }
}
