/*
 * Swings the assigned barrier to -80 degrees about Z over two seconds when a Player-tagged
 * collider enters this trigger, and back to 0 on exit.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
    public GameObject barrier;

    void OnTriggerEnter(Collider col)
    {
        if(col.gameObject.tag == "Player" && barrier != null)
        {
            LeanTween.rotateZ(barrier, -80, 2);
        }        
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.tag == "Player" && barrier != null)
        {
            LeanTween.rotateZ(barrier, 0, 2);
        }
    }
}
