/*
 * Checks the menu scene: the consent dialog, garage browsing and previews, buying through the
 * confirm dialog, saving and loading progress, mode and level selection, gifts and ads, and the
 * sky tint. Each test starts from GameTest's clean state, loads the menu, calls its handlers or
 * presses buttons by name, and reads the singletons, prefs or save files. Time-based effects are
 * checked by advancing Seconds, with slides allowed half a second.
 */
using System.IO;
using System.Linq;
using BayatGames.SaveGameFree;
using StartApp;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ConsentTests : GameTest
{
    [Fact]
    public void YesConsentsAndHidesTheDialog()
    {
        Menu();
        // Yes stores gdpr 0, initialises the ad wrapper with consent and removes the dialog.
        Press("Yes");
        Assert.Equal(0, PlayerPrefs.GetInt("gdpr", -1));
        Assert.True(StartAppWrapper.initialised);
        Assert.True(StartAppWrapper.consent);
        Assert.Null(GameObject.Find("Consent"));
    }

    [Fact]
    public void NoRefusesAndTheTimerNoLongerFires()
    {
        Menu();
        Press("No");
        // After a refusal, which stores gdpr 1, the ten-second default must not turn it into
        // consent.
        Seconds(11);
        Assert.Equal(1, PlayerPrefs.GetInt("gdpr", -1));
        Assert.False(StartAppWrapper.consent);
    }

    [Fact]
    public void NoAnswerWithinTenSecondsCountsAsYes()
    {
        Menu();
        // Consent is still undecided at 9.5 seconds and given by 10.5, which also removes the
        // dialog.
        Seconds(9.5f);
        Assert.Null(StartAppWrapper.consent);
        Seconds(1);
        Assert.True(StartAppWrapper.consent);
        Assert.Null(GameObject.Find("Consent"));
    }

    [Fact]
    public void MissingButtonFieldsFallBackToTheFirstTwoChildButtons()
    {
        // Wraps the menu builder so that the dialog's yes and no fields are null once it is built.
        // Pressing the No object must still record a refusal.
        var build = SceneManager.scenes[0];
        SceneManager.scenes[0] = () =>
        {
            build();
            var dialog = Object.FindObjectOfType<ConsentDialog>();
            dialog.yes = dialog.no = null;
        };
        Menu();
        Press("No");
        Assert.Equal(1, PlayerPrefs.GetInt("gdpr", -1));
    }
}

public class GarageTests : GameTest
{
    static Garage G => Garage.instance;
    static UIMenu Ui => UIMenu.instance;

    [Fact]
    public void BrowsingFollowsTheOrderWrapsAndPutsTheOwnedCarBack()
    {
        Menu();
        // Car 1 is unowned, so it shows the buy button and its price of 25,000 and hides
        // garageDown.
        G.NextCar();
        Assert.Equal(1, G.carIndex);
        Assert.True(Ui.buyButtonObject.activeSelf);
        Assert.False(Ui.garageDown.gameObject.activeSelf);
        Assert.Equal("25,000", Ui.carPriceText.text);
        // Previous wraps 1, 0, 9, and Next goes 9, 0, 1, 2 and then 2 to 7, so the order is not by
        // index.
        G.PreviousCar();
        G.PreviousCar();
        Assert.Equal(9, G.carIndex);
        G.NextCar();
        G.NextCar();
        G.NextCar();
        Assert.Equal(2, G.carIndex);
        G.NextCar();
        Assert.Equal(7, G.carIndex);
        // Closing the garage puts the owned car 0 back and hides the previewed car.
        Find<MainMenu>("Menu Canvas").CloseGarage();
        Assert.Equal(0, G.carIndex);
        Assert.True(G.cars[0].activeSelf);
        Assert.False(G.cars[7].activeSelf);
    }

    [Fact]
    public void AnOwnedCarBecomesTheOwnedCar()
    {
        Scenes.carData.carDataSlots[2].carUnlocked = true;
        Menu();
        G.NextCar();
        G.NextCar();
        Assert.Equal(2, G.ownedCarIndex);
        Assert.True(Ui.garageDown.gameObject.activeSelf);
        Assert.False(Ui.buyButtonObject.activeSelf);
    }

