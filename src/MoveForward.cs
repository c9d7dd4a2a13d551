/*
 * One-shot hint trigger: the player's first entry shows the forward prompt, and the player leaving
 * hides it and destroys the trigger.
 */
using UnityEngine;



public class MoveForward : MonoBehaviour {

   
    /// <summary>
    /// Blocks a repeat prompt if entry fires again before the exit.
    /// </summary>
    private bool once=true;
    void Start()

    {
        once = true;
       
    }

    void OnTriggerEnter(Collider col)
    {

        if (col.gameObject.CompareTag(Constants.playerTag)&&once==true)

        {
            

            UIGame.instance.MoveForwardOn();
            once = false;

        }
        
    }
    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))

        {
            
            UIGame.instance.MoveForwardOff();
            Destroy(this.gameObject);
        
        
        }
        
        
    }

}
