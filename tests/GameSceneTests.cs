/*
 * Plays the game scene in each mode and checks level set-up, scoring, saving, controls, signals,
 * end screens, ads and props. Every class derives from GameTest, so each test starts from a reset
 * player loop and empty prefs and reaches the game through the menu buttons with Play. It then
 * drives the scene by sending trigger and collision messages with the car's collider, calling HUD
 * handlers and advancing frames or seconds. Results are read from the HUD, the InstantiateManager
 * and GameManager_ singletons, PersistentData and the encoded save file.
 */
using EVP;
using StartApp;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelSetUpTests : GameTest
{
    [Fact]
    public void CareerBuildsTheLevelWithTheOwnedCarAndItsRim()
    {
        // Owning car 2 and its rim 3 before the menu loads lets the garage select them; an unowned
        // car or rim would only be previewed.
        Scenes.carData.carDataSlots[2].carUnlocked = true;
        Scenes.carData.carDataSlots[2].rims[3] = true;
        Menu();
        // From car 0, two steps of the browsing order reach car 2, which is owned and so becomes
        // the car taken into the game.
        Garage.instance.NextCar();
        Garage.instance.NextCar();
        Garage.instance.SelectRim(3);
        Play("Career", 1);
        Assert.NotNull(GameObject.Find("Level 1(Clone)"));
        Assert.NotNull(GameObject.Find("City Map(Clone)"));
        // Positions and headings come from the level's traffic layout; the "(Clone)" suffix is the
        // one Instantiate gives to copies.
        Assert.Equal(new Vector3(-5, 0, 70), GameObject.Find("Traffic Car 12(Clone)").transform.position);
        Assert.Equal(270f, GameObject.Find("Traffic Car 3(Clone)").transform.eulerAngles.y);
        Assert.NotNull(GameObject.Find("Traffic Car 0(Clone)"));
        Assert.Equal("Player Car 2(Clone)", Car.name);
        Assert.Equal(90f, Car.transform.eulerAngles.y);
        VehicleTyre[] tyres = Car.GetComponentsInChildren<VehicleTyre>();
        Assert.Equal(4, tyres.Length);
        // The first child of every tyre must be the chosen rim, so rim 3 is fitted to all four
        // wheels.
        Assert.All(tyres, t => Assert.Equal("Rim 3(Clone)", t.transform.GetChild(0).name));
        // Career expects a finish at z 160, a running traffic spawner and a hidden reset button.
        Assert.Equal(new Vector3(0, 0, 160), InstantiateManager.instance.finish.transform.position);
        Assert.True(InstantiateManager.instance.trafficSpawner.activeSelf);
        Assert.False(Hud.resetCarButton.gameObject.activeSelf);
    }

    [Fact]
    public void CheckpointPutsTheIconAtTheFirstPointAndOffersAReset()
    {
        // Checkpoint has no level button: the mode button alone starts the game.
        Play("Checkpoint");
        Assert.NotNull(GameObject.Find("Checkpoint Map(Clone)"));
        Assert.NotNull(GameObject.Find("Checkpoint Level 1(Clone)"));
        // The icon starts at the first point, (0, 0, 50); passing it moves the icon on to (50, 0,
        // 50) and then (50, 0, 0).
        Assert.Equal(new Vector3(0, 0, 50), InstantiateManager.instance.cpIcon.transform.position);
        Assert.False(InstantiateManager.instance.trafficSpawner.activeSelf);
        Car.GetComponent<Rigidbody>().velocity = new Vector3(3, 0, 0);
        Car.transform.eulerAngles = new Vector3(40, 30, 20);
        // The reset clears velocity and keeps only the yaw, so rotation (40, 30, 20) becomes (0,
        // 30, 0).
        Hud.resetCarButton.onClick.Invoke();
        Assert.Equal(Vector3.zero, Car.GetComponent<Rigidbody>().velocity);
        Assert.Equal(new Vector3(0, 30, 0), Car.transform.eulerAngles);
    }

    [Theory]
    [InlineData("Drift", "Drift Map(Clone)")]
    [InlineData("Stunt", "Stunt Map(Clone)")]
    public void DriftAndStuntUseTheirMapAndTheFixedStart(string mode, string map)
    {
        Play(mode);
        Assert.NotNull(GameObject.Find(map));
        // Drift and Stunt share the start (-116, 0, 110) with heading -90 and, unlike Career, show
        // the reset button.
        Assert.Equal(new Vector3(-116, 0, 110), Car.transform.position);
        Assert.Equal(-90f, Car.transform.eulerAngles.y);
        Assert.True(Hud.resetCarButton.gameObject.activeSelf);
    }
}

