/*
 * Handles the main menu's mode and level buttons. Each one records the chosen game type in a
 * static field, sets the selected level on PersistentData where the mode needs it, and then loads
 * the game scene asynchronously. Career only slides the level list in, and a level button's
 * StartLevel starts the load later. Before the scene changes, LoadGame has Garage save and copy
 * the player state into PersistentData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

using System.Collections;

public class GameMode: MonoBehaviour {

	public enum GameType {Career, Checkpoint, Drift, Stunt};

	/// <summary>
	/// Static, so the choice outlives this menu object when the next scene loads.
	/// </summary>
	public static GameType gameType;

	string levelName;

	public void ModeCareer () {
		gameType = GameType.Career;	
		
		UIMenu.instance.gameModeText.text = "Select Level";

		Utilities.MoveOutScreenX (UIMenu.instance.selectMode, -800f);
		Utilities.MoveInScreenX (UIMenu.instance.levels);

		SoundManager.instance.PlayButtonSound ();
	}

	public void ModeCheckpoint() {
		gameType = GameType.Checkpoint;
		// Checkpoint mode skips level choice and starts at the highest unlocked checkpoint.
		PersistentData.instance.selectedLevel = Garage.instance.unlockedCheckpoint;
		SoundManager.instance.PlayButtonSound ();
		StartCoroutine (LoadGame ());
	}

	public void ModeDrift() {
		gameType = GameType.Drift;
		SoundManager.instance.PlayButtonSound ();
		StartCoroutine (LoadGame ());
	}

	public void ModeStunt() {
		gameType = GameType.Stunt;
		SoundManager.instance.PlayButtonSound ();
		StartCoroutine (LoadGame ());
	}

	public void RightLevels() {
		Utilities.MoveOutScreenX (UIMenu.instance.levelFirst, -1000f);
		Utilities.MoveInScreenX (UIMenu.instance.levelsSecond);

		SoundManager.instance.PlayButtonSound ();
	}

	public void LeftLevels() {
		Utilities.MoveOutScreenX (UIMenu.instance.levelsSecond, 1000f);
		Utilities.MoveInScreenX (UIMenu.instance.levelFirst);

		SoundManager.instance.PlayButtonSound ();
	}

	public void StartLevel () {
		levelName = gameObject.name;	

		// The level number is read from the clicked object's name, so "5" gives level 5; a name
		// that does not parse gives level 0.
		if (!int.TryParse(levelName, out PersistentData.instance.selectedLevel)) {
			PersistentData.instance.selectedLevel = 0;
		}

		StartCoroutine (LoadGame());
	}


	IEnumerator LoadGame() {
		UIMenu.instance.loading.SetActive (true);
		// Loads scene build index 1; the saves below run in the same frame, before the loop first
		// yields.
		AsyncOperation async = SceneManager.LoadSceneAsync (1);
		Garage.instance.Save ();
		Garage.instance.SaveCarData ();
		Garage.instance.SetPersistentData ();
		while (!async.isDone) {
			// Each frame the loading bar's fill follows the load's progress until it reports done.
			UIMenu.instance.loadingImg.fillAmount = async.progress;
			yield return new  WaitForEndOfFrame ();
		}
	}
}
