/*
 * Runs the player car's gameplay state on top of the vehicle physics components. Awake caches the
 * drivetrain, controller, axles and rigidbody, applies saved upgrades and fills the nitro tank.
 * Each frame, Update runs the collision cooldown, phone vibration, exhaust smoke and free-play
 * nitro refill. Nitro is spent by outside calls to UseBoost on each frame the boost is held; these
 * push the rigidbody forward, enable the camera blur and FOV kick, and fall back to ResetBoost
 * once the tank is empty. Gear changes from the controller and SwitchCamera both point the main
 * follow camera at this car through SetCamera.
 */
using UnityEngine;
using UnityStandardAssets.Utility;
using WelbeVel;
using System;
using System.Collections;
using DG.Tweening;

public class CarPlayer : MonoBehaviour
{
    /// <summary>
    /// Bound to the main camera in Awake. Its kick-up coroutine starts once per boost, and its
    /// kick-down starts in ResettingBoost.
    /// </summary>
    [SerializeField] FOVKick _fovKick;
    public CameraSettings[] cameraSettings;
    /// <summary>
    /// Index into cameraSettings. SwitchCamera wraps it with a modulo, so with 3 settings the index
    /// goes 0, 1, 2, 0.
    /// </summary>
    public int currentCamera;

    public float MinFov = 60f;
    public float MaxFov = 70f;
    private float _currentMaxFov;

    /// <summary>
    /// Does no bounds check, so it throws when cameraSettings is empty or currentCamera is out of
    /// range.
    /// </summary>
    public CameraSettings currentCameraSettings
    {
        get
        {
            return cameraSettings[currentCamera];
        }
    }

    public bool inReverse { get; set; }

    private CarCameras carCameras;

    public ParticleController NitroController;
    public ParticleController SmokeController;

    public float maxHealth = 20;
    public float damageMinVelocity;

    public float damageHitCost = 0.3f;
    public float maxHitDamage = 2;

    public bool disableDamage;

    private float vibrateTime;
    public float vibrateDuration = 0.5f;
    public bool doVibrate { get; set; }

    private float _health;
    /// <summary>
    /// Writing through this property passes the new value to healthChanged. Awake sets _health
    /// directly, so the starting value raises no notification.
    /// </summary>
    public float health
    {
        get { return _health; }
        set
        {
            _health = value;
            if (healthChanged != null)
                healthChanged(value);
        }
    }

    public Action<float> GotDamage;

    public Action<float> healthChanged;

    /// <summary>
    /// Counts down from damageInterval after a hit. While gotDamage stays set, OnCollisionEnter
    /// ignores further contacts, so with the 0.5 s default at most one hit counts per half second.
    /// </summary>
    private float damageTimer;
    public float damageInterval = 0.5f;

    private bool gotDamage;
    public AudioClip gameOverHitSound;

    private Rigidbody _rigidBody;

    public AxisCarController axisCarController { get; private set; }

    public Drivetrain drivetrain { get; private set; }

    public Rigidbody carRigidbody { get; private set; }

    public SoundController soundController { get; private set; }

    public float currentNitro;
    public float maxNitro = 10;
    public float boostMultiplier = 20;
    private float _zoomFactor = 1f;
    public float nitroRefillRate = 2;
    /// <summary>
    /// Makes sure the FOV kick-up starts only on the first frame of a boost. ResettingBoost clears
    /// it.
    /// </summary>
    private bool _hasShaked;

    public Axles axles { get; private set; }


    private bool _isUsingNitro;
    public bool IsUsingNitro { get { return _isUsingNitro; } }

    //Upgrades
    public float engineMultiplier = 1f;
    public float turboMultiplier = 1f;
    public float brakeMultiplier = 1f;

    CameraFilterPack_Distortion_Dream2 turboFilter;
    CameraFilterPack_Blur_Radial_Fast _nitroEffect;

    /// <summary>
    /// The order matters. Components are fetched before SetUpgrades, which reads axles and
    /// drivetrain, and before ResetCar, which writes drivetrain.throttle. Camera.main must exist,
    /// because the filter lookup, the CarCameras lookup and _fovKick.Setup all dereference it.
    /// </summary>
    private void Awake()
    {
        _nitroEffect = Camera.main.gameObject.GetComponent<CameraFilterPack_Blur_Radial_Fast>();
        if (_nitroEffect != null)
            _nitroEffect.enabled = false;

        drivetrain = GetComponent<Drivetrain>();
        axisCarController = GetComponent<AxisCarController>();

        carCameras = Camera.main.GetComponent<CarCameras>();

        soundController = GetComponent<SoundController>();
        carRigidbody = GetComponent<Rigidbody>();
        axles = GetComponent<Axles>();

        _health = maxHealth;

        // Starts the cooldown full, so the first hit gets the whole interval.
        damageTimer = damageInterval;

        _rigidBody = GetComponent<Rigidbody>();
        _fovKick.Setup(Camera.main);

        SetUpgrades();
        ResetCar();
    }

