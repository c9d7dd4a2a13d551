using UnityEngine;

/// <summary>
/// On the player car: its two turn-signal lights, blinked by UIGame.
/// </summary>
public class VehicleVisualEffects : MonoBehaviour
{
    public static VehicleVisualEffects instance;

    public GameObject signalLeft, signalRight;

    private void Awake()
    {
        instance = this;
    }
}
