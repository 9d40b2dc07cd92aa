/*
 * Tracks airtime while a game is in progress. Each frame with all four wheels off the ground adds
 * the frame time to a pending score, and once that passes one second a floating HUD label shows
 * it. When timerWait seconds pass with no fully airborne frame, the pending seconds are rounded
 * into totalAirtime, the HUD total is refreshed, and the label animates away and is destroyed. The
 * DEBUG fields only copy rotation values for viewing in the inspector.
 */
using UnityEngine;
using System.Timers;
using DG.Tweening;
using UnityEngine.UI;

public class CarStuntDetection : MonoBehaviour
{
    float scoreToAdd;
    float timer;
    float timerWait;
    bool didStunt;
    int totalAirtime;

    Text stuntText;

    public float DEBUG_ANGLE;
    public float DEBUG_VECTOR_ANGLE;
    public Vector3 DEBUG_EULER_ANGLE;

    public float DEBUG_ANGLE_X, DEBUG_ANGLE_Y, DEBUG_ANGLE_Z;

    private Quaternion _initialRotation;
    private Vector3 _initialEulerAngles;

    void Start()
    {
        if (GameHud.instance.airtimeText != null)
        {
            GameHud.instance.airtimeText.text = "Airtime: " + totalAirtime;
        }

        // timerWait is private and starts at 0, so this sets the landing delay to 1 second.
        if (timerWait <= 0)
        {
            timerWait = 1;
        }

        timer = timerWait;

        _initialRotation = transform.rotation;
        _initialEulerAngles = _initialRotation.eulerAngles;
    }

    void Update()
    {
        DEBUG_ANGLE = Quaternion.Angle(_initialRotation, transform.rotation);
        DEBUG_EULER_ANGLE = transform.rotation.eulerAngles;
        DEBUG_VECTOR_ANGLE = Vector3.Angle(_initialEulerAngles, DEBUG_EULER_ANGLE);

        DEBUG_ANGLE_X = transform.rotation.eulerAngles.x;
        DEBUG_ANGLE_Y = transform.rotation.eulerAngles.y;
        DEBUG_ANGLE_Z = transform.rotation.eulerAngles.z;

        if (GameManager.instance == null) return;
        if (GameManager.instance.state != null && GameManager.instance.state.currentState == GameManager.GameState.GameInProgress)
        {
            CheckAirtime();
        }

    }

    void CheckAirtime()
    {
        Axles axles = GetComponent<Axles>();

        bool frontLeftOnGround = axles.frontAxle.leftWheel.onGroundDown;
        bool frontRightOnGround = axles.frontAxle.rightWheel.onGroundDown;
        bool rearLeftOnGround = axles.rearAxle.leftWheel.onGroundDown;
        bool rearRightOnGround = axles.rearAxle.rightWheel.onGroundDown;


        // The countdown runs only after an airborne frame. Reaching zero banks the pending score.
        if (didStunt)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                timer = timerWait;
                didStunt = false;
                AddScore();
            }
        }

        // Every fully airborne frame restarts the countdown, so the score is banked only after the
        // car has been grounded for timerWait.
        if (!frontLeftOnGround && !frontRightOnGround && !rearLeftOnGround && !rearRightOnGround)
        {
            didStunt = true;
            timer = timerWait;
            scoreToAdd += Time.deltaTime;

            // The label appears only after more than one second. Mathf.RoundToInt shows 1.4 as 1
            // and 1.6 as 2.
            if (scoreToAdd > 1)
            {
                SetStuntText("Airtime: ", Mathf.RoundToInt(scoreToAdd));
            }
        }
    }

    /// <summary>
    /// Creates the label from the HUD template on first use and places it 250 units above the HUD
    /// centre. It is then re-parented under airtimeText, so AddScore's move to Vector3.zero carries
    /// it onto the airtime counter.
    /// </summary>
    public void SetStuntText(string stuntType, int time)
    {
        if (stuntText == null)
        {
            stuntText = Instantiate(GameHud.instance.stuntText);
        }

        stuntText.transform.SetParent(GameHud.instance.transform);
        stuntText.GetComponent<RectTransform>().localPosition = new Vector3(0, 250, 0);
        stuntText.gameObject.SetActive(true);
        stuntText.gameObject.transform.DOScale(1, 0);

        stuntText.transform.SetParent(GameHud.instance.airtimeText.transform);
        stuntText.text = stuntType + " " + time;
    }

    void AddScore()
    {
        if (stuntText != null)
        {
            // The label shrinks while it moves and is destroyed at the end. Unity then treats
            // stuntText as null, so the next airtime creates a new label. The null checks guard
            // callbacks that run after that.
            stuntText.gameObject.transform.DOLocalMove(Vector3.zero, 1).OnStart(() =>
            {
                if (stuntText != null)
                {
                    stuntText.gameObject.transform.DOScale(0.1f, 1);
                }
            }).OnComplete(() =>
            {
                if (stuntText != null)
                {
                    Destroy(stuntText.gameObject);
                }
            });
        }

        // For example, a pending 2.6 seconds adds 3 to the total before the pending score is
        // cleared.
        totalAirtime += Mathf.RoundToInt(scoreToAdd);
        GameHud.instance.airtimeText.text = "Airtime: " + totalAirtime;
        scoreToAdd = 0;
    }
}
