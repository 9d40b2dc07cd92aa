/*
 * Settings menu bound to the audio volumes, the control scheme and vibration in GameData and
 * AudioManager. Each control writes its change straight through. Opening the menu loads the
 * current values into the controls, and closing it saves both stores. Game time is frozen while
 * the menu is enabled.
 */
using System.Xml.Serialization;

using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour, IMenuActive , IMenuInActive
{
    public Slider music;
    public Slider sound;
    public SwichButton controls;
    public Toggle vibration;

    private void Awake()
    {
        music.gameObject.SetActive(true);
        sound.gameObject.SetActive(true);
        controls.gameObject.SetActive(true);

        music.onValueChanged.AddListener(onMusicChanged);
        sound.onValueChanged.AddListener(onSoundChanged);
        controls.onValueChanged.AddListener(OnControlsChanged);
        vibration.onValueChanged.AddListener(onToggleChanged);
    }

    void onToggleChanged(bool value)
    {
        GameData.instance.vibration = value;
    }

    void onMusicChanged(float value)
    {
        AudioManager.instance.musicVolume = value;
    }

    void onSoundChanged(float value)
    {
        AudioManager.instance.fxVolume = value;
    }

    void OnControlsChanged(float value)
    {
        // The switch's float value is stored as an int and applied to the HUD at once when a HUD
        // exists.
        GameData.instance.invertControls = (int)value;

        if (GameHud.instance != null)
        {
            GameHud.instance.SwitchControls((int)value);
        }
    }

    private void OnEnable()
    {
        // Freezes game time while the menu is open; disabling sets the scale back to 1, whatever
        // it was before.
        Time.timeScale = 0;
    }

    private void OnDisable()
    {
        Time.timeScale = 1;
    }

    public void MenuInActive()
    {
        GameData.instance.Save();
        AudioManager.instance.Save();
    }

    public void MenuActive()
    {
        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.ChangeSettings, 1, false);

        // Setting these values fires the Awake listeners when a value differs, which writes the
        // same values back.
        music.value = AudioManager.instance.musicVolume;
        sound.value = AudioManager.instance.fxVolume;

        controls.value = GameData.instance.invertControls;
        vibration.isOn = GameData.instance.vibration;
    }
}
