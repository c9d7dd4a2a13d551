// Stand-in for the vehicle physics asset (EVP): no physics; the input is kept in static fields,
// ResetCar stops the car and sets it upright, and the audio keeps whether the signal sound plays.
using UnityEngine;

namespace EVP
{
    public class VehicleController : MonoBehaviour { }

    public class VehicleStandardInput : MonoBehaviour
    {
        public static float gas, gasBack, brake, handbrake;

        public void ResetCar()
        {
            GetComponent<Rigidbody>().velocity = Vector3.zero;
            transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y, 0f);
        }
    }

    public class VehicleAudio : MonoBehaviour
    {
        public bool signalPlaying;
        public void PlaySignalSound() => signalPlaying = true;
        public void StopSignalSound() => signalPlaying = false;
    }
}
