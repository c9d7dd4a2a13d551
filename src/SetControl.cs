/*
 * Reads the saved control scheme once at scene start and arranges the driving HUD for it, toggling
 * the steering-wheel and tilt objects and re-anchoring the buttons in btns. Each layout method
 * puts anchorMin, anchorMax and pivot on the same point, so anchoredPosition becomes a pixel
 * offset from that screen edge or corner. Steer reads the same "control" key to draw its wheel on
 * the matching side.
 */
using UnityEngine;

public class SetControl : MonoBehaviour
{
    [Tooltip("0:gas_brake, 1:handbrake, 2:vites, 3:signal, 4:arrow")]
    public RectTransform[] btns;
    public GameObject steerScript, tiltScript, gasObject;
    private void Start()
    {
        // A missing key reads as 0; 3 gives right-side steering, 2 arrows, 1 tilt, and 0 or any
        // other value gives left-side steering.
        int control = PlayerPrefs.GetInt("control");
        
        if (control == 3)
        {
            RightSteering();
        }
        else if (control == 2)
        {
           Arrow();
        }
        else if (control == 1)
        {
            Tilt();
        }
        else
        {
            LeftSteering();
        }
    }

    /// <summary>
    /// The wheel is on the left here, so gas/brake go to the bottom-right corner, handbrake and
    /// gear to the right edge, and the signal button to the left edge.
    /// </summary>
    void LeftSteering()
    {
        tiltScript.SetActive(false);
        steerScript.SetActive(true);
        btns[4].gameObject.SetActive(false);
        
        btns[0].anchorMin = new Vector2(1, 0);
        btns[0].anchorMax = new Vector2(1, 0);
        btns[0].pivot = new Vector2(1, 0);
        // With anchor and pivot at (1,0), offset (0,0) puts the button's bottom-right corner
        // exactly on the canvas's bottom-right corner.
        btns[0].anchoredPosition=new Vector2(0, 0);
        
        btns[1].anchorMin = new Vector2(1, .5f);
        btns[1].anchorMax = new Vector2(1, .5f);
        btns[1].pivot = new Vector2(1, .5f);
        btns[1].anchoredPosition=new Vector2(-110, -10);        
        
        btns[2].anchorMin = new Vector2(1, .5f);
        btns[2].anchorMax = new Vector2(1, .5f);
        btns[2].pivot = new Vector2(1, .5f);
        btns[2].anchoredPosition=new Vector2(0, 0);

        btns[3].anchorMin = new Vector2(0, .5f);
        btns[3].anchorMax = new Vector2(0, .5f);
        btns[3].pivot = new Vector2(0, .5f);
        btns[3].anchoredPosition=new Vector2(0, -5);
    }

    /// <summary>
    /// Mirror of LeftSteering: the pedal, handbrake and gear buttons move to the left side, and the
    /// signal button to the right edge, away from the wheel Steer draws on the right in this mode.
    /// </summary>
    void RightSteering()
    {
        tiltScript.SetActive(false);
        steerScript.SetActive(true);
        btns[4].gameObject.SetActive(false);
        
        btns[0].anchorMin = new Vector2(0, 0);
        btns[0].anchorMax = new Vector2(0, 0);
        btns[0].pivot = new Vector2(0, 0);
        // Offset 245 moves gas/brake rightward from the bottom-left corner.
        btns[0].anchoredPosition=new Vector2(245, 0);

        btns[1].anchorMin = new Vector2(0, .5f);
        btns[1].anchorMax = new Vector2(0, .5f);
        btns[1].pivot = new Vector2(0, .5f);
        btns[1].anchoredPosition=new Vector2(110, -10);

        btns[2].anchorMin = new Vector2(0, .5f);
        btns[2].anchorMax = new Vector2(0, .5f);
        btns[2].pivot = new Vector2(0, .5f);
        btns[2].anchoredPosition=new Vector2(90, 0);

        btns[3].anchorMin = new Vector2(1, .5f);
        btns[3].anchorMax = new Vector2(1, .5f);
        btns[3].pivot = new Vector2(1, .5f);
        btns[3].anchoredPosition=new Vector2(-200, -5);
    }
    
    /// <summary>
    /// Tilt mode also hides gasObject; nothing in this class turns it back on.
    /// </summary>
    void Tilt()
    {
        steerScript.SetActive(false);
        tiltScript.SetActive(true);
        gasObject.SetActive(false);
        btns[4].gameObject.SetActive(false);

        btns[0].anchorMin = new Vector2(0, 0);
        btns[0].anchorMax = new Vector2(0, 0);
        btns[0].pivot = new Vector2(0, 0);
        btns[0].anchoredPosition=new Vector2(245, 0);

        btns[1].anchorMin = new Vector2(1, .5f);
        btns[1].anchorMax = new Vector2(1, .5f);
        btns[1].pivot = new Vector2(1, .5f);
        btns[1].anchoredPosition=new Vector2(-110, -10);

        btns[2].anchorMin = new Vector2(1, .5f);
        btns[2].anchorMax = new Vector2(1, .5f);
        btns[2].pivot = new Vector2(1, .5f);
        btns[2].anchoredPosition=new Vector2(0, 0);       
        
        btns[3].anchorMin = new Vector2(0, .5f);
        btns[3].anchorMax = new Vector2(0, .5f);
        btns[3].pivot = new Vector2(0, .5f);
        btns[3].anchoredPosition=new Vector2(0, -30);
    }

    /// <summary>
    /// Arrow mode is the only one that shows btns[4]; it keeps the left-steering placement except
    /// for the signal button's vertical offset.
    /// </summary>
    void Arrow()
    {
        steerScript.SetActive(false);
        tiltScript.SetActive(false);
        btns[4].gameObject.SetActive(true);

        btns[0].anchorMin = new Vector2(1, 0);
        btns[0].anchorMax = new Vector2(1, 0);
        btns[0].pivot = new Vector2(1, 0);
        btns[0].anchoredPosition=new Vector2(0, 0);

        btns[1].anchorMin = new Vector2(1, .5f);
        btns[1].anchorMax = new Vector2(1, .5f);
        btns[1].pivot = new Vector2(1, .5f);
        btns[1].anchoredPosition=new Vector2(-110, -10);

        btns[2].anchorMin = new Vector2(1, .5f);
        btns[2].anchorMax = new Vector2(1, .5f);
        btns[2].pivot = new Vector2(1, .5f);
        btns[2].anchoredPosition=new Vector2(0, 0);       
        
        btns[3].anchorMin = new Vector2(0, .5f);
        btns[3].anchorMax = new Vector2(0, .5f);
        btns[3].pivot = new Vector2(0, .5f);
        btns[3].anchoredPosition=new Vector2(0, -50);
    }
}
