/*
 * Spawns the selected rim's wheel model at this transform when the scene starts, parents it here
 * and copies this object's local scale onto it. The index comes from
 * PersistentData.currentCarRimIndex and must be within vehicleTyre.wheels; Left wheels get the car
 * root's rotation plus 180 degrees about Y, while Right wheels use it unchanged.
 */
using UnityEngine;

public class VehicleTyre : MonoBehaviour
{
    public enum WheelRotation
    {
        Left,Right
    }

    public WheelRotation wheelRotation;
    public VehicleTyreData vehicleTyre;

    private Vector3 wheelRot;
    private int wheelIndex;

    void Start()
    {
        wheelIndex = PersistentData.instance.currentCarRimIndex;
        wheelRot = transform.root.eulerAngles;

        if (wheelRotation == WheelRotation.Left)
        {
            GameObject _tekerlek = Instantiate(vehicleTyre.wheels[wheelIndex], transform.position, Quaternion.Euler(wheelRot.x, wheelRot.y +180, wheelRot.z));

            _tekerlek.transform.parent = gameObject.transform;
            _tekerlek.transform.localScale = transform.localScale;
        }
        else
        {
            GameObject _tekerlek = Instantiate(vehicleTyre.wheels[wheelIndex], transform.position, Quaternion.Euler(wheelRot));

            _tekerlek.transform.parent = gameObject.transform;
            _tekerlek.transform.localScale = transform.localScale;
        }
    }
}
