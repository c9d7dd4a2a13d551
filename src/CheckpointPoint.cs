/*
 * Spins the checkpoint icon about the up axis and reports a player entry to
 * GameManager_.NextPoint; the next flag blocks further reports until the player leaves.
 */
using UnityEngine;

public class CheckpointPoint : MonoBehaviour {

  
    bool next;

    void Start()
    {
        next = true;
        LeanTween.rotateAround(this.gameObject, Vector3.up, 360, 2.5f).setLoopClamp();
    }
    
    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(Constants.playerTag))
        {
            if (next)
            {
                GameManager_.instance.NextPoint();
                next = false;
            }          
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag(Constants.playerTag))
        {
            next = true;
        }
    }
}
