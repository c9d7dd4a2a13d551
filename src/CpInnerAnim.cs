/*
 * Spins this object a full turn about Z every second, looping.
 */
using UnityEngine;

public class CpInnerAnim : MonoBehaviour
{
	void Start ()
	{
        LeanTween.rotateZ(this.gameObject, 360f, 1f).setLoopClamp();
    }
}
