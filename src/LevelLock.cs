/*
 * Hides a level's lock icon and enables its button when the parent's name, read as a level number,
 * is within the unlocked career levels.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLock : MonoBehaviour {

	// Use this for initialization
	void Start () {
		int level = int.Parse(gameObject.transform.parent.name);
		if (level <= Garage.instance.unlockedCareer) {
			gameObject.SetActive (false);
			gameObject.transform.parent.GetComponent<Button> ().interactable = true;
		}
	}
}
