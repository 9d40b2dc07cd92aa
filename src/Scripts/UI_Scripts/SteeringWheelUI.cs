/*
 * On-screen steering wheel: dragging around the graphic's screen-space center accumulates an angle
 * clamped to plus or minus maximumSteeringAngle, and after release the angle returns to zero at
 * wheelReleasedSpeed degrees per second. Each frame, Update rotates the graphic and SetSteerInput
 * converts the angle into the car's steer input, narrowing the wheel's effective range as speed
 * rises and shaping the result with inputModifier.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class SteeringWheelUI : MonoBehaviour, IPointerDownHandler,IPointerUpHandler,IDragHandler {
    public Graphic UI_Element;
    private RectTransform rectT;
    public float maximumSteeringAngle = 200;
    public float wheelReleasedSpeed = 200;
    public AnimationCurve inputModifier;

    Vector2 centerPoint;
    float wheelAngle;
    float wheelPrevAngle;
    bool wheelBeingHeld;
        

    public float GetClampedValue() {
        return wheelAngle / maximumSteeringAngle;
    }

    public float GetAngle() {
        return wheelAngle;
    }   

    public void SetSteerInput() {
        float carSpeed = GetSpeed();

        float steeringAngle = maximumSteeringAngle;
        // The factor grows linearly with GetSpeed's value and stays at 1 from 60 upward.
        float speedFactor = Mathf.Clamp(carSpeed / 60, 0, 1);
        float minimumSteeringAngle = 100;

        // The range narrows linearly from maximumSteeringAngle toward 100: with the default 200
        // and a factor of 0.5 it becomes 200 - 100 * 0.5 = 150, so a 75-degree wheel gives 0.5.
        steeringAngle = steeringAngle - ((steeringAngle - minimumSteeringAngle) * speedFactor);

       
        float angle = Mathf.Clamp(wheelAngle / steeringAngle, -1f, 1f);
        float Sign = Mathf.Sign(angle);
         
        // The curve is evaluated on the magnitude and the sign is put back afterwards, so it only
        // needs to cover 0..1 and left and right respond the same way.
        UpdateSteerInput(inputModifier.Evaluate(angle * Sign) * Sign);

         carSpeed = inputModifier.Evaluate(angle * Sign) * Sign;       
    }

    private float GetSpeed() {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
            return Mathf.Abs(GameManager.instance.currentCar.drivetrain.wheelTireVelo) * 3.6f;

        return 0;
    }

     private void UpdateSteerInput(float value) {
        if (GameManager.instance != null && GameManager.instance.currentCar != null)
        {
            GameManager.instance.currentCar.axisCarController.inputSteer = value;            
        }
        
    }
    
    void Start() {
        rectT = UI_Element.rectTransform;
        UpdateRect();
    }

    void Update() {
        

        if (!wheelBeingHeld && !Mathf.Approximately(0, wheelAngle)) {
            float deltaAngle = wheelReleasedSpeed * Time.deltaTime;
            // Snaps to zero when this frame's step would pass the center, so the wheel does not
            // swing back and forth around it.
            if (Mathf.Abs(deltaAngle) > Mathf.Abs(wheelAngle)) {
                wheelAngle = 0;
            }
            else if (wheelAngle > 0) {
                wheelAngle -= deltaAngle;
            }
            else {
                wheelAngle += deltaAngle;
            }
        }

        rectT.localEulerAngles = Vector3.back * wheelAngle;
        SetSteerInput();
    }

    private void UpdateRect() {
        Vector3[] corners = new Vector3[4];
        rectT.GetWorldCorners(corners);
        for (int i = 0; i < 4; i++) {
            corners[i] = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
        }

        Vector3 one = corners[0];
        Vector3 two = corners[2];
        float width = two.x - one.x;
        float height = two.y - one.y;

        Rect rect = new Rect(one.x, two.y, width, height);

        // corners[0] is bottom-left and corners[2] is top-right, so rect.y holds the top edge, and
        // subtracting half the height gives the vertical center.
        centerPoint = new Vector2(rect.x + rect.width * 0.5f, rect.y - rect.height * 0.5f);
    }


    public void OnPointerDown(PointerEventData eventData) {
        Vector2 point = eventData.position;
        wheelBeingHeld = true;
        wheelPrevAngle = Vector2.Angle(Vector2.up, point - centerPoint);
    }

    public void OnDrag(PointerEventData eventData) {
        Vector2 point = eventData.position;

        // Vector2.Angle is unsigned (0 to 180 from straight up), so the side of the touch decides
        // the direction: on the right a growing angle turns one way, on the left the other.
        float angle = Vector2.Angle(Vector2.up, point - centerPoint);

        // Touches within 30 pixels of the center change no angle, since there a small move swings
        // the measured angle widely.
        if (Vector2.Distance(point, centerPoint) > 30) {
            if (point.x > centerPoint.x) {// If the touch is on the right side.
                wheelAngle += (angle - wheelPrevAngle);
            }
            else {// If the touch is on the left side.
                wheelAngle -= (angle - wheelPrevAngle);
            }
        }

        

        wheelAngle = Mathf.Clamp(wheelAngle, -maximumSteeringAngle, maximumSteeringAngle);
        // Saved even when the move was ignored or clamped, so the next delta is measured from the
        // current touch.
        wheelPrevAngle = angle;
    }

    public void OnPointerUp(PointerEventData eventData) {

        // Applies the final pointer movement before the wheel starts returning to center.
        OnDrag(eventData);

        wheelBeingHeld = false;
    }
}
