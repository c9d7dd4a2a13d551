using System;
using System.IO;
using BayatGames.SaveGameFree;
using EVP;
using StartApp;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean and plays the example's scenes through the stand-in player loop.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        PlayerLoop.Reset();
        PlayerPrefs.DeleteAll();
        // A fresh GUID folder per test keeps save files from leaking between tests, and Dispose
        // removes it.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Advertisement.shown = 0;
        Advertisement.result = ShowResult.Finished;
        StartAppWrapper.initialised = false;
        StartAppWrapper.consent = null;
        StartAppWrapper.loaded = StartAppWrapper.shown = 0;
        MainMenu.isOpenGarage = false;
        VehicleStandardInput.gas = VehicleStandardInput.gasBack = VehicleStandardInput.brake = VehicleStandardInput.handbrake = 0;
        ArrowControl.left = ArrowControl.leftReturning = ArrowControl.right = ArrowControl.rightReturning = false;
        Steer.wheelAngle = 0;
        Input.touches = new Touch[0];
        Input.acceleration = Vector3.zero;
        // Neutral draws are seeded by default, so a test that does not seed them still gets a
        // repeatable run.
        SeedDraws(gift: 0, endAd: 0);
        Scenes.Register();
    }

    public void Dispose()
    {
        if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
    }

    /// <summary>Seeds Random so that Gift.Start draws gift and GameManager_.Start draws endAd.</summary>
    protected static void SeedDraws(int gift, int endAd)
    {
        // Tries seeds from 0 upward until the first Range(0, 9) equals gift and the next Range(0,
        // 4) equals endAd. Because the upper bounds are exclusive, gift must lie in 0..8 and endAd
        // in 0..3, or no seed matches. The found seed is set again so that the game replays those
        // two draws.
        for (int seed = 0; ; seed++)
        {
            UnityEngine.Random.InitState(seed);
            if (UnityEngine.Random.Range(0, 9) == gift && UnityEngine.Random.Range(0, 4) == endAd)
            {
                UnityEngine.Random.InitState(seed);
                return;
            }
        }
    }

    protected static void Menu()
    {
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();
    }

    protected static void Press(string button)
    {
        GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
        PlayerLoop.Frame();
    }

    /// <summary>From the menu into the game scene, through the mode (and level) buttons.</summary>
    protected static void Play(string mode, int level = 0)
    {
        // The menu is loaded only when no garage exists yet, so a test that already opened the
        // menu keeps its state.
        if (Garage.instance == null) Menu();
        Press(mode);
        if (level > 0) Press(level.ToString());
        // Three more frames cover the asynchronous load, which reports 0.9 a frame after the call
        // and switches scenes a frame later.
        PlayerLoop.Frame(3);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Rounds up to whole frames, so any positive duration runs at least one frame.
    /// </summary>
    protected static void Seconds(float seconds) => PlayerLoop.Frame((int)Math.Ceiling(seconds / PlayerLoop.frameTime));

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static GameObject Car => InstantiateManager.instance.currentCar.gameObject;

    /// <summary>Delivers a trigger message from the player car, as the physics would.</summary>
    protected static void Trigger(string name, string message = "OnTriggerEnter")
        => GameObject.Find(name).SendMessage(message, Car.GetComponent<Collider>());

    protected static void SaveProgress(GameData data)
    {
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;
        SaveGame.Save(Constants.gameDataFile, data);
    }

    /// <summary>
    /// null is the default returned when no save file exists.
    /// </summary>
    protected static GameData Saved()
    {
        SaveGame.Encode = true;
        return SaveGame.Load<GameData>(Constants.gameDataFile, null, Constants.encodePassword);
    }

    protected static UIGame Hud => UIGame.instance;
}