    [Fact]
    public void AnUnownedRimOrColourIsPreviewedWithItsPrice()
    {
        Menu();
        Transform container = G.cars[0].transform.parent;
        Material paint = Scenes.carData.carFeatures[0].carMaterial;
        Color before = paint.color;
        // Unowned parts are previewed but not selected: four active Rim 2 copies, one at x 1, z
        // 1.5, a changed paint colour, both prices shown and rimIndex still 0.
        G.SelectRim(2);
        G.SelectColor(3);
        var wheels = Enumerable.Range(0, container.childCount).Select(container.GetChild).Where(t => t.gameObject.activeSelf && t.name.StartsWith("Rim"));
        Assert.Equal(4, wheels.Count(w => w.name == "Rim 2(Clone)"));
        Assert.Equal(4, wheels.Count());
        Assert.Contains(wheels, w => w.position.x == 1f && w.position.z == 1.5f);
        Assert.NotEqual(before, paint.color);
        Assert.Equal("4,000", Ui.buyRimObject.GetComponentInChildren<Text>().text);
        Assert.Equal("1,500", Ui.buyColorObject.GetComponentInChildren<Text>().text);
        Assert.True(Ui.rimBox[2].activeSelf && !Ui.rimBox[0].activeSelf && Ui.colorBox[3].activeSelf);
        // Locks are offset by one: rim 2 uses rimLocks[1] and colour 3 uses colorLocks[2].
        Assert.True(Ui.rimLocks[1].activeSelf && Ui.colorLocks[2].activeSelf);
        Assert.Equal(0, Scenes.carData.carDataSlots[0].rimIndex);
    }

    [Fact]
    public void AnOwnedPartBecomesTheSelection()
    {
        // Owning rim 1 hides rimLocks[0], and selecting rim 1 stores it as the slot's rimIndex
        // with no buy button.
        Scenes.carData.carDataSlots[0].rims[1] = true;
        Menu();
        Assert.False(Ui.rimLocks[0].activeSelf);
        G.SelectRim(1);
        Assert.Equal(1, Scenes.carData.carDataSlots[0].rimIndex);
        Assert.False(Ui.buyRimObject.activeSelf);
    }
}

public class BuyingTests : GameTest
{
    static Garage G => Garage.instance;
    /// <summary>
    /// popUps[5] is the confirm dialog, which sits at x 800 when hidden and at 0 when shown.
    /// </summary>
    static RectTransform Dialog => UIMenu.instance.popUps[5];

    static void Answer(int button)
    {
        // Button 0 confirms and button 1 cancels. The half second lets the dialog slide.
        Dialog.GetComponentsInChildren<Button>()[button].onClick.Invoke();
        Seconds(0.5f);
    }

    [Fact]
    public void EnoughMoneyUnlocksTakesThePriceAndSaves()
    {
        Menu();
        G.PlayerMoney = 10000;
        G.SelectRim(2);
        G.BuyRim();
        Seconds(0.5f);
        Assert.Equal(0f, Dialog.anchoredPosition.x);
        Assert.Contains("4,000", Dialog.GetComponentInChildren<Text>().text);
        // Confirming takes 4,000 from 10,000, leaving 6,000. It unlocks rim 2, hides its lock,
        // closes the dialog and saves both the money and the car data.
        Answer(0);
        Assert.True(Scenes.carData.carDataSlots[0].rims[2]);
        Assert.Equal(6000, G.PlayerMoney);
        Assert.Equal(800f, Dialog.anchoredPosition.x);
        Assert.False(UIMenu.instance.rimLocks[1].activeSelf);
        Assert.Equal(6000, Saved().playerMoney);
        SaveGame.Encode = true;
        Assert.True(SaveGame.Load<CarDataSlots[]>(Constants.carDataFile, null, Constants.encodePassword)[0].rims[2]);
    }

    [Fact]
    public void TooLittleMoneyOffersTheStore()
    {
        Menu();
        G.PlayerMoney = 100;
        G.NextCar();
        G.BuyCar();
        // 100 is short of 25,000. The first confirm turns the dialog into a Not Enough Money
        // prompt, and confirming that opens the store, popUps[3].
        Answer(0);
        Assert.False(Scenes.carData.carDataSlots[1].carUnlocked);
        Assert.Equal(100, G.PlayerMoney);
        Assert.Contains("Not Enough Money", Dialog.GetComponentInChildren<Text>().text);
        Answer(0);
        Assert.Equal(0f, UIMenu.instance.popUps[3].anchoredPosition.x);
    }

    [Fact]
    public void CancelClosesTheDialog()
    {
        Menu();
        G.PlayerMoney = 10000;
        G.SelectColor(3);
        G.BuyColor();
        // Cancel hides the dialog and the black background and changes nothing.
        Answer(1);
        Assert.Equal(800f, Dialog.anchoredPosition.x);
        Assert.False(UIMenu.instance.blackBackground.gameObject.activeSelf);
        Assert.False(Scenes.carData.carDataSlots[0].colors[3]);
        Assert.Equal(10000, G.PlayerMoney);
    }

