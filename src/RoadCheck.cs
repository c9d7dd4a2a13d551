/*
 * A player entering sets isOutOfRoad, which ends a career session as out of the road.
 */
using UnityEngine;

public class RoadCheck : MonoBehaviour
{ 
    
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))
        {
            GameManager_.instance.isOutOfRoad = true;
        }


    }
}
