/*
 * One-shot hint trigger: the player's first entry shows the side prompt with false, and the player
 * leaving hides it and destroys the trigger.
 */
using UnityEngine;

public class MoveRight : MonoBehaviour
{

    /// <summary>
    /// Blocks a repeat prompt on a second entry.
    /// </summary>
    private bool once = true;
    void Start()
    {
        once = true;
        
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.CompareTag(Constants.playerTag)&&once==true)

        {
           
            UIGame.instance.MoveRightLeftOn(false);
            once = false;

        }

    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))

        {
            
            UIGame.instance.MoveRightLeftOff();
            Destroy(this.gameObject);


        }


    }
}
