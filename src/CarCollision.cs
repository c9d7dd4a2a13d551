/*
 * In Career mode only, touching an obstacle or a traffic car sets the game manager's isCarHit
 * flag, which GameOverCareer turns into a crash loss.
 */
using UnityEngine;

public class CarCollision: MonoBehaviour
{ 

    void OnCollisionEnter(Collision col)
    {
        if(GameMode.gameType == GameMode.GameType.Career)
        {
             
                if (col.gameObject.CompareTag(Constants.obstacleTag) || col.gameObject.CompareTag(Constants.trafficCarTag))
                {
                    GameManager_.instance.isCarHit=true;
                }
                
            
        }
             
    }
      
  
}
