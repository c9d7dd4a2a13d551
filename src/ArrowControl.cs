using UnityEngine;

/// <summary>
/// Static flags drive the wheel from UI buttons; left/right mean held, leftReturning/rightReturning
/// mean still returning to centre after release. Right turns the angle negative, as Steer does.
/// </summary>
public class ArrowControl : MonoBehaviour
{ 	
	public static bool left;
    public static bool leftReturning;
    public static bool right;
	public static bool rightReturning;

	void Start ()
	{
	    left = false;
        right = false;
	}

    void Update()
    {       
        // Held turns at 600 degrees per second, clamped to 200, so full lock takes a third of a
        // second.
        if (right)
        {
               Steer.wheelAngle-= Time.deltaTime * 600;
            if (Steer.wheelAngle < -200)
                Steer.wheelAngle = -200;
        }
        else if(!right && rightReturning)
        {
                Steer.wheelAngle += Time.deltaTime * 600;
            // Returning stops exactly at zero and clears the flag, so centring never overshoots to
            // the other side.
            if (Steer.wheelAngle > 0)
            {
                Steer.wheelAngle = 0;
                rightReturning = false;
            }
        }
         if (left)
        {
                Steer.wheelAngle += Time.deltaTime * 600;
            if (Steer.wheelAngle > 200)
                Steer.wheelAngle = 200;
        }
         else if(!left && leftReturning)
        {
                Steer.wheelAngle -= Time.deltaTime * 600;
            if(Steer.wheelAngle < 0)
            {
                Steer.wheelAngle = 0;
                leftReturning = false;
            }
        }
    }
}