public class CareerTests : GameTest
{
    [Fact]
    public void StoppingInsideTheFinishCompletesTheLevel()
    {
        // Passing a green light scores one traffic light. Signalling right before entering the
        // right hint scores one signal.
        Play("Career", 1);
        Trigger("Green Light");
        Hud.SignalRight();
        Trigger("Right Hint");
        // While the car still moves, entering Front and Back of the finish must not end the level.
        // Only a frame with the car at rest does.
        Car.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 1);
        Trigger("Front");
        Trigger("Back");
        PlayerLoop.Frame();
        Assert.False(Hud.gameEndUI[2].activeSelf);
        Car.GetComponent<Rigidbody>().velocity = Vector3.zero;
        PlayerLoop.Frame();
        Assert.True(Hud.gameEndUI[2].activeSelf);
        // The expected total is 210 = 100 for one light + 10 for one signal + 100 first-clear
        // bonus; it is saved as money, and career 2 is unlocked.
        Assert.Equal("1 x 100", Hud.trafficLightTxt.text);
        Assert.Equal("1 x 10", Hud.signalTxt.text);
        Assert.Equal("100", Hud.bonusTxt.text);
        Assert.Equal("210", Hud.totalTxt.text);
        Assert.Equal(210, Saved().playerMoney);
        Assert.Equal(2, Saved().unlockedCareer);
        Assert.False(InstantiateManager.instance.finish.activeSelf);
    }

    [Fact]
    public void CrashRedLightAndOffRoadEndTheRunInThatOrder()
    {
        // A red light and a crash in one run must report the crash.
        Play("Career", 1);
        Trigger("Red Light");
        // SendMessage calls OnCollisionEnter on the car's components, with the Obstacle as the
        // other object, as a physics contact would.
        Car.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Obstacle")));
        PlayerLoop.Frame();
        Assert.True(Hud.gameEndUI[1].activeSelf);
        Assert.Equal("Crash !", Hud.gameOverReason.text);
        // Restart reloads the scene, which needs one frame before the next run can be driven.
        Hud.Restart();
        PlayerLoop.Frame();
        // Road Edge arrives before Red Light, yet the red light must be the reason shown, so the
        // reason follows precedence, not arrival order.
        Trigger("Road Edge");
        Trigger("Red Light");
        PlayerLoop.Frame();
        Assert.Equal("Red Light !", Hud.gameOverReason.text);
        Hud.Restart();
        PlayerLoop.Frame();
        Trigger("Road Edge");
        PlayerLoop.Frame();
        Assert.Equal("Out of Way !", Hud.gameOverReason.text);
        // Failed runs pay nothing.
        Assert.Equal(0, PersistentData.instance.playerMoney);
    }

    [Fact]
    public void CollisionsOutsideCareerAreIgnored()
    {
        // Outside Career, neither hitting the map nor hitting a traffic car made from the career
        // level data may set isCarHit.
        Play("Stunt");
        Car.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("Stunt Map(Clone)")));
        Assert.False(GameManager_.instance.isCarHit);
        GameObject traffic = Object.Instantiate(Scenes.levelData.levelCars[0]);
        Car.SendMessage("OnCollisionEnter", new Collision(traffic));
        Assert.False(GameManager_.instance.isCarHit);
    }

    /// <summary>
    /// Enters Front and Back of the finish without setting any velocity, then gives the frame that
    /// the stop check needs to end the level.
    /// </summary>
    static void Finish()
    {
        Trigger("Front");
        Trigger("Back");
        PlayerLoop.Frame();
    }

    [Fact]
    public void AReplayedLevelPaysNoBonus()
    {
        // With career 2 already unlocked, clearing level 1 again pays a 0 bonus and leaves
        // unlockedCareer at 2.
        SaveProgress(new GameData { unlockedCareer = 2, unlockedCheckpoint = 1 });
        Play("Career", 1);
        Finish();
        Assert.Equal("0", Hud.bonusTxt.text);
        Assert.Equal(2, PersistentData.instance.unlockedCareer);
    }

    [Fact]
    public void TheLastLevelUnlocksPastTheEnd()
    {
        // Clearing level 3, the last one, raises unlockedCareer to careerLevels + 1. The total of
        // 300 is reached without triggering any light or hint.
        SaveProgress(new GameData { unlockedCareer = 3, unlockedCheckpoint = 1 });
        Play("Career", 3);
        Finish();
        Assert.Equal("300", Hud.totalTxt.text);
        Assert.Equal(Scenes.careerLevels + 1, Saved().unlockedCareer);
    }
}

