using UnityEngine;

/// <summary>
/// Has no behaviour. Start is empty.
/// </summary>
public class InitAdmob : MonoBehaviour {
	// Use this for initialization
	public void Start () {
	}
}
