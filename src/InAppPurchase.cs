/*
 * Applies completed store purchases by adding the bought amount of money or setting the ad-removal
 * flag, then saves game data and shows a confirmation.
 */
using UnityEngine;


public class InAppPurchase : MonoBehaviour {

	public void BoughtHighMoney () {
		Garage.instance.PlayerMoney += 750000;
		Garage.instance.Save ();
		UIMenu.instance.ShowPurchase ("Purchased 750,000");
	}

	public void BoughtMidMoney () {
		Garage.instance.PlayerMoney += 300000;
		Garage.instance.Save ();
		UIMenu.instance.ShowPurchase ("Purchased 300,000");
	}

	public void BoughtLowMoney () {
		Garage.instance.PlayerMoney += 150000;
		Garage.instance.Save ();
		UIMenu.instance.ShowPurchase ("Purchased 150,000");
	}

	public void BoughtRemoveAds () {
		// This field has no saving setter, so the Save call below is what stores it.
		Garage.instance.removedAds = true;
		Garage.instance.Save ();
		UIMenu.instance.ShowPurchase ("Removed Ads");
	}


}
