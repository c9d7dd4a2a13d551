using UnityEngine;

/// <summary>
/// The wheel models, indexed by rim.
/// </summary>
[CreateAssetMenu(menuName = ConstData.assetMenu + "Vehicle Tyre Data")]
public class VehicleTyreData : ScriptableObject
{
    public GameObject[] wheels;
}
