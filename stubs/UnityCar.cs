// Stand-in for the UnityCar vehicle physics (global namespace, as the game uses it): each FixedUpdate
// the controller turns throttle, brake, steering and gear into the car body's velocity and heading.
using System;
using UnityEngine;

/// <summary>
/// Stub behaviour with its built-in numbers: the top speed is maxTorque / 10, so 10 at the default
/// torque of 100. Throttle adds maxTorque / 20 per second, so 5. A full brake removes 11 per second
/// (100 / 10, plus 1 while throttle is zero), and speed snaps to zero rather than overshooting.
/// Kinematic bodies are left alone. The wheels count as grounded only below a height of 0.05.
/// </summary>
public class AxisCarController : MonoBehaviour
{
    public bool disableInput;
    public int inputGear = 3; // 0 park, 1 reverse, 2 neutral, 3 drive
    public float inputThrottle;
    public float inputBrake;
    public float inputSteer;
    public Action<int> GearChanged;
    public float maxSteerAngle = 45;
    int lastGear = 3;

    void FixedUpdate()
    {
        if (inputGear != lastGear)
        {
            lastGear = inputGear;
            if (GearChanged != null) GearChanged(inputGear);
        }
        Rigidbody body = GetComponent<Rigidbody>();
        Drivetrain drivetrain = GetComponent<Drivetrain>();
        Axles axles = GetComponent<Axles>();
        if (body == null || drivetrain == null || body.isKinematic) return;

        float dt = Time.deltaTime;
        Vector3 v = body.velocity;
        float speed = Vector3.Dot(v, transform.forward);
        float throttle = disableInput ? 0 : inputThrottle;
        float brake = disableInput ? 0 : inputBrake;
        drivetrain.throttle = throttle;
        float direction = inputGear == 3 ? 1 : inputGear == 1 ? -1 : 0;
        float topSpeed = drivetrain.maxTorque / 10;
        if (direction != 0 && speed * direction < topSpeed)
            speed = direction * Mathf.Min(speed * direction + throttle * (drivetrain.maxTorque / 20) * dt, topSpeed);
        if (Math.Abs(speed) > topSpeed) // pushed faster than the engine goes: it slows back down
            speed = Mathf.Sign(speed) * Mathf.Min(Math.Abs(speed) - (Math.Abs(speed) - topSpeed) * dt, topSpeed * 3);
        float braking = (brake > 0 ? brake * (axles == null ? 100 : axles.frontAxle.brakeFrictionTorque) / 10 : 0) + (throttle == 0 ? 1 : 0);
        if (inputGear == 0) braking += 100;
        speed = Math.Abs(speed) <= braking * dt ? 0 : speed - Mathf.Sign(speed) * braking * dt;
        if (!disableInput && speed != 0) transform.Rotate(0, inputSteer * maxSteerAngle * dt * Mathf.Clamp(speed / 5, -1, 1), 0);
        body.velocity = transform.forward * speed + new Vector3(0, v.y, 0);
        drivetrain.wheelTireVelo = speed;
        bool ground = drivetrain.OnGround();
        if (axles != null)
            axles.frontAxle.leftWheel.onGroundDown = axles.frontAxle.rightWheel.onGroundDown =
                axles.rearAxle.leftWheel.onGroundDown = axles.rearAxle.rightWheel.onGroundDown = ground;
    }
}

public class Drivetrain : MonoBehaviour
{
    public float throttle;
    public float maxTorque = 100;
    public float wheelTireVelo;
    public bool OnGround() { return transform.position.y < 0.05f; }
}

[Serializable]
public class Wheel
{
    public bool onGroundDown = true;
}

[Serializable]
public class Axle
{
    public Wheel leftWheel = new Wheel();
    public Wheel rightWheel = new Wheel();
    public float brakeFrictionTorque = 100;
    public float handbrakeFrictionTorque = 100;
}

public class Axles : MonoBehaviour
{
    public Axle frontAxle = new Axle();
    public Axle rearAxle = new Axle();
}

public class SoundController : MonoBehaviour
{
    public void MuteAudio(bool mute) { }
}

public class CarCameras : MonoBehaviour
{
    public enum Cameras { }
}