    // Use this for initialization
    void Start()
    {
        // Runs in Start, after Awake has cached axisCarController. Plain assignment replaces any
        // handler set earlier.
        axisCarController.GearChanged = GearChanged;
    }

    public void ResetCar()
    {
        currentNitro = maxNitro;
        // Set past vibrateDuration so that Update does not vibrate until doVibrate is raised
        // again.
        vibrateTime = vibrateDuration + 1;
        drivetrain.throttle = 0;
    }

    void OnCollisionEnter(Collision collision)
    {
        // Contacts with objects tagged FloorTriger never count as hits.
        if (collision.gameObject.tag == "FloorTriger")
            return;

		// gotDamage works as a latch, and Update clears it after damageInterval.
		if (!gotDamage && !disableDamage)
        {
            gotDamage = true;
            SetDamage(damageHitCost);
        }
    }

    public void SetDamage(float value)
    {
        // Copies the player's vibration setting. When it is true, Update turns it into a vibration
        // window of vibrateDuration seconds.
        doVibrate = GameData.instance.vibration;

        AchievementsManager.instance.ProgressAchievement(AchievementsManager.AchievementsType.TakeDamage, 1, false);
    }

    public void SetCamera()
    {
		Debug.LogError("SET CAM");
        if (!carCameras)
        {
            carCameras = Camera.main.GetComponent<CarCameras>();
        }

		// Looks up the AutoCam on the main camera or one of its parents and makes it follow this
		// car.
		var cam = Camera.main.GetComponentInParent<UnityStandardAssets.Cameras.AutoCam>();
        cam.SetTarget(transform);
    }

    public void GearChanged(int gear)
    {
        // Gear index 1 is treated as reverse.
        inReverse = gear == 1;
        SetCamera();
    }

    public void SwitchCamera()
    {
        currentCamera++;
        currentCamera = currentCamera % cameraSettings.Length;
        SetCamera();
    }

    void Update()
    {
        if (gotDamage)
        {
            damageTimer -= Time.deltaTime;
            if (damageTimer <= 0)
            {
                damageTimer = damageInterval;
                gotDamage = false;
            }
        }

        // A pending request restarts the window at zero. Handheld.Vibrate then repeats every frame
        // until vibrateTime reaches vibrateDuration (0.5 s by default). It never runs while
        // disableDamage is set.
        if (doVibrate)
        {
            vibrateTime = 0;
            doVibrate = false;
        }
        vibrateTime += Time.deltaTime;
        if (vibrateTime < vibrateDuration && !disableDamage)
        {
            Handheld.Vibrate();
        }

        // Above a speed of 2.5 the smoke switches to heavy emission; at or below that speed it
        // goes back to its defaults.
        if(_rigidBody.velocity.magnitude > 2.5f)
        {
            SmokeController.SetEmissionRate(150);
            SmokeController.SetStartLifeTime(5);
        }
        if(_rigidBody.velocity.magnitude <= 2.5f)
        {
            SmokeController.ResetParticles();
        }

        // Refills only in free play, and RefillBoost itself skips the frames where the boost is in
        // use.
        if (GameData.instance.freePlay)
        {
            RefillBoost();
        }
    }

    void FixedUpdate()
    {

    }