public class CheckpointTests : GameTest
{
    static GameObject Icon => InstantiateManager.instance.cpIcon;

    /// <summary>
    /// Enters and then leaves the icon with the car's collider. StayingInsideAPointCountsOnce shows
    /// that the point counts on enter, and the exit lets the next enter count.
    /// </summary>
    static void Pass()
    {
        Icon.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Icon.SendMessage("OnTriggerExit", Car.GetComponent<Collider>());
    }

    [Fact]
    public void PassingEveryPointInTimeCompletesTheLevel()
    {
        Play("Checkpoint");
        Pass();
        Assert.Equal(new Vector3(50, 0, 50), Icon.transform.position);
        Pass();
        Assert.Equal(new Vector3(50, 0, 0), Icon.transform.position);
        Pass();
        // The third point ends the run. The total of 230 includes the 3 x 10 for the points, and
        // both the money and checkpoint 2 are saved.
        Assert.True(Hud.gameEndUI[3].activeSelf);
        Assert.False(Icon.activeSelf);
        Assert.Equal("3 x 10", Hud.collectedItems.text);
        Assert.Equal("230", Hud.totalTxtCp.text);
        Assert.Equal(230, Saved().playerMoney);
        Assert.Equal(2, Saved().unlockedCheckpoint);
        // After a restart, a replay of the same level keeps unlockedCheckpoint at 2 instead of
        // raising it.
        Hud.Restart();
        PlayerLoop.Frame();
        Pass();
        Pass();
        Pass();
        Assert.Equal(2, Saved().unlockedCheckpoint);
    }

    [Fact]
    public void StayingInsideAPointCountsOnce()
    {
        Play("Checkpoint");
        Icon.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        Icon.SendMessage("OnTriggerEnter", Car.GetComponent<Collider>());
        // A second enter without an exit must not advance the icon past the second point.
        Assert.Equal(new Vector3(50, 0, 50), Icon.transform.position);
    }

    [Fact]
    public void TimeUpFails()
    {
        Play("Checkpoint");
        Pass();
        // After one pass, at 29 seconds the run is still on and the fill, taken as the second
        // Image found under the timer, sits between 0.01 and 0.1. 1.5 seconds more end it.
        Seconds(29);
        Assert.False(Hud.gameEndUI[1].activeSelf);
        Image fill = Hud.timer.GetComponentsInChildren<Image>()[1];
        Assert.InRange(fill.fillAmount, 0.01f, 0.1f);
        Seconds(1.5f);
        Assert.True(Hud.gameEndUI[1].activeSelf);
        Assert.Equal("Time is up !", Hud.gameOverReason.text);
        // A failed first run may leave no save at all, so a missing file counts as checkpoint 1.
        Assert.Equal(1, Saved()?.unlockedCheckpoint ?? 1);
    }

    [Fact]
    public void TheLastCheckpointLevelStaysUnlocked()
    {
        // With checkpoint 2 unlocked, the mode starts at level 2 and clearing it keeps
        // unlockedCheckpoint at 2. NextLevelCp then loads level 2 again within two frames.
        SaveProgress(new GameData { unlockedCareer = 1, unlockedCheckpoint = 2 });
        Play("Checkpoint");
        Pass();
        Pass();
        Pass();
        Assert.Equal(2, Saved().unlockedCheckpoint);
        Hud.NextLevelCp();
        PlayerLoop.Frame(2);
        Assert.Equal(2, PersistentData.instance.selectedLevel);
        Assert.NotNull(GameObject.Find("Checkpoint Level 2(Clone)"));
    }
}

public class DriftAndStuntTests : GameTest
{
    [Fact]
    public void EachDriftTextPaysAndTheTotalIsAddedAtTheEnd()
    {
        Play("Drift");
        GameObject text = Hud.driftText.gameObject;
        // A shown drift text must hide itself within 2.6 seconds. The expected 200 points are
        // counted after it is shown a second time.
        text.SetActive(true);
        Seconds(2.6f);
        Assert.False(text.activeSelf);
        text.SetActive(true);
        Assert.Equal(200, GameManager_.instance.driftPoint);
        // Within 48 further seconds the drift run ends on gameEndUI[4] and adds the 200 to the
        // saved money.
        Seconds(48);
        Assert.True(Hud.gameEndUI[4].activeSelf);
        Assert.Equal("Total: 200", Hud.driftScoreText.text);
        Assert.Equal(200, Saved().playerMoney);
    }

