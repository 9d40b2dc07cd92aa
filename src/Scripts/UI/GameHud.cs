/*
 * Drives the in-game heads-up display, binding the active car's health, gear arrows, objective
 * counter, spot finder, coin count and nitro gauge to their widgets. The car comes from
 * GameManager in normal levels and from BonusLevelManager when GameManager is absent, and most
 * methods repeat that choice. Boost presses from the TurboButton go through FireBoost, which
 * spends nitro and redraws the gauge. A nearly empty gauge opens a popup whose confirm button
 * plays a rewarded video that refills nitro. ResetUI must run once a car exists, because it wires
 * health updates and the control layout.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using WelbeVel;

public class GameHud : MonoBehaviour
{
    /// <summary>
    /// Holds the first HUD that wakes; HUDs that wake later do not replace it.
    /// </summary>
    public static GameHud instance;

    public SliderAnimUI health;
    public GameObject leftControls;
    public GameObject rightControls;
    public CountDownUI countDown;
    public Button pause;
    public TimerUI timerUI;
    public Text ObjectiveCounter;
    public GearShift[] gearShifts;
    public ParkTimer parkTimer;
    public SpotFinder findSpot;
    public Text rewinds;
    public TurboButton booster;
    public Image boostImage;

    [System.NonSerialized]
    public CarPlayer currentCar;

    public Text airtimeText;
    public Text highScore;

    [Header("prefab!")]
    public Text stuntText;

    /// <summary>
    /// Static, so it outlives HUD instances; Awake clears it so a new HUD never starts with a stale
    /// open-popup flag.
    /// </summary>
    public static bool IsShowingPopup;
    public GameObject NitroFillPopup;

    private MessageMenu _messageMenu;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        IsShowingPopup = false;
    }

    void Start()
    {
        // The bottom banner loads only when ads have not been removed; OnDestroy removes the
        // banner again.
        if (!WelbeVel.Singleton<GameData>.instance.noAds)
        {
            AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Banner, AdmobAd.AdLayout.bottom);
        }

        SetSpotfinder(true);

        GameDataChanged();

        // Assignment replaces any earlier handler, so only this HUD refreshes the coin label on
        // later data changes.
        WelbeVel.Singleton<GameData>.instance.gameDataChanged = GameDataChanged;
    }

    void OnEnable()
    {
        booster.OnUseBoost += FireBoost;
        booster.OnStopBoost += ResetBoost;

        _messageMenu = NitroFillPopup.GetComponentInChildren<MessageMenu>();
        if (_messageMenu != null)
        {
            // Confirm hides the popup first and then requests the video; cancel only hides it.
            _messageMenu.onConformClick.AddListener(HidePopup);
            _messageMenu.onConformClick.AddListener(ShowVideoAdd);
            _messageMenu.onCancelClick.AddListener(HidePopup);
        }
    }

    void OnDisable()
    {
        booster.OnUseBoost -= FireBoost;
        booster.OnStopBoost -= ResetBoost;

        if (_messageMenu != null)
        {
            // OnEnable adds these listeners again on every enable, so clearing them here keeps a
            // re-enabled HUD from running each handler twice.
            _messageMenu.onConformClick.RemoveAllListeners();
            _messageMenu.onCancelClick.RemoveAllListeners();
        }
    }

    public void GameDataChanged()
    {
        rewinds.text = WelbeVel.Singleton<GameData>.instance.totalCoins.ToString();
    }

    public void ResetUI()
    {
        // Prefers the main game's car; when that lookup gives nothing, the bonus level's car is
        // used.
        currentCar = GameManager.instance != null ? GameManager.instance.currentCar.GetComponent<CarPlayer>() : null;
        if (currentCar == null)
        {
            currentCar = BonusLevelManager.instance.currentCar;
        }

        currentCar.healthChanged = SetHealth;
        // The bar's maximum comes from the car before the bar is shown.
        health.SetMaxValue(currentCar.maxHealth);
        health.gameObject.SetActive(true);
        pause.gameObject.SetActive(true);
        countDown.gameObject.SetActive(true);
        timerUI.gameObject.SetActive(true);
        parkTimer.gameObject.SetActive(false);
        if (GameManager.instance != null)
        {
            // Only the main game advances to the next objective when the park timer completes.
            parkTimer.onComplete = GameManager.instance.NextObjective;
        }
        SwitchControls(WelbeVel.Singleton<GameData>.instance.invertControls);

        GameDataChanged();
    }

    public void ObjectiveProgress(int cur, int total)
    {
        // For example, cur 2 and total 5 show "2/5", and the label then tweens to double scale
        // over 0.6 seconds.
        ObjectiveCounter.text = cur + "/" + total;
        ObjectiveCounter.transform.DOScale(2f, 0.6f).SetEase(Ease.InOutFlash);
    }

    public void SetSpotTarget(Transform target)
    {
        findSpot.worldObject = target;
        ObjectiveCounter.transform.DOScale(3f, 1f).SetEase(Ease.InOutFlash);
    }

    public void SetHealth(float value)
    {
        if (health != null)
        {
            health.SetValue(value);
        }
    }

    public void SwitchControls(int value)
    {
        // Value 0 shows the left controls and 1 the right ones; any other value leaves both sets
        // as they were.
        switch (value)
        {
            case 0:
                leftControls.SetActive(true);
                rightControls.SetActive(false);
                break;

            case 1:
                leftControls.SetActive(false);
                rightControls.SetActive(true);
                break;
        }
    }

    public void SetSpotfinder(bool value)
    {
        findSpot.gameObject.SetActive(value);
    }

    public void SetGearShiftArrow(int value)
    {
        // Passes the target gear to every gear shift widget so each can show its tutorial arrow.
        foreach (GearShift gearShift in gearShifts)
        {
            gearShift.SetArrowActive(value);
        }
    }

    public void DisableGearShiftArrow()
    {
        foreach (GearShift gearShift in gearShifts)
        {
            gearShift.DisableArrows();
        }
    }

    void OnDestroy()
    {
        AdmobAd.Instance().DestroyBannerAd();
    }

    /// <summary>
    /// Spends nitro on the active car and then redraws the gauge from what remains.
    /// </summary>
    void FireBoost()
    {
        float curAmount = 0;
        float maxAmount = 0;

        if (GameManager.instance != null)
        {
            GameManager.instance.currentCar.UseBoost();
            curAmount = GameManager.instance.currentCar.currentNitro;
            maxAmount = GameManager.instance.currentCar.maxNitro;
        }
        else
        {
            BonusLevelManager.instance.currentCar.UseBoost();
            curAmount = BonusLevelManager.instance.currentCar.currentNitro;
            maxAmount = BonusLevelManager.instance.currentCar.maxNitro;
        }

        UpdateNitroImage(curAmount, maxAmount);
    }

    /// <summary>
    /// Redraws the gauge from the active car's nitro without spending any.
    /// </summary>
    void CheckBoost()
    {
        float curAmount = 0;
        float maxAmount = 0;

        if (GameManager.instance != null)
        {
            curAmount = GameManager.instance.currentCar.currentNitro;
            maxAmount = GameManager.instance.currentCar.maxNitro;
        }
        else
        {
            curAmount = BonusLevelManager.instance.currentCar.currentNitro;
            maxAmount = BonusLevelManager.instance.currentCar.maxNitro;
        }

        UpdateNitroImage(curAmount, maxAmount);
    }

    private void UpdateNitroImage(float curAmount, float maxAmount)
    {
        // For example, 3 of 100 gives 0.03, which fills 3% of the image and, being at or below
        // 0.05, asks for the refill popup.
        float nitroPercentage = curAmount / maxAmount;

        boostImage.fillAmount = nitroPercentage;

        if (nitroPercentage <= 0.05f)
        {
            ShowNitroFillPopup();
        }
    }

    private void ShowNitroFillPopup() 
    {
        // Keeps a low gauge from reopening the popup on every boost while it is already showing.
        if (IsShowingPopup) return;

        IsShowingPopup = true;

        ShowPopup();
    }

    private void ShowPopup()
    {
        if (NitroFillPopup != null)
        {
            NitroFillPopup.SetActive(true);
        }
    }

    private void HidePopup()
    {
        if (NitroFillPopup != null)
        {
            NitroFillPopup.SetActive(false);
        }

        IsShowingPopup = false;
    }

    private void ShowVideoAdd()
    {
        // The callback given to the ad handler sets nitro to its maximum on the car of each
        // manager that exists, then CheckBoost redraws the now-full gauge.
        WelbeVel.Singleton<VideoAdHandler>.instance.ShowAdvertisement(() =>
        {
            if (GameManager.instance != null)
            {
                GameManager.instance.currentCar.currentNitro = GameManager.instance.currentCar.maxNitro;
            }

            if (BonusLevelManager.instance != null)
            {
                BonusLevelManager.instance.currentCar.currentNitro = BonusLevelManager.instance.currentCar.maxNitro;
            }

            CheckBoost();
        });
    }

    /// <summary>
    /// Runs when the boost button reports that boosting stopped, and does nothing if neither
    /// manager exists.
    /// </summary>
    void ResetBoost()
    {
        if (GameManager.instance != null)
        {
            GameManager.instance.currentCar.ResetBoost();
        }
        else
        {
            if (BonusLevelManager.instance != null)
            {
                BonusLevelManager.instance.currentCar.ResetBoost();
            }
        }
    }
}
