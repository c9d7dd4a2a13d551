/*
 * Smooths the accelerometer's x axis and writes it into Steer.wheelAngle each LateUpdate, which
 * runs after every Update, so it overrides the wheel's value for that frame.
 */
using UnityEngine;

public class Tilt : MonoBehaviour
{
    private float AccelerometerUpdateInterval;
    private float LowPassKernelSeconds = 0.5f;
    private float LowPassFilterFactor;
    private float LowPassValue;

    void Start()
    {
        AccelerometerUpdateInterval = 1.0f / 60.0f;
        LowPassFilterFactor = AccelerometerUpdateInterval / LowPassKernelSeconds;
        LowPassValue = Input.acceleration.x;
    }

    void LateUpdate()
    {
        Steer.wheelAngle = LowPassFilterAccelerometer();
    }

    private float LowPassFilterAccelerometer()
    {
        LowPassValue = Mathf.Lerp(LowPassValue, Input.acceleration.x, LowPassFilterFactor);
        // The factor (1/60)/0.5 is 1/30 per frame; an x of 0.5 held steady settles at -250.
        return -LowPassValue * 500;
    }
}