    [Fact]
    public void StuntIsAFreeDriveWithNoEnd()
    {
        Play("Stunt");
        // After a minute of play, Stunt still shows no timer, drift panel, signal buttons or end
        // screen.
        Seconds(60);
        Assert.False(Hud.timer.activeSelf);
        Assert.False(Hud.drift.activeSelf);
        Assert.False(Hud.signalLeftButton.gameObject.activeSelf);
        Assert.False(Hud.signalRightButton.gameObject.activeSelf);
        Assert.DoesNotContain(Hud.gameEndUI, ui => ui.activeSelf);
    }
}

public class ControlTests : GameTest
{
    [Fact]
    public void PedalsAndGearsSetTheCarInput()
    {
        Play("Career", 1);
        // In gear D the gas pedal drives gas, and in R it drives gasBack. GasOff comes before the
        // gear change so that the first value is back at 0.
        Hud.GearD();
        Hud.Gas();
        Assert.Equal((1f, 0f), (VehicleStandardInput.gas, VehicleStandardInput.gasBack));
        Hud.GasOff();
        Hud.GearR();
        Hud.Gas();
        Assert.Equal((0f, 1f), (VehicleStandardInput.gas, VehicleStandardInput.gasBack));
        Hud.Brake();
        Hud.Handbrake();
        Assert.Equal((1f, 1f), (VehicleStandardInput.brake, VehicleStandardInput.handbrake));
        Hud.BrakeOff();
        Hud.HandbrakeOff();
        Hud.GasOff();
        Assert.Equal((0f, 0f, 0f), (VehicleStandardInput.gasBack, VehicleStandardInput.brake, VehicleStandardInput.handbrake));
    }

    [Fact]
    public void ArrowsClampAndReturnToZeroWithoutOvershoot()
    {
        // Scheme 2 is the arrows layout, as EachSchemeLaysOutItsControls confirms.
        PlayerPrefs.SetInt("control", 2);
        Play("Career", 1);
        // Holding for a second reaches the 200-degree clamp, positive to the left and negative to
        // the right. Releasing brings the angle back to exactly 0, not past it.
        Hud.ArrowLeft();
        Seconds(1);
        Assert.Equal(200f, Steer.wheelAngle);
        Hud.ArrowLeftOff();
        Seconds(1);
        Assert.Equal(0f, Steer.wheelAngle);
        Hud.ArrowRight();
        Seconds(1);
        Assert.Equal(-200f, Steer.wheelAngle);
        Hud.ArrowRightOff();
        Seconds(1);
        Assert.Equal(0f, Steer.wheelAngle);
    }

    [Fact]
    public void TheWheelTurnsWithTheTouchAndReturnsToCentre()
    {
        Play("Career", 1);
        // These values are taken as the wheel's centre, so the touches below are placed relative
        // to it.
        float centreX = (Screen.width - Screen.width / 4f) * 0.01f + Screen.width / 8f, centreY = Screen.width / 8f + 5;
        // A touch starting 100 above the centre and moving to 100 right of it sweeps a quarter
        // turn: wheelAngle -90 and drawn angle +90, to one decimal.
        Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(centreX, centreY + 100), phase = TouchPhase.Began } };
        PlayerLoop.Frame();
        Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(centreX + 100, centreY), phase = TouchPhase.Moved } };
        PlayerLoop.Frame();
        Assert.Equal(-90f, Steer.wheelAngle, 1);
        Assert.Equal(90f, GUI.drawn[0].angle, 1);
        // Once the finger lifts and no touches remain, the wheel must return to 0 within half a
        // second.
        Input.touches = new[] { new Touch { fingerId = 1, position = new Vector2(centreX + 100, centreY), phase = TouchPhase.Ended } };
        PlayerLoop.Frame();
        Input.touches = new Touch[0];
        Seconds(0.5f);
        Assert.Equal(0f, Steer.wheelAngle);
    }

    [Fact]
    public void TiltFollowsTheAccelerometer()
    {
        PlayerPrefs.SetInt("control", 1);
        Play("Career", 1);
        // Scheme 1 is tilt. An x acceleration of 0.5 settles the angle at -250, compared to whole
        // degrees, within ten seconds.
        Input.acceleration = new Vector3(0.5f, 0, 0);
        Seconds(10);
        Assert.Equal(-250f, Steer.wheelAngle, 0);
    }

    [Theory]
    [InlineData(-1, true, false, false, 1f)]
    [InlineData(0, true, false, false, 1f)]
    [InlineData(1, false, true, false, 0f)]
    [InlineData(2, false, false, true, 1f)]
    [InlineData(3, true, false, false, 0f)]
    public void EachSchemeLaysOutItsControls(int control, bool steer, bool tilt, bool arrows, float gasAnchor)
    {
        // -1 leaves the pref unset and must lay out like scheme 0. The wheel shows for 0 and 3,
        // tilt for 1 and arrows for 2. The gas anchor x is 1 for schemes 0 and 2 and 0 for 1 and
        // 3, and the gas object hides only for 1.
        if (control >= 0) PlayerPrefs.SetInt("control", control);
        Play("Career", 1);
        var layout = Object.FindObjectOfType<SetControl>();
        Assert.Equal(steer, layout.steerScript.activeSelf);
        Assert.Equal(tilt, layout.tiltScript.activeSelf);
        Assert.Equal(arrows, layout.btns[4].gameObject.activeSelf);
        Assert.Equal(gasAnchor, layout.btns[0].anchorMin.x);
        Assert.Equal(control != 1, layout.gasObject.activeSelf);
    }
}

