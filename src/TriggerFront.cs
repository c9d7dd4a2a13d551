/*
 * Keeps a flag that is true while a Player-tagged collider is inside this trigger; Start clears it
 * on scene load.
 */
using UnityEngine;

public class TriggerFront : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares this one flag.
    /// </summary>
    public static bool isColliding;

    private void Start()
    {
        isColliding = false;
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))
        {
            isColliding = true;
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag(Constants.playerTag))
        {
            isColliding = false;
        }
    }
}