    /// <summary>
    /// Meant to be called on every frame the boost is held. Each call burns Time.deltaTime of
    /// nitro, so a 10-unit tank lasts about ten seconds of holding. It returns early while the
    /// current car, found through GameManager or through BonusLevelManager when there is no
    /// GameManager, is off the ground.
    /// </summary>
    public void UseBoost()
    {
        if(GameManager.instance != null)
        {
            if (!GameManager.instance.currentCar.drivetrain.OnGround())
                return;
        }
        else
        {
            if (!BonusLevelManager.instance.currentCar.drivetrain.OnGround())
                return;
        }
        if (currentNitro > 0)
        {
            _isUsingNitro = true;
            currentNitro -= Time.deltaTime;
            // VelocityChange ignores mass and adds boostMultiplier units of velocity per call. The
            // total push therefore depends on how many frames the boost is held.
            carRigidbody.AddForce(transform.forward * boostMultiplier, ForceMode.VelocityChange);

            if (_nitroEffect != null)
                _nitroEffect.enabled = true;
            if (GameManager.instance != null)
            {
                // Forces full throttle input for as long as the boost lasts.
                GameManager.instance.currentCar.axisCarController.inputThrottle = 1;
            }
            else
            {
                BonusLevelManager.instance.currentCar.axisCarController.inputThrottle = 1;
            }

            if (!_hasShaked)
            {
                _hasShaked = true;
                StartCoroutine(_fovKick.FOVKickUp());
            }

            if (NitroController != null)
                NitroController.Enable();
        }
        else
        {
            // An empty tank ends the boost through the same reset that outside callers get from
            // ResetBoost.
            ResetBoost();
        }
    }

    private void RefillBoost()
    {
        if (_isUsingNitro)
            return;

        if (currentNitro < maxNitro)
        {
            // At the default rate of 2 per second, an empty tank of 10 refills in 5 seconds.
            currentNitro += Time.deltaTime * nitroRefillRate;
        }
    }

    public void ResetBoost()
    {
        StartCoroutine(ResettingBoost());
    }

    /// <summary>
    /// Turns off the nitro particles and blur, clears the boost flags so the next boost kicks the
    /// FOV again, and starts the FOV kick-down. The trailing yield exists only so this method is a
    /// coroutine.
    /// </summary>
    IEnumerator ResettingBoost()
    {
        if (NitroController != null)
            NitroController.Disable();

        _hasShaked = false;
        _isUsingNitro = false;

        if (_nitroEffect != null)
            _nitroEffect.enabled = false;

        StartCoroutine(_fovKick.FOVKickDown());

        yield return null;
    }

    /// <summary>
    /// Looks up the turbo filter on first use. If the main camera has no such filter, the call does
    /// nothing.
    /// </summary>
    public void ToggleCameraFilter(bool turnOn)
    {
        if (turboFilter == null)
        {
            turboFilter = Camera.main.GetComponent<CameraFilterPack_Distortion_Dream2>();
        }

        if(turboFilter != null)
        {
            if (turnOn)
            {
                turboFilter.enabled = true;
            }
            else
            {
            turboFilter.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs only where a GameManager exists. Upgrade levels are stored per car in PlayerPrefs,
    /// under the upgrade kind plus the ShopItem's itemName, and default to 1. For example, engine
    /// level 3 with engineMultiplier 1 adds 3 to maxTorque.
    /// </summary>
    private void SetUpgrades()
    {
        if (GameManager.instance == null)
            return;

        var curCar = GetComponent<ShopItem>().itemName;

        var engine = PlayerPrefs.GetInt("engineUpgrades" + curCar, 1);
        var brake = PlayerPrefs.GetInt("brakeUpgrades" + curCar, 1);
        var turbo = PlayerPrefs.GetInt("turboUpgrades"+curCar, 1);

        // One value, taken from the front brake torque plus the brake level times brakeMultiplier,
        // is written to all four brake and handbrake torques.
        var brakeValue = axles.frontAxle.brakeFrictionTorque + brake * brakeMultiplier;
        drivetrain.maxTorque += engine * engineMultiplier;

        axles.frontAxle.brakeFrictionTorque = brakeValue;
        axles.frontAxle.handbrakeFrictionTorque = brakeValue;
        axles.rearAxle.handbrakeFrictionTorque = brakeValue;
        axles.rearAxle.brakeFrictionTorque = brakeValue;

        // Turbo level 2 with multiplier 1 turns 10 into 12. Because Awake calls ResetCar after
        // this, the tank starts at the upgraded maximum.
        maxNitro = maxNitro + (turbo * turboMultiplier);
    }

    /// <summary>
    /// Per-camera setup edited in the inspector and picked by currentCamera.
    /// </summary>
    [Serializable]
    public class CameraSettings
    {
        public Transform target;
        public Transform InReverseTarget;
        public CarCameras.Cameras cameraType;
        public float YawAngle;
        public float distance = 4f;
        public float height = 2f;
        public float pitchAngle = -1.333333f;
        public float rotationDaming = 3f;
        public float heightDaming = 100f;
    }
}