public class SignalTests : GameTest
{
    [Fact]
    public void SignalsBlinkPlayTheSoundAndAreExclusive()
    {
        Play("Career", 1);
        GameObject left = Car.GetComponent<VehicleVisualEffects>().signalLeft, right = Car.GetComponent<VehicleVisualEffects>().signalRight;
        Image leftIcon = Hud.signalLeftButton.GetComponentsInChildren<Image>()[1];
        // Switching a signal on lights the lamp, swaps the button icon to the off sprite and
        // starts the signal sound. 0.45 seconds later both have blinked back.
        Hud.SignalLeft();
        Assert.True(left.activeSelf);
        Assert.Same(Hud.signalOffSprite, leftIcon.sprite);
        Assert.True(Car.GetComponent<VehicleAudio>().signalPlaying);
        Seconds(0.45f);
        Assert.False(left.activeSelf);
        Assert.Same(Hud.signalOnSprite, leftIcon.sprite);
        // Switching right must leave the left lamp dark, so only one signal runs at a time.
        Hud.SignalRight();
        Seconds(0.9f);
        Assert.False(left.activeSelf);
        // TurnOffSignals stops both the lamp and the sound. A new signal then lights its lamp at
        // once.
        Hud.TurnOffSignals();
        Seconds(0.5f);
        Assert.False(right.activeSelf);
        Assert.False(Car.GetComponent<VehicleAudio>().signalPlaying);
        Hud.SignalRight();
        Assert.True(right.activeSelf);
    }

    [Fact]
    public void ASignalDuringTheMatchingHintScoresOncePerHint()
    {
        Play("Career", 1);
        // The hint panel slides in to y 0 within half a second and back out to y 100 after the
        // exit. The exit also removes the hint object.
        Trigger("Left Hint");
        Seconds(0.5f);
        Assert.Equal(0f, Hud.moveRightLeftRect.anchoredPosition.y);
        // The wrong direction scores nothing. The matching one scores once, even over a further
        // second of signalling.
        Hud.SignalRight();
        PlayerLoop.Frame();
        Assert.Equal(0, GameManager_.instance.signalCount);
        Hud.SignalLeft();
        Seconds(1);
        Assert.Equal(1, GameManager_.instance.signalCount);
        Trigger("Left Hint", "OnTriggerExit");
        Seconds(0.5f);
        Assert.Equal(100f, Hud.moveRightLeftRect.anchoredPosition.y);
        Assert.Null(GameObject.Find("Left Hint"));
        Trigger("Forward Hint");
        Seconds(0.5f);
        Assert.Equal(0f, Hud.moveForwardRect.anchoredPosition.y);
    }
}

