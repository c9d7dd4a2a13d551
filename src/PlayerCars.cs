using UnityEngine;
using EVP;

/// <summary>
/// The player's car prefabs, indexed by the owned car.
/// </summary>
public class PlayerCars : ScriptableObject
{
    public VehicleController[] cars;
}
