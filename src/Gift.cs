/*
 * Runs the menu's gift panel: one-time rewards for opening the social pages, a rewarded video, and
 * an occasional ad at menu start. Rewards are added through Garage.PlayerMoney, which saves them.
 * PlayerPrefs flags record which social rewards were claimed, and the gift button shakes when
 * either is unclaimed.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using System.Collections;

public class Gift : MonoBehaviour {

	private int randomNumber;

	string fbLink      = "https://www.facebook.com/examplepage";
	string ytLink      = "https://www.youtube.com/channel/EXAMPLE_CHANNEL_ID/videos";

	void Start () {
		// fb & yt gift
		randomNumber = Random.Range (0, 9);
		if (PlayerPrefs.GetInt ("facebook", 0) != 0) {
			ShowTick (UIMenu.instance.facebookBtn, UIMenu.instance.facebookTick);
		}

		if (PlayerPrefs.GetInt ("youtube", 0) != 0) {
			ShowTick (UIMenu.instance.youtubeBtn, UIMenu.instance.youtubeTick);
		}

		if (PlayerPrefs.GetInt ("facebook", 0) == 0 || PlayerPrefs.GetInt ("youtube", 0) == 0) {
			// First shake after 1 s, then one every 4 s.
			InvokeRepeating ("ShakeButton", 1, 4f);
		}

		if (!Garage.instance.removedAds && randomNumber == 3) {
			Advertisement.Show ();
		}
	}

	public void Facebook () {
		
		if (PlayerPrefs.GetInt ("facebook", 0) != 0) {
			Application.OpenURL (fbLink);

		} else {
			Application.OpenURL (fbLink);
			// The flag is set at once, so a second tap only opens the page; the tick and the 2000
			// reward follow after two seconds.
			StartCoroutine (Wait (UIMenu.instance.facebookBtn, UIMenu.instance.facebookTick));
			PlayerPrefs.SetInt ("facebook", 1);
		}

	}

	public void Youtube () {
		
		if (PlayerPrefs.GetInt ("youtube", 0) != 0) {
			Application.OpenURL (ytLink);
		} else {
			Application.OpenURL (ytLink);
			StartCoroutine (Wait (UIMenu.instance.youtubeBtn, UIMenu.instance.youtubeTick));
			PlayerPrefs.SetInt ("youtube", 1);
		}
	}

	public void ShowRewardedVideo ()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;

		Advertisement.Show ("rewardedVideo", options);
	}

	void HandleShowResult (ShowResult result)
	{
		// Only a finished video pays 1000; a skipped or failed one pays nothing.
		if (result == ShowResult.Finished)
		{
			Garage.instance.PlayerMoney += 1000;
		}
	}

	void ShakeButton () {
		// Tilts left, then right, then back to level over 0.75 s, timed in real time rather than
		// scaled game time.
		LeanTween.rotateZ (UIMenu.instance.giftButton, -20f, 0.3f).setUseEstimatedTime (true);
		LeanTween.rotateZ (UIMenu.instance.giftButton, 20f, 0.3f).setDelay (0.3f).setUseEstimatedTime (true);
		LeanTween.rotateZ (UIMenu.instance.giftButton, 0, 0.15f).setDelay (0.6f).setUseEstimatedTime (true);
	}

	IEnumerator Wait (GameObject btn, GameObject tick) {
		yield return new WaitForSeconds (2f);
		ShowTick (btn, tick);
		Garage.instance.PlayerMoney += 2000;
	}

	void ShowTick (GameObject btn, GameObject tick) {
		btn.SetActive (false);
		tick.SetActive (true);
	}
}
