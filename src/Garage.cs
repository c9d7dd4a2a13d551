/*
 * Runs the garage menu: it loads saved player and car data, shows one car at a time with its rims
 * and colour, and handles buying cars, rims and colours with in-game money. Browsing follows
 * carOrder, and carIndex, carOrderIndex and buyPartIndex together decide which car is shown and
 * what the buy button purchases. Purchases go through a confirmation pop-up whose button handlers
 * are rewired each time it opens. A successful purchase updates the CarData slot, saves car data
 * and lowers PlayerMoney, whose setter saves game data. When a save file is missing, Load migrates
 * older PlayerPrefs values once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;


using BayatGames.SaveGameFree;

public class Garage : MonoBehaviour {

	/// <summary>
	/// Shared access point for the other menu scripts; the first Garage to run Awake claims it.
	/// </summary>
	public static Garage instance = null;

	public GameObject[] cars;
	public CarData carData;
	public VehicleTyreData tyreData;

	/// <summary>
	/// ownedCarIndex is the car taken into play and carIndex is the one on display. The unlock
	/// counters start at 1 and Load overwrites them.
	/// </summary>
	[HideInInspector]
	public int ownedCarIndex, carIndex, unlockedCareer = 1, unlockedCheckpoint = 1;

	[HideInInspector]
	public bool removedAds;

	/// <summary>
	/// Browse order as car indices. Each of 0–9 appears once, so stepping through the positions
	/// shows every car.
	/// </summary>
	int[] carOrder = new int[]{ 0, 1, 2, 7, 8, 3, 4, 5, 6, 9 };

	/// <summary>
	/// Four inactive copies of every wheel prefab, one array per wheel position, filled by
	/// InstantiateTyres.
	/// </summary>
	GameObject[] fr, fl, rr, rl;

	GameData gameData;

	GameObject carContainer, currentCar;
	Transform frTransform, flTransform, rrTransform, rlTransform;

	/// <summary>
	/// carOrderIndex is carIndex's position in carOrder. currentRimIndex and currentColorIndex hold
	/// the last previewed parts, which the buy methods price and unlock.
	/// </summary>
	int carOrderIndex;
	int rimIndex, currentRimIndex, colorIndex, currentColorIndex, buyPartIndex;

	int playerMoney;

	/// <summary>
	/// Every assignment refreshes the money label and saves game data. It plays the down animation
	/// when the amount drops and the up one otherwise, including when the amount is unchanged.
	/// </summary>
	public int PlayerMoney {
		get {
			return playerMoney;
		}
		set {
			int oldPlayerMoney = playerMoney;
			playerMoney = value;
			UIMenu.instance.moneyText.text = string.Format("{0:n0}", playerMoney);
			if (playerMoney < oldPlayerMoney) {
				Utilities.MoneyTextAnimDown (UIMenu.instance.moneyText);
			} else {
				Utilities.MoneyTextAnimUp (UIMenu.instance.moneyText);
			}
			Save ();
		}
	}

	void Awake () {

		if (instance == null) {
			instance = this;
		} else {
			Destroy (gameObject);
		}

		// Load runs here so that money, unlocks and car slots are ready before Start uses them.
		Load ();
	}


	void Start () {
	
		// The cars' shared parent also holds the spawned wheel copies.
		carContainer = cars [0].transform.parent.gameObject;

		// current car index
		carIndex = ownedCarIndex;
		// Lets the first Next or Previous press step from the shown car's place in carOrder.
		carOrderIndex = SetOrderIndex (carIndex);
		buyPartIndex = 0;

		// show car
		cars [carIndex].SetActive (true);
		// The wheel copies must exist before UpdateCurrentCarValues places them.
		InstantiateTyres ();

		// Looked up while the buy objects are still active; UpdateCurrentCarValues may hide them.
		buyColorText = UIMenu.instance.buyColorObject.GetComponentInChildren<Text>();
		buyRimText = UIMenu.instance.buyRimObject.GetComponentInChildren<Text>();

		// set car
		UpdateCurrentCarValues (carIndex);

		// Written directly rather than through PlayerMoney, so startup plays no animation and does
		// not save.
		UIMenu.instance.moneyText.text = string.Format("{0:n0}", playerMoney);
	}

	/// <summary>
	/// Because carOrder holds each value once, item visits every position. It returns the position
	/// whose entry equals i, so i = 7 gives 3; it returns 0 when i is not found.
	/// </summary>
	int SetOrderIndex(int i){
		int returnIndex = 0;
		foreach (int item in carOrder) {
			if (carOrder [item] == i) {
				returnIndex = item;
				break;
			}
		}
		return returnIndex;
	}

	public void Rim (){

		Utilities.MoveOutScreenY (UIMenu.instance.colorButtons, -70f);
		Utilities.MoveInScreenY (UIMenu.instance.rimButtons);
		// 0 makes BuySomething target rims while this row is shown.
		buyPartIndex = 0;
		UIMenu.instance.buyColorObject.SetActive (false);
		SoundManager.instance.PlayButtonSound ();
	}

	public void Colors (){

		Utilities.MoveOutScreenY (UIMenu.instance.rimButtons, -70f);
		Utilities.MoveInScreenY (UIMenu.instance.colorButtons);
		// 1 makes BuySomething target colours while this row is shown.
		buyPartIndex = 1;
		UIMenu.instance.buyRimObject.SetActive (false);
		SoundManager.instance.PlayButtonSound ();
	}
		
	/// <summary>
	/// Previews the rim on the car even when it is not owned. Only owned rims are written to the slot
	/// as the selection.
	/// </summary>
	public void SelectRim(int rim) {

		Utilities.SetTyreTransform (rim, rr, fr, fl, rl, rrTransform, frTransform, flTransform, rlTransform);
		Utilities.SelectRim (rim, UIMenu.instance.rimBox);
		// An owned rim becomes the car's stored choice. Otherwise the buy button shows this rim's
		// price and BuySomething is set to buy a rim.
		if (CheckIfOwnedRim(carIndex, rim)) {
			carData.carDataSlots [carIndex].rimIndex = (byte)rim;
			UIMenu.instance.buyRimObject.SetActive (false);
		} else {
			buyPartIndex = 0;
			UIMenu.instance.buyRimObject.SetActive (true);
			buyRimText.text = string.Format ("{0:n0}", carData.rimPrices [rim]);
		}
		// Kept in both cases so that BuyRim and BoughtRim act on the last previewed rim.
		currentRimIndex = rim;
	}

	/// <summary>
	/// Applies the colour to the car's shared material as a preview. Only owned colours are stored in
	/// the slot.
	/// </summary>
	public void SelectColor(int color) {

		Utilities.SelectColor (color, carData.carFeatures[carIndex].carMaterial, UIMenu.instance.colorBox);
		if (CheckIfOwnedColor(carIndex, color)) {
			carData.carDataSlots [carIndex].colorIndex = (byte)color;
			UIMenu.instance.buyColorObject.SetActive (false);
		} else {
			buyPartIndex = 1;
			UIMenu.instance.buyColorObject.SetActive (true);
			// Every colour costs the same colorPrice, whereas rims are priced one by one.
			buyColorText.text = string.Format ("{0:n0}", carData.colorPrice);
		}
		currentColorIndex = color;
	}

	public void BuyRim() {
		BuyObject(carData.rimPrices [currentRimIndex], 0);
	}

	public void BuyColor() {
		BuyObject(carData.colorPrice, 1);
	}

	public void BuyCar() {
		BuyObject(carData.carFeatures [carIndex].carPrice, 2);
	}

	/// <summary>
	/// Dispatches by buyPartIndex: 0 rim, 1 colour, 2 car.
	/// </summary>
	public void BuySomething() {
		switch (buyPartIndex) {
		case 0:
			BuyObject(carData.rimPrices [currentRimIndex], 0);
			break;

		case 1:
			BuyObject(carData.colorPrice, 1);
			break;

		case 2:
			BuyObject(carData.carFeatures [carIndex].carPrice, 2);
			break;
		default:
			break;
		}
	}

	public void NextCar(){
		// Browsing makes a car purchase the default. SelectRim or SelectColor in
		// UpdateCurrentCarValues switch it back to a part when the car's stored rim or colour is
		// not owned.
		buyPartIndex = 2;
		cars [carIndex].SetActive (false);
		carOrderIndex++;
		// Wraps past the end: from position 9 the next press goes to position 0 (car 0), and from
		// position 2 (car 2) it goes to position 3 (car 7).
		if (carOrderIndex >= carOrder.Length) {
			carOrderIndex = 0;
		}
		carIndex = carOrder [carOrderIndex];
		cars [carIndex].SetActive (true);
		UpdateCurrentCarValues (carIndex);
		SoundManager.instance.PlayButtonSound ();
	}

	public void PreviousCar(){
		buyPartIndex = 2;
		cars [carIndex].SetActive (false);
		carOrderIndex--;
		// Wraps below zero to the last position, which holds car 9.
		if (carOrderIndex < 0) {
			carOrderIndex = carOrder.Length - 1;
		}
		carIndex = carOrder [carOrderIndex];
		cars [carIndex].SetActive (true);
		UpdateCurrentCarValues (carIndex);
		SoundManager.instance.PlayButtonSound ();
	}

	void InstantiateTyres() {
		fr = new GameObject[tyreData.wheels.Length];
		fl = new GameObject[tyreData.wheels.Length];
		rr = new GameObject[tyreData.wheels.Length];
		rl = new GameObject[tyreData.wheels.Length];

		// Each wheel prefab is instantiated four times, once per wheel position, and every copy
		// starts inactive and parented under the car container.
		for (int i = 0; i < tyreData.wheels.Length; i++) {
			fr [i] = Instantiate (tyreData.wheels[i], Vector3.zero
				, Quaternion.identity);
			fl [i] = Instantiate (tyreData.wheels[i], Vector3.zero
				, Quaternion.identity);
			rr [i] = Instantiate (tyreData.wheels[i], Vector3.zero
				, Quaternion.identity);
			rl [i] = Instantiate (tyreData.wheels[i], Vector3.zero
				, Quaternion.identity);

			fr [i].SetActive (false);
			fl [i].SetActive (false);
			rr [i].SetActive (false);
			rl [i].SetActive (false);

			fr [i].transform.parent = carContainer.transform;
			fl [i].transform.parent = carContainer.transform;
			rr [i].transform.parent = carContainer.transform;
			rl [i].transform.parent = carContainer.transform;
		}
	}

	void ChangeTyreTransform (GameObject go){
		// Takes the car's MenuTyre children in hierarchy order as front-right, front-left,
		// rear-right and rear-left, so each car needs at least four of them in that order.
		frTransform = go.GetComponentsInChildren<MenuTyre> ()[0].GetComponent<Transform>();
		flTransform = go.GetComponentsInChildren<MenuTyre> ()[1].GetComponent<Transform>();
		rrTransform = go.GetComponentsInChildren<MenuTyre> ()[2].GetComponent<Transform>();
		rlTransform = go.GetComponentsInChildren<MenuTyre> ()[3].GetComponent<Transform>();
	}

	void UpdateCurrentCarValues(int index){

		// get current car stats from array
		rimIndex = carData.carDataSlots [index].rimIndex;
		colorIndex = carData.carDataSlots [index].colorIndex;

		currentCar = cars [index];
		ChangeTyreTransform (currentCar);

		// set current car values
		Utilities.SetTyreTransform (rimIndex, rr, fr, fl, rl, rrTransform, frTransform, flTransform, rlTransform);
		// Selecting the stored parts applies them to the model; for parts that are owned it also
		// hides their buy buttons.
		SelectRim (rimIndex);
		SelectColor (colorIndex);
		// Lock icons cover parts from index 1 up, so part 0 has no lock.
		CheckRimLocks (UIMenu.instance.rimLocks);
		CheckColorLocks (UIMenu.instance.colorLocks);
		// Showing an owned car makes it the car taken into play, so browsing alone changes the
		// selection.
		if (CheckIfOwnedCar (carIndex)) {
			UIMenu.instance.buyButtonObject.SetActive (false);
			UIMenu.instance.garageDown.gameObject.SetActive (true);
			ownedCarIndex = carIndex;
		} else {
			UIMenu.instance.buyButtonObject.SetActive (true);
			UIMenu.instance.garageDown.gameObject.SetActive (false);
			UIMenu.instance.carPriceText.text = string.Format("{0:n0}", carData.carFeatures[index].carPrice);
		}
	}

	/// <summary>
	/// Brings the display back to the owned car, for example after browsing to a locked one, and
	/// resets carOrderIndex so browsing resumes from it.
	/// </summary>
	public void UpdateCurrentCarAtMenu() {
		if (carIndex != ownedCarIndex) {
			cars [carIndex].SetActive (false);
			cars [ownedCarIndex].SetActive (true);
			carIndex = ownedCarIndex;
			carOrderIndex = SetOrderIndex (carIndex);
			UpdateCurrentCarValues (carIndex);
		} else {
			UpdateCurrentCarValues (ownedCarIndex);
		}
	}

	bool CheckIfOwnedRim (int carIndex, int partIndex) {
		return carData.carDataSlots [carIndex].rims [partIndex];
	}

	bool CheckIfOwnedColor(int carIndex, int partIndex) {
		return carData.carDataSlots [carIndex].colors [partIndex];
	}

	bool CheckIfOwnedCar(int carIndex) {
		return carData.carDataSlots [carIndex].carUnlocked;
	}

	/// <summary>
	/// Lock i stands for part i + 1: it is hidden when that part is owned and shown otherwise.
	/// </summary>
	void CheckRimLocks(GameObject[] arr) {
		for (int i = 0; i < arr.Length; i++) {
			if (CheckIfOwnedRim(carIndex, i + 1)) {
				arr[i].SetActive (false);
			} else {
				arr[i].SetActive (true);
			}
		}
	}

	void CheckColorLocks(GameObject[] arr) {
		for (int i = 0; i < arr.Length; i++) {
			if (CheckIfOwnedColor(carIndex, i + 1)) {
				arr[i].SetActive (false);
			} else {
				arr[i].SetActive (true);
			}
		}
	}

	/// <summary>
	/// Opens pop-up 5 as a confirmation. The confirm handler captures price and partType and uses
	/// them only when it is pressed.
	/// </summary>
	void BuyObject(int price, int partType) {
		Utilities.FadeInImage (UIMenu.instance.blackBackground);
		Utilities.MoveInScreenX (UIMenu.instance.popUps [5]);
		SoundManager.instance.PlayButtonSound ();

		// By their order under the pop-up, button 0 acts as confirm and button 1 as cancel.
		Button button = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Button> () [0];
		// Clearing first keeps handlers from earlier openings, including the store prompt's, from
		// firing along with this one.
		button.onClick.RemoveAllListeners ();
		button.onClick.AddListener (delegate {
			// A price equal to the balance is allowed, so 5000 against 5000 leaves 0.
			if (PlayerMoney >= price) {
				switch (partType) {
				case 0:
					BoughtRim();
					break;
				case 1:
					BoughtColor();
					break;
				case 2:
					BoughtCar();
					break;
				default:
					break;
				}
				// The part is unlocked and car data saved before the money is taken. The
				// PlayerMoney setter then saves game data, including an ownedCarIndex that
				// BoughtCar may have changed.
				PlayerMoney -= price;
				UIMenu.instance.moneyText.text = string.Format ("{0:n0}", PlayerMoney);
				Utilities.FadeOutImage (UIMenu.instance.blackBackground);
				Utilities.MoveOutScreenX (UIMenu.instance.popUps [5], 800f);
				SoundManager.instance.PlayButtonSound ();
			} else {
				// Only rewires and relabels the open pop-up, which stays on screen.
				GoToStorePopUp();
			}
		});

		Button button2 = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Button> () [1];
		button2.onClick.RemoveAllListeners ();
		button2.onClick.AddListener (delegate {
			Utilities.FadeOutImage (UIMenu.instance.blackBackground);
			Utilities.MoveOutScreenX (UIMenu.instance.popUps [5], 800f);
			SoundManager.instance.PlayButtonSound ();
		});

		Text text = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Text> () [0];
		text.text = string.Format("Do you want to buy this for <color=#00ff00ff> {0:n0} </color> ?", price);
	}

	/// <summary>
	/// Turns the same pop-up into a not-enough-money prompt. Confirm moves to pop-up 3 and leaves
	/// the dark background in place, while cancel closes as before.
	/// </summary>
	void GoToStorePopUp() {
		Button button = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Button> () [0];
		button.onClick.RemoveAllListeners ();
		button.onClick.AddListener (delegate {
			Utilities.MoveInScreenX (UIMenu.instance.popUps [3]);
			Utilities.MoveOutScreenX (UIMenu.instance.popUps [5], 800f);
			SoundManager.instance.PlayButtonSound ();
		});

		Button button2 = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Button> () [1];
		button2.onClick.RemoveAllListeners ();
		button2.onClick.AddListener (delegate {
			Utilities.FadeOutImage (UIMenu.instance.blackBackground);
			Utilities.MoveOutScreenX (UIMenu.instance.popUps [5], 800f);
			SoundManager.instance.PlayButtonSound ();
		});

		Text text = UIMenu.instance.popUps [5].gameObject.GetComponentsInChildren<Text> () [0];
		text.text = "<color=#FF0000FF> Not Enough Money! </color> \nDo you want to go to store?";
	}

	void BoughtRim() {
		// Uses currentRimIndex - 1 because lock i covers rim i + 1, so rim 3 hides rimLocks[2].
		UIMenu.instance.rimLocks[currentRimIndex-1].SetActive(false);
		// The rim becomes both owned and the car's stored choice.
		carData.carDataSlots [carIndex].rimIndex = (byte)currentRimIndex;
		carData.carDataSlots[carIndex].rims[currentRimIndex] = true;
		SaveCarData ();
	}

	void BoughtColor() {
		// Same offset as rims: colour 4 hides colorLocks[3].
		UIMenu.instance.colorLocks[currentColorIndex-1].SetActive(false);
		carData.carDataSlots [carIndex].colorIndex = (byte)currentColorIndex;
		carData.carDataSlots[carIndex].colors[currentColorIndex] = true;
		SaveCarData ();
	}

	void BoughtCar() {
		UIMenu.instance.buyButtonObject.SetActive(false);
		UIMenu.instance.garageDown.gameObject.SetActive (true);
		carData.carDataSlots[carIndex].carUnlocked = true;
		// Makes the bought car the one taken into play.
		ownedCarIndex = carIndex;
		SaveCarData ();
	}

	public void SetPersistentData() {
		// Passes the owned car's stored rim and colour, not those of the car on display.
		PersistentData.instance.SetDatas (playerMoney, ownedCarIndex,
			carData.carDataSlots[ownedCarIndex].rimIndex, 
			carData.carDataSlots[ownedCarIndex].colorIndex, 
			unlockedCareer,
			unlockedCheckpoint,
			removedAds);
	}

	/// <summary>
	/// Set in Start from the buy objects.
	/// </summary>
	Text buyColorText, buyRimText;

	public void SaveCarData() {
		// Encode and EncodePassword are static SaveGame settings, so they are set again before
		// each save.
		SaveGame.Encode = true;
		SaveGame.EncodePassword = Constants.encodePassword;
		SaveGame.Save (Constants.carDataFile, carData.carDataSlots);
	}

	public void Save() {

		SaveGame.Encode = true;
		SaveGame.EncodePassword = Constants.encodePassword;

		// A fresh snapshot of the current fields is built on each call, with the owned car index
		// stored as a byte.
		gameData = new GameData();

		gameData.ownedCarIndex = (byte)ownedCarIndex;	
		gameData.playerMoney = playerMoney;
		gameData.isRemovedAds = removedAds;
		gameData.unlockedCareer = unlockedCareer;
		gameData.unlockedCheckpoint = unlockedCheckpoint;

		SaveGame.Save (Constants.gameDataFile, gameData);

	}

	public void Load() {

		SaveGame.Encode = true;
		SaveGame.EncodePassword = Constants.encodePassword;

		// Car Data
		if (SaveGame.Exists (Constants.carDataFile))
		{
			// Car data exists, load it
			CarDataSlots[] loaded = SaveGame.Load<CarDataSlots[]> (Constants.carDataFile, carData.carDataSlots, Constants.encodePassword);

			// If we updated the car list with more cars
			if (carData.carDataSlots.Length > loaded.Length) {
				// A shorter save fills only the leading slots and the configured defaults stay for
				// the rest: 7 saved slots and 10 configured ones leave cars 7–9 at their defaults.
				// A save of equal or greater length replaces the array.
				for (int i = 0; i < loaded.Length; i++) {
					carData.carDataSlots [i] = loaded [i];
				}
			} else {
				carData.carDataSlots = loaded;
			}

		} else {
			// Car data does not exist, restore from PlayerPrefs
			RestoreOldCarData();

		}

		// Game Data
		if (SaveGame.Exists (Constants.gameDataFile))
		{
			// Game data exists, load it
			gameData = SaveGame.Load<GameData> (Constants.gameDataFile, new GameData(), Constants.encodePassword);
			// Loaded values go straight to the fields, so no save or money animation runs.
			ownedCarIndex = gameData.ownedCarIndex;	
			playerMoney = gameData.playerMoney;
			removedAds = gameData.isRemovedAds;
			unlockedCareer = gameData.unlockedCareer;
			unlockedCheckpoint = gameData.unlockedCheckpoint;

		} else {
			// Game data does not exist, restore from PlayerPrefs

			playerMoney = 0;
			removedAds = false;
			ownedCarIndex = 0;
			unlockedCareer = 1;
			unlockedCheckpoint = 1;

			// If the restore key is already set, the defaults above stay and nothing is saved
			// here.
			RestoreOldGameData ();

		}
	}

	void RestoreOldGameData() {
		// The restore key is set before reading, so migration runs at most once; what it reads is
		// saved at once.
		if (!PlayerPrefs.HasKey (Constants.gameRestoreKey)) {
			PlayerPrefs.SetInt (Constants.gameRestoreKey, 1);
	
			// Missing old keys read as 0.
			playerMoney = PlayerPrefs.GetInt ("money", 0);

			ownedCarIndex = PlayerPrefs.GetInt ("car", 0);	

			Save ();

		}
	}

	void RestoreOldCarData() {

		// Runs under its own restore key and is only reached when the car data file is missing.
		if (!PlayerPrefs.HasKey (Constants.carRestoreKey)) {
			PlayerPrefs.SetInt (Constants.carRestoreKey, 1);

			// Only cars 0–6 are read from PlayerPrefs; the other slots keep their configured
			// values.
			for (int j = 0; j < 7; j++) {
				int selectedColor = PlayerPrefs.GetInt ("c_" + j + "_r", 0);
				int selectedRim = PlayerPrefs.GetInt ("c_" + j + "_j", 0);

				// Old per-part flags mark colours 3–6 and rims 1–4 as owned, so a nonzero
				// "c_2_j_3" makes rim 3 of car 2 owned.
				for (int i = 3; i < 7; i++) {
					if (PlayerPrefs.GetInt ("c_" + j + "_r_" + i, 0) != 0) {
						carData.carDataSlots [j].colors [i] = true;
					}
				}

				for (int i = 1; i < 5; i++) {
					if (PlayerPrefs.GetInt ("c_" + j + "_j_" + i, 0) != 0) {
						carData.carDataSlots [j].rims [i] = true;
					}
				}

				if (PlayerPrefs.GetInt ("car_" + j, 0) != 0) {
					carData.carDataSlots [j].carUnlocked = true;
				}

				// The old selected colour and rim are marked owned, but the slot's stored
				// colorIndex and rimIndex are not changed.
				if (!carData.carDataSlots [j].colors[selectedColor]) {
					carData.carDataSlots [j].colors [selectedColor] = true;
				}

				if (!carData.carDataSlots [j].rims[selectedRim]) {
					carData.carDataSlots [j].rims [selectedRim] = true;
				}


			}
			// Written at once so that the next Load finds the car data file.
			SaveCarData ();
		}
	}

}