public class EndScreenTests : GameTest
{
    [Fact]
    public void PauseFreezesTimeAndContinueResumes()
    {
        Play("Career", 1);
        // Continue works before any pause and shows the control canvas. Pause sets timeScale to 0
        // and pauses audio, and Continue restores both.
        Hud.Continue();
        Assert.True(Hud.controlCanvas.activeSelf);
        Hud.Pause();
        Assert.True(Hud.gameEndUI[0].activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(AudioListener.pause);
        Hud.Continue();
        Assert.False(Hud.gameEndUI[0].activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void MenuRestartAndNextLevelLoadTheirScene()
    {
        Play("Career", 1);
        Hud.Pause();
        // Restarting from the pause menu must put timeScale back to 1 in the reloaded scene.
        Hud.Restart();
        PlayerLoop.Frame();
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(GameObject.Find("Level 1(Clone)"));
        Hud.NextLevelCareer();
        PlayerLoop.Frame();
        Assert.NotNull(GameObject.Find("Level 2(Clone)"));
        // Level 2 leads to level 3, and NextLevelCareer after level 3 loads scene 0, the menu.
        Hud.NextLevelCareer();
        PlayerLoop.Frame();
        Hud.NextLevelCareer();
        PlayerLoop.Frame();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play("Checkpoint");
        Hud.NextLevelCp();
        PlayerLoop.Frame();
        Assert.NotNull(GameObject.Find("Checkpoint Level 2(Clone)"));
        Hud.Menu();
        PlayerLoop.Frame();
        Assert.NotNull(Garage.instance);
    }

    [Fact]
    public void OpenGarageReturnsToTheMenuWithTheGarageOpen()
    {
        Play("Career", 1);
        // The menu opens with the garage page at x 0 and the mode page moved out to -800, and
        // isOpenGarage ends false.
        Hud.OpenGarage();
        Seconds(0.5f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.False(MainMenu.isOpenGarage);
        Assert.Equal(0f, Find<MainMenu>("Menu Canvas").garage.anchoredPosition.x);
        Assert.Equal(-800f, UIMenu.instance.selectMode.anchoredPosition.x);
    }
}

public class AdTests : GameTest
{
    [Fact]
    public void OneDrawInFourShowsAnAdAfterTheEndScreen()
    {
        // endAd 2 makes the end-of-run draw choose an ad. The ad is loaded when the game starts
        // and is shown between 0.3 and 0.5 seconds after the run ends off road.
        SeedDraws(gift: 0, endAd: 2);
        Play("Career", 1);
        Assert.Equal(1, StartAppWrapper.loaded);
        Trigger("Road Edge");
        Seconds(0.3f);
        Assert.Equal(0, StartAppWrapper.shown);
        Seconds(0.2f);
        Assert.Equal(1, StartAppWrapper.shown);
    }

    [Theory]
    [InlineData(true, NetworkReachability.ReachableViaLocalAreaNetwork)]
    [InlineData(false, NetworkReachability.NotReachable)]
    public void NoAdWhenAdsAreRemovedOrTheNetworkIsDown(bool removedAds, NetworkReachability network)
    {
        // Even with the favourable draw, removed ads or a missing network mean that nothing is
        // loaded or shown.
        SaveProgress(new GameData { isRemovedAds = removedAds, unlockedCareer = 1, unlockedCheckpoint = 1 });
        Application.internetReachability = network;
        SeedDraws(gift: 0, endAd: 2);
        Play("Career", 1);
        Trigger("Road Edge");
        Seconds(1);
        Assert.Equal(0, StartAppWrapper.shown + StartAppWrapper.loaded);
    }
}

public class PropTests : GameTest
{
    [Fact]
    public void TheBarrierLowersForThePlayerAndRisesAfter()
    {
        Play("Career", 1);
        Transform arm = GameObject.Find("Barrier Arm").transform;
        // The arm lowers to -80 about z within 2.1 seconds of the car entering and rises back to 0
        // within 2.1 seconds of it leaving.
        Trigger("Barrier");
        Seconds(2.1f);
        Assert.Equal(-80f, arm.eulerAngles.z);
        Trigger("Barrier", "OnTriggerExit");
        Seconds(2.1f);
        Assert.Equal(0f, arm.eulerAngles.z);
    }

    [Fact]
    public void TheCheckpointIconSpins()
    {
        Play("Checkpoint");
        Transform icon = InstantiateManager.instance.cpIcon.transform, inner = icon.GetChild(0);
        // After 0.5 seconds both the icon's yaw and the inner child's z have turned at least 10
        // degrees from 0. After 3 seconds the yaw is back within half a degree of the 0.5-second
        // value.
        Seconds(0.5f);
        float angle = icon.eulerAngles.y;
        Assert.InRange(angle, 10f, 350f);
        Assert.InRange(inner.eulerAngles.z, 10f, 350f);
        Seconds(2.5f);
        Assert.Equal(angle, icon.eulerAngles.y, 0.5f);
    }
}