    [Fact]
    public void BuySomethingBuysWhatWasLastBrowsed()
    {
        Menu();
        G.PlayerMoney = 100000;
        G.NextCar();
        // BuySomething buys whatever was last browsed: first car 1, then colour 4 on car 1.
        // 100,000 - 25,000 - 1,500 = 73,500 remains.
        G.BuySomething();
        Answer(0);
        Assert.True(Scenes.carData.carDataSlots[1].carUnlocked);
        Assert.Equal(1, G.ownedCarIndex);
        G.SelectColor(4);
        G.BuySomething();
        Answer(0);
        Assert.True(Scenes.carData.carDataSlots[1].colors[4]);
        Assert.Equal(100000 - 25000 - 1500, G.PlayerMoney);
    }

    [Fact]
    public void StoreCallbacksAddMoneyOrRemoveAdsAndSave()
    {
        Menu();
        var store = UIMenu.instance.popUps[3].GetComponent<InAppPurchase>();
        // From 0 money, the high pack saves 750,000 at once. popUps[4] reports each purchase and
        // slides in within half a second.
        store.BoughtHighMoney();
        Assert.Equal(750000, Saved().playerMoney);
        Assert.Equal("Purchased 750,000", UIMenu.instance.popUps[4].GetComponentInChildren<Text>().text);
        store.BoughtRemoveAds();
        Assert.True(Saved().isRemovedAds);
        Assert.Equal("Removed Ads", UIMenu.instance.popUps[4].GetComponentInChildren<Text>().text);
        Seconds(0.5f);
        Assert.Equal(0f, UIMenu.instance.popUps[4].anchoredPosition.x);
    }
}

public class SaveTests : GameTest
{
    [Fact]
    public void SavedProgressComesBackEncoded()
    {
        Scenes.carData.carDataSlots[4].carUnlocked = true;
        Menu();
        Garage.instance.ownedCarIndex = 4;
        Garage.instance.unlockedCareer = 3;
        Garage.instance.PlayerMoney = 4321;
        Garage.instance.SaveCarData();
        // The save is encoded, so the field name must not appear in the file's text.
        Assert.DoesNotContain("playerMoney", File.ReadAllText(Path.Combine(Application.persistentDataPath, Constants.gameDataFile)));
        // The scenes are registered again before the reload, so the values must come back from the
        // files.
        Scenes.Register();
        Menu();
        Assert.Equal(4321, Garage.instance.PlayerMoney);
        Assert.Equal(4, Garage.instance.carIndex);
        Assert.Equal(3, Garage.instance.unlockedCareer);
        Assert.True(Scenes.carData.carDataSlots[4].carUnlocked);
    }

    [Fact]
    public void AFreshInstallStartsFromDefaults()
    {
        Menu();
        // Without any save, money is 0, car 0 is owned and the first career and checkpoint levels
        // are unlocked.
        Assert.Equal(0, Garage.instance.PlayerMoney);
        Assert.Equal(0, Garage.instance.ownedCarIndex);
        Assert.Equal(1, Garage.instance.unlockedCareer);
        Assert.Equal(1, Garage.instance.unlockedCheckpoint);
        Assert.Equal("0", UIMenu.instance.moneyText.text);
    }

    [Fact]
    public void AnOlderPlayerPrefsSaveIsTakenOverOnceAndKept()
    {
        // The older keys must yield 5,000 money, car 3 selected and owned, rims 2 and 3 and colour
        // 4, but not rim 1.
        PlayerPrefs.SetInt("money", 5000);
        PlayerPrefs.SetInt("car", 3);
        PlayerPrefs.SetInt("car_3", 1);
        PlayerPrefs.SetInt("c_3_j_2", 1);
        PlayerPrefs.SetInt("c_3_r_4", 1);
        PlayerPrefs.SetInt("c_3_j", 3);
        Menu();
        CarDataSlots slot = Scenes.carData.carDataSlots[3];
        Assert.Equal(5000, Garage.instance.PlayerMoney);
        Assert.Equal(3, Garage.instance.carIndex);
        Assert.True(slot.carUnlocked && slot.rims[2] && slot.rims[3] && slot.colors[4]);
        Assert.False(slot.rims[1]);
        // Money changed in the prefs afterwards is ignored on the next load, so the takeover
        // happens once and 5,000 is kept.
        PlayerPrefs.SetInt("money", 9000);
        Scenes.Register();
        Menu();
        Assert.Equal(5000, Garage.instance.PlayerMoney);
        Assert.True(Scenes.carData.carDataSlots[3].carUnlocked);
    }

