/*
 * Draws an on-screen steering wheel with IMGUI and turns a one-finger drag on it into the shared
 * static wheelAngle, held within plus or minus maximumAngle degrees. While no finger holds the
 * wheel, the angle returns to zero at wheelFreeSpeed degrees per second. Tilt writes the same
 * static field, and other code can read it through GetAngle or directly.
 */
using UnityEngine;

public class Steer : MonoBehaviour
{
    public Texture2D wheelTexture;
    public float maximumAngle = 500f;
    public float wheelSize = 256f;
    public Vector2 deltaPivot = Vector2.zero;
    public static float wheelAngle;
    private int touchId = -1;
    private static bool wheelBeingHeld;

    private Rect wheelPosition;
    private Vector2 wheelCenter;
    private float wheelTempAngle;
    private static float wheelFreeSpeed = 500f;

    private void Start()
    {
        wheelBeingHeld = false;
        if (PlayerPrefs.GetInt("control") == 3)
        {
            // The wheel is a square a quarter of the screen width, 5 pixels above the bottom; on
            // 1920x1080 it is 480 pixels wide at x 1440, y 595 in GUI coordinates, which run
            // top-down.
            wheelPosition = new Rect(Screen.width - Screen.width / 4f, Screen.height - Screen.width / 4f - 5, Screen.width / 4f, Screen.width / 4f);    
        }
        else
        {
            wheelPosition = new Rect((Screen.width - Screen.width / 4f) * 0.01f, Screen.height - Screen.width / 4f - 5, Screen.width / 4f, Screen.width / 4f);
        }

        // Converts the rect's center to touch coordinates, which run bottom-up: for the example
        // above the center is (1680, 245).
        wheelCenter = new Vector2(wheelPosition.x + wheelPosition.width * 0.5f, Screen.height - wheelPosition.y - wheelPosition.height * 0.5f);
    }

    public float GetAngle()
    {
        return wheelAngle;
    }

    private void Update()
    {
        if (wheelBeingHeld)
        {
            Vector2 touchPos = Vector2.zero;
            foreach (Touch touch in Input.touches)
                if (touch.fingerId == touchId)
                {
                    touchPos = touch.position;
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        wheelBeingHeld = false;
                }
            // Vector2.Angle is unsigned, 0 to 180 degrees from straight up, so the side of the
            // center picks the sign and only the change since last frame is added; touches within
            // 20 pixels of the center move nothing but still reset the reference angle.
            float nowAngle = Vector2.Angle(Vector2.up, touchPos - wheelCenter);
            if (Vector2.Distance(touchPos, wheelCenter) > 20f)
            {
                if (touchPos.x > wheelCenter.x)
                    wheelAngle -= nowAngle - wheelTempAngle;
                else
                    wheelAngle += nowAngle - wheelTempAngle;
            }
            if (wheelAngle > maximumAngle)
                wheelAngle = maximumAngle;
            else
            {
                if (wheelAngle < -maximumAngle)
                    wheelAngle = -maximumAngle;
            }
            wheelTempAngle = nowAngle;    
        }
        else
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    if (wheelPosition.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y)))
                    {
                        wheelBeingHeld = true;
                        wheelTempAngle = Vector2.Angle(Vector2.up, touch.position - wheelCenter);
                        touchId = touch.fingerId;
                    }

                }
            }
            if (!Mathf.Approximately(0f, wheelAngle))
            {
                // Return step per frame: at 500 degrees per second and 0.02 s frames it is 10
                // degrees, so an angle of 6 is below one step and snaps to 0.
                float wheelFreeSpeedFrame = wheelFreeSpeed * Time.deltaTime;
                if (Mathf.Abs(wheelFreeSpeedFrame) > Mathf.Abs(wheelAngle))
                {
                    wheelAngle = 0f;
                    return;
                }
                if (wheelAngle > 0f)
                    wheelAngle -= wheelFreeSpeedFrame;
                else
                    wheelAngle += wheelFreeSpeedFrame;
            }
        }    
    }

    void OnGUI()
    {
        var savedMatrix = GUI.matrix;
        GUIUtility.RotateAroundPivot(-wheelAngle, wheelPosition.center + deltaPivot);
        GUI.DrawTexture(wheelPosition, wheelTexture);
        GUI.matrix = savedMatrix;
    }
}
