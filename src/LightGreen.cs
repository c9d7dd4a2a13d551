/*
 * A player entering adds one green light to the career score, then the trigger destroys itself so
 * it counts once.
 */
using UnityEngine;

public class LightGreen : MonoBehaviour
{ 

    
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))
        {
            GameManager_.instance.trafficLightCount++;     // renk yesil olursa yakaladığımız sayı artıyor.
            Destroy(this.gameObject);
        }
    }
    
}