    [Fact]
    public void AShorterCarSaveKeepsTheNewerCarsDefaults()
    {
        // A save of 7 slots is padded to carCount. Slots 0 to 6 come from the file, and slot 7
        // keeps its default: locked, with rim 0 owned.
        var old = Enumerable.Range(0, 7).Select(i => new CarDataSlots { carUnlocked = true }).ToArray();
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;
        SaveGame.Save(Constants.carDataFile, old);
        Menu();
        CarDataSlots[] slots = Scenes.carData.carDataSlots;
        Assert.Equal(Scenes.carCount, slots.Length);
        Assert.True(slots[6].carUnlocked);
        Assert.False(slots[7].carUnlocked);
        Assert.True(slots[7].rims[0]);
    }
}

public class ModeTests : GameTest
{
    [Fact]
    public void StartLevelSavesHandsOnTheDataAndLoadsTheGame()
    {
        Menu();
        Garage.instance.PlayerMoney = 777;
        Press("Career");
        Assert.Equal("Select Level", UIMenu.instance.gameModeText.text);
        // The level button shows the loading screen. A frame later the fill reads 0.9,
        // PersistentData holds the level, money and unlocked career, and the car data is saved.
        // The next frame enters scene 1 in Career.
        Press("1");
        Assert.True(UIMenu.instance.loading.activeSelf);
        PlayerLoop.Frame();
        Assert.Equal(0.9f, UIMenu.instance.loadingImg.fillAmount);
        Assert.Equal(1, PersistentData.instance.selectedLevel);
        Assert.Equal(777, PersistentData.instance.playerMoney);
        Assert.Equal(1, PersistentData.instance.unlockedCareer);
        Assert.True(SaveGame.Exists(Constants.carDataFile));
        PlayerLoop.Frame();
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.True(PersistentData.instance);
        Assert.Equal(GameMode.GameType.Career, GameMode.gameType);
    }

    [Fact]
    public void CareerAndLevelPagesSlide()
    {
        Menu();
        Press("Career");
        // The level page slides to x 0 and the mode page out to -800. Paging moves the first page
        // to -1000 and the second to 0, and back again.
        Seconds(0.5f);
        Assert.Equal(0f, UIMenu.instance.levels.anchoredPosition.x);
        Assert.Equal(-800f, UIMenu.instance.selectMode.anchoredPosition.x);
        Find<GameMode>("1").RightLevels();
        Seconds(0.5f);
        Assert.Equal(-1000f, UIMenu.instance.levelFirst.anchoredPosition.x);
        Assert.Equal(0f, UIMenu.instance.levelsSecond.anchoredPosition.x);
        Find<GameMode>("1").LeftLevels();
        Seconds(0.5f);
        Assert.Equal(0f, UIMenu.instance.levelFirst.anchoredPosition.x);
        Assert.Equal(1000f, UIMenu.instance.levelsSecond.anchoredPosition.x);
    }

    [Fact]
    public void ALevelButtonWhoseNameIsNoNumberGivesLevelZero()
    {
        Menu();
        // StartLevel reads the level from the button's name, and a name that is not a number gives
        // 0.
        Find<GameMode>("Stunt").StartLevel();
        Assert.Equal(0, PersistentData.instance.selectedLevel);
    }

    [Fact]
    public void CheckpointStartsAtTheHighestUnlockedCheckpoint()
    {
        // Checkpoint starts at the highest unlocked checkpoint, here 2.
        SaveProgress(new GameData { unlockedCareer = 1, unlockedCheckpoint = 2 });
        Play("Checkpoint");
        Assert.Equal(2, PersistentData.instance.selectedLevel);
        Assert.Equal(GameMode.GameType.Checkpoint, GameMode.gameType);
    }

