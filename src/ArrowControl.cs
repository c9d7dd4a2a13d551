using UnityEngine;

/// <summary>
/// Static flags drive the wheel from UI buttons; left/right mean held, left2/right2 mean still
/// returning to centre after release.
/// </summary>
public class ArrowControl : MonoBehaviour
{ 	
	public static bool right;
    public static bool right2;
    public static bool left;
	public static bool left2;

	void Start ()
	{
	    right = false;
        left = false;
	}

    void Update()
    {       
        // Held turns at 600 degrees per second, clamped to 200, so full lock takes a third of a
        // second.
        if (left)
        {
               Steer.wheelAngle-= Time.deltaTime * 600;
            if (Steer.wheelAngle < -200)
                Steer.wheelAngle = -200;
        }
        else if(!left && left2)
        {
                Steer.wheelAngle += Time.deltaTime * 600;
            // Returning stops exactly at zero and clears the flag, so centring never overshoots to
            // the other side.
            if (Steer.wheelAngle > 0)
            {
                Steer.wheelAngle = 0;
                left2 = false;
            }
        }
         if (right)
        {
                Steer.wheelAngle += Time.deltaTime * 600;
            if (Steer.wheelAngle > 200)
                Steer.wheelAngle = 200;
        }
         else if(!right && right2)
        {
                Steer.wheelAngle -= Time.deltaTime * 600;
            if(Steer.wheelAngle < 0)
            {
                Steer.wheelAngle = 0;
                right2 = false;
            }
        }
    }
}
