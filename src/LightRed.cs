/*
 * A player entering flags a red-light run, ending a career session, then the trigger destroys
 * itself.
 */
using UnityEngine;

public class LightRed : MonoBehaviour{
    

    
    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))
        {
            GameManager_.instance.isRedLight = true;   //isredlight true donerse oyun sonlanıyor kaybediyoruz.
            Destroy(this.gameObject);
        }
    }
}