    [Fact]
    public void LevelsUpToTheUnlockedOneAreOpen()
    {
        SaveProgress(new GameData { unlockedCareer = 2, unlockedCheckpoint = 1 });
        Menu();
        // Buttons up to unlockedCareer are interactable with their lock child hidden. Later ones
        // are disabled and show it.
        Assert.True(Find<Button>("2").interactable);
        Assert.False(Find<Button>("2").transform.GetChild(0).gameObject.activeSelf);
        Assert.False(Find<Button>("3").interactable);
        Assert.True(Find<Button>("3").transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void TheControlSchemeIsStoredForTheGame()
    {
        Menu();
        // The chosen scheme is stored under "control", and the game scene then shows Arrows and
        // drops Steer.
        Find<MainMenu>("Menu Canvas").SelectControl(2);
        Assert.Equal(2, PlayerPrefs.GetInt("control"));
        Play("Career", 1);
        Assert.True(GameObject.Find("Arrows").activeSelf);
        Assert.Null(GameObject.Find("Steer"));
    }
}

public class GiftTests : GameTest
{
    [Fact]
    public void AFirstVisitPaysOnceAfterTwoSeconds()
    {
        Menu();
        var gift = Find<Gift>("Gift");
        // The visit pays 2,000 after between 1.5 and 2.1 seconds, then shows the tick and hides
        // the button.
        gift.Facebook();
        Assert.Contains("facebook", Application.openedURL);
        Seconds(1.5f);
        Assert.Equal(0, Garage.instance.PlayerMoney);
        Seconds(0.6f);
        Assert.Equal(2000, Garage.instance.PlayerMoney);
        Assert.True(UIMenu.instance.facebookTick.activeSelf);
        Assert.False(UIMenu.instance.facebookBtn.activeSelf);
        Application.openedURL = null;
        // A repeated Facebook visit pays nothing, so only the YouTube visit adds 2,000, reaching
        // 4,000.
        gift.Facebook();
        gift.Youtube();
        Seconds(2.5f);
        Assert.Contains("youtube", Application.openedURL);
        Assert.Equal(4000, Garage.instance.PlayerMoney);
    }

    [Fact]
    public void ARewardedVideoPaysOnlyWhenFinished()
    {
        Menu();
        var gift = Find<Gift>("Gift");
        // Only a Finished video pays 1,000. Skipped and Failed results add nothing.
        gift.ShowRewardedVideo();
        Assert.Equal(1000, Garage.instance.PlayerMoney);
        Advertisement.result = ShowResult.Skipped;
        gift.ShowRewardedVideo();
        Advertisement.result = ShowResult.Failed;
        gift.ShowRewardedVideo();
        Assert.Equal(1000, Garage.instance.PlayerMoney);
    }

    [Fact]
    public void TheGiftButtonShakesOnlyWhileAGiftIsUnclaimed()
    {
        Menu();
        // While a gift is unclaimed the button has turned within 1.2 seconds. With both visits
        // stored in prefs it stays at 0 and shows the ticks.
        Seconds(1.2f);
        Assert.NotEqual(0f, UIMenu.instance.giftButton.transform.eulerAngles.z);
        PlayerPrefs.SetInt("facebook", 1);
        PlayerPrefs.SetInt("youtube", 1);
        Menu();
        Assert.True(UIMenu.instance.youtubeTick.activeSelf);
        Seconds(1.2f);
        Assert.Equal(0f, UIMenu.instance.giftButton.transform.eulerAngles.z);
    }

    [Fact]
    public void TheMenuShowsAnAdNowAndThenUnlessAdsAreRemoved()
    {
        // Gift draw 3 makes the menu show an ad. With ads removed, the same draw shows none and
        // the count stays at 1.
        SeedDraws(gift: 3, endAd: 0);
        Menu();
        Assert.Equal(1, Advertisement.shown);
        SaveProgress(new GameData { isRemovedAds = true, unlockedCareer = 1, unlockedCheckpoint = 1 });
        SeedDraws(gift: 3, endAd: 0);
        Menu();
        Assert.Equal(1, Advertisement.shown);
    }
}

public class SkyTests : GameTest
{
    [Fact]
    public void TheSkyTintMovesBetweenTheColoursAndWraps()
    {
        Menu();
        var colours = Find<BackgroundColor>("Sky").m_Colors;
        // After one second the tint is part way between colours, with red and blue in 0.6..0.8. By
        // five seconds it lies between colours 2 and 0, and about two seconds later it has wrapped
        // to between colours 0 and 1.
        Seconds(1f);
        Color tint = Scenes.skybox.GetColor("_Tint");
        Assert.InRange(tint.r, 0.6f, 0.8f);
        Assert.InRange(tint.b, 0.6f, 0.8f);
        Seconds(4f);
        tint = Scenes.skybox.GetColor("_Tint");
        Assert.InRange(tint.b, colours[2].b, colours[0].b);
        Assert.InRange(tint.r, colours[2].r, colours[0].r);
        Seconds(2.1f);
        Assert.InRange(Scenes.skybox.GetColor("_Tint").r, colours[0].r, colours[1].r);
    }
}
