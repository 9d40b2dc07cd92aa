/*
 * Watches the car's orientation while it moves slowly. If the car stays upside down, tipped onto
 * its side, or with its up axis nearly horizontal for _upsideDownResetTime seconds, the car is
 * moved and its original pitch and roll are restored. The driving flag comes from FixedUpdate, set
 * when speed is above 5, and it skips the whole Update check. The static CarReset lets other code
 * request the same move through the last instance to run Awake, with a one-second cooldown. A car
 * that falls below y = -3 is lifted 3 units with random sideways jitter.
 */
using UnityEngine;

public class CarResetter : MonoBehaviour
{
    /// <summary>
    /// Holds the last instance to run Awake. CarReset throws if none has run.
    /// </summary>
    static CarResetter _instance;
    private float _originalRotX;
    private float _originalRotZ;

    [SerializeField]
    private bool _isUpsideDown;
    [SerializeField]
    private bool _isOnSide;
    [SerializeField]
    private bool _isOnWeirdPosition;

    [SerializeField]
    private float _upsideDownTimer;
    [SerializeField]
    private float _upsideDownResetTime = 2.0f;

    [SerializeField]
    private bool _isDriving;

    [SerializeField]
    private float _speed = 0.1f;
    private Rigidbody _rigidBody;

    [SerializeField]
    private bool _isResetting;
    private float _resetTimer = 1.0f;
    private float _resetTime;

    private void Awake()
    {
        _instance = this;
    }

    void Start () {
        _rigidBody = GetComponent<Rigidbody>();

        // Captured at Start, so a reset restores the starting pitch and roll but keeps the current
        // heading.
        _originalRotX = transform.eulerAngles.x;
        _originalRotZ = transform.eulerAngles.z;
    }

    private void Update()
    {
        if (_isDriving)
            return;

        // A dot product above 0.75 means the up axis is within about 41° of straight down.
        _isUpsideDown = Vector3.Dot(transform.up, Vector3.down) > .75f;
        // A value below 0.125 means the up axis lies within about 7° of horizontal.
        _isOnWeirdPosition = Mathf.Abs(Vector3.Dot(transform.up, Vector3.down)) < .125f;
        // A value above 0.625 means the right axis is tilted more than about 39° from horizontal.
        _isOnSide = Mathf.Abs(Vector3.Dot(transform.right, Vector3.down)) > .625f;

        if(_isUpsideDown || _isOnSide || _isOnWeirdPosition)
        {
            _upsideDownTimer += Time.deltaTime;
           
            // Nothing here clears the timer. It goes back to zero only once all three flags are
            // false.
            if(_upsideDownTimer >= _upsideDownResetTime)
            {
                ResetCar();
            }
        }
        if(!_isUpsideDown && !_isOnSide && !_isOnWeirdPosition)
        { 
            _upsideDownTimer = 0;
        }

        // This timer gives CarReset its 1-second cooldown.
        if(_isResetting)
        {
            _resetTime += Time.deltaTime;
            if(_resetTime > _resetTimer)
            {
                _isResetting = false;
                _resetTime = 0;
            }
        }

        CheckIsBelowWorld();
    }

    private void CheckIsBelowWorld()
    {
        if (transform.position.y < -3)
        {
            // Translate works in the car's local space by default. The integer Random.Range
            // excludes its upper bound, so each jitter is between -3 and 2.
            transform.Translate(Random.Range(-3, 3), 3, Random.Range(-3, 3));
        }
    }

    void FixedUpdate () {
        if (_rigidBody != null)
        {
            // A speed above 5 counts as driving and turns off the tip-over check.
            _isDriving = _rigidBody.velocity.magnitude > 5;
        }
    }

	public void ResetCar()
    {
        if (_isUpsideDown || _isOnSide || _isOnWeirdPosition)
        {
            // For an upside-down car the local down axis points to the sky, so -3 on y lifts it
            // before it is levelled.
            transform.Translate(Random.Range(-3, 3), -3, Random.Range(-3, 3));
            transform.rotation = Quaternion.Euler(new Vector3(_originalRotX, transform.eulerAngles.y, _originalRotZ));
        }
        else
        {
            transform.Translate(Random.Range(-3, 3), 3, Random.Range(-3, 3));
        }
    }

    /// <summary>
    /// Same move as ResetCar, but ignored while a previous static reset is still inside its
    /// one-second cooldown.
    /// </summary>
    public static void CarReset()
    {
        if(_instance._isResetting)
            return;

        if (_instance._isUpsideDown || _instance._isOnSide || _instance._isOnWeirdPosition)
        {
            _instance.transform.Translate(Random.Range(-3, 3), -3, Random.Range(-3, 3));
            _instance.transform.rotation = Quaternion.Euler(new Vector3(_instance._originalRotX, _instance.transform.eulerAngles.y, _instance._originalRotZ));
        }
        else
        {
            _instance.transform.Translate(Random.Range(-3, 3), 3, Random.Range(-3, 3));
        }

        _instance._isResetting = true;
    }
}
