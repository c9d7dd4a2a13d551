/*
 * Runs one game session: Start resets the flags, reads the car rigidbody and level bonus from
 * InstantiateManager and, by GameMode.gameType, subscribes per-mode checks to a delegate that
 * Update calls every frame while updateControl is set. Trigger scripts set the public flags and
 * counters or call NextPoint, and the checks read them to end the session as a loss or a win. Wins
 * add points to PersistentData.playerMoney, may unlock the next level and write an encoded save.
 * Each end screen clears updateControl so checks stop, and may start a delayed interstitial ad.
 */
using BayatGames.SaveGameFree;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


public class GameManager_ : MonoBehaviour
{
    public static GameManager_ instance;

    /// <summary>
    /// Loss flags, raised by RoadCheck, CarCollision and LightRed, read only by GameOverCareer.
    /// </summary>
    [HideInInspector]
    public bool isCarHit, isRedLight, isOutOfRoad;

    /// <summary>
    /// Score counters raised by LightGreen and DriftText; signalCount is only reset and scored in
    /// this class.
    /// </summary>
    [HideInInspector]
    public int signalCount, trafficLightCount, driftPoint;

    GameData gameData;

    Rigidbody carRigidbody;
    

    /// <summary>
    /// cpFinished stops StartTime from also reporting a timeout once the checkpoint level is won.
    /// </summary>
    bool updateControl = true, cpFinished;

    /// <summary>
    /// randomNumber is the ad roll; only the value 2 loads and shows ads.
    /// </summary>
    int levelBonus, randomNumber, checkpointCount;

    /// <summary>
    /// Level length in seconds, also the divisor that sets how fast the timer image drains.
    /// </summary>
    float timer;
    Image timerImg;

    delegate void LevelTypeDelegate();

    LevelTypeDelegate levelTypeDelegate;

    private void Awake()
    {
        // Keeps the first manager as the singleton and destroys any later copy.
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }


    void Start()
    {
        updateControl = true;
        isCarHit = false;
        isRedLight = false;
        isOutOfRoad = false;
        cpFinished = false;
        signalCount = 0;
        trafficLightCount = 0;

        // Read in Start rather than Awake because InstantiateManager sets these in its own Awake,
        // which runs before any Start.
        carRigidbody = InstantiateManager.instance.carRigidbody; // car için rigidbody
        levelBonus = InstantiateManager.instance.levelBonus;

        
        // These static flags outlive the scene, so a replay must clear the values left by the last
        // session.
        TriggerBack.isColliding = false;
        TriggerFront.isColliding = false;

        if (GameMode.gameType == GameMode.GameType.Career)
        {
            InitCareer();
        }
        else if(GameMode.gameType == GameMode.GameType.Checkpoint)
        {
            InitCheckpoint();
        }
        else if (GameMode.gameType == GameMode.GameType.Drift)
        {
            InitDrift();
        }
        else
        {
            InitStunt();
        }

        AudioListener.volume = PlayerPrefs.GetFloat("music", 1f);

        // The integer overload excludes the upper bound, giving 0 to 3, so about one session in
        // four rolls 2 and shows ads.
        randomNumber = UnityEngine.Random.Range(0, 4);
        
        if(PersistentData.instance.isRemovedAds)
        {
            // A fixed 1 never matches the ad value, so bought ad removal turns ads off.
            randomNumber = 1;
        }

        // The ad is loaded up front so that an end screen can show it without waiting.
        if(randomNumber == 2 && Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartApp.StartAppWrapper.init();
            StartApp.StartAppWrapper.loadAd();
        }

    }

    private void OnDisable()
    {
        // Removing a method that was never added leaves the delegate unchanged, so one list covers
        // every mode.
        if(levelTypeDelegate != null)
        { 
        levelTypeDelegate -= LevelCompletedCareer;
        levelTypeDelegate -= StartTime;
        levelTypeDelegate -= GameOverCareer;
        }
    }

    void Update()
    {
        if (updateControl)
        {
            if (levelTypeDelegate != null)
            {
                levelTypeDelegate();
            }
        }

        
    }


    /// <summary>
    /// Loss check for career mode; when several flags are set, the reason shown is crash, then red
    /// light, then out of road.
    /// </summary>
    void GameOverCareer()
    {
        if (isOutOfRoad || isCarHit || isRedLight)
        {
            
            UIGame.instance.ShowGameEndMenu(1);
            UIGame.instance.ResetCarInput();

            if (isCarHit)
            {
                UIGame.instance.gameOverReason.text = "Crash !";
            }
            else if(isRedLight)
            {
                UIGame.instance.gameOverReason.text = "Red Light !";
            }
            else
            {
                UIGame.instance.gameOverReason.text = "Out of Way !";
            }

            // Stops the delegate, so the end menu and ad come up only once.
            updateControl = false;

            

            if(randomNumber == 2)
            {
                StartCoroutine(DelayAd());
            }

        }

    }

    /// <summary>
    /// Win check for career mode: the car must be nearly stopped (speed below 0.01) with both the
    /// front and back trigger flags set.
    /// </summary>
    void LevelCompletedCareer()
    {

        if (carRigidbody.velocity.magnitude < 0.01f && TriggerFront.isColliding && TriggerBack.isColliding)
        {
            
            UIGame.instance.ShowGameEndMenu(2);
            UIGame.instance.ResetCarInput();
            UIGame.instance.TurnOffSignals();

            // For example, 3 green lights, 5 signals and a bonus of 100 give 300 + 50 + 100 = 450.
            UIGame.instance.SetScores(trafficLightCount, signalCount, levelBonus, CalculateCareerPoint());
            InstantiateManager.instance.finish.SetActive(false);

            PersistentData.instance.playerMoney += CalculateCareerPoint();
            
            // Clearing the last level sets unlockedCareer one past the level count; clearing the
            // highest unlocked level opens the next; replaying an earlier one changes nothing.
            if(PersistentData.instance.selectedLevel == InstantiateManager.instance.levelData.levels.Length)
            {
                PersistentData.instance.unlockedCareer = InstantiateManager.instance.levelData.levels.Length + 1;
            }
            else if(PersistentData.instance.selectedLevel == PersistentData.instance.unlockedCareer)
            {
                PersistentData.instance.unlockedCareer++;
            }

            Save();

            updateControl = false;

            if (randomNumber == 2)
            {
                StartCoroutine(DelayAd());
                
            }

        }

    }

    int CalculateCareerPoint()
    {
        return (trafficLightCount * 100) + (signalCount * 10) + levelBonus;
    }

    int CalculateCpPoint()
    {
        return checkpointCount * 10 + levelBonus;
    }

    /// <summary>
    /// Called by CheckpointPoint on each pass. With three positions, passes one and two move the
    /// icon to cpPositions[1] and [2], and pass three completes the level if time remains; if the
    /// timer is already 0, neither branch runs.
    /// </summary>
    public void NextPoint()
    {
       
        checkpointCount++;

        if(checkpointCount == InstantiateManager.instance.GetCpCount() && timer > 0)
        {
            
            InstantiateManager.instance.cpIcon.SetActive(false);
            CompletedCp();
        }
        else if(checkpointCount < InstantiateManager.instance.GetCpCount())
        {
            InstantiateManager.instance.SetCpTransform(checkpointCount);
        }
    }

    void GameOverCp()
    {
        UIGame.instance.ShowGameEndMenu(1);
        UIGame.instance.ResetCarInput();
        UIGame.instance.gameOverReason.text = "Time is up !";

        updateControl = false;

        if (randomNumber == 2)
        {
            StartCoroutine(DelayAd());
        }
    }

    /// <summary>
    /// Drift points go straight into player money with no bonus.
    /// </summary>
    void CompletedDrift()
    {
        UIGame.instance.ShowGameEndMenu(4);
        UIGame.instance.ResetCarInput();

        UIGame.instance.SetDriftScores(driftPoint);
        PersistentData.instance.playerMoney += driftPoint;
        Save();

        updateControl = false;

        if (randomNumber == 2)
        {
            StartCoroutine(DelayAd());
        }
    }

    void CompletedCp()
    {
        UIGame.instance.ShowGameEndMenu(3);
        UIGame.instance.ResetCarInput();

        UIGame.instance.SetScores(checkpointCount, levelBonus, CalculateCpPoint());

        PersistentData.instance.playerMoney += CalculateCpPoint();
        cpFinished = true;

        // Finishing the last checkpoint level keeps it unlocked; a replayed earlier level unlocks
        // nothing.
        if(PersistentData.instance.selectedLevel == InstantiateManager.instance.cpData.cpLevels.Length)
        {
            PersistentData.instance.unlockedCheckpoint = InstantiateManager.instance.cpData.cpLevels.Length;
        }
        else if(PersistentData.instance.selectedLevel == PersistentData.instance.unlockedCheckpoint)
        {
            PersistentData.instance.unlockedCheckpoint++;
        }

        Save();

        updateControl = false;

        if (randomNumber == 2)
        {
            StartCoroutine(DelayAd());

        }
    }

    /// <summary>
    /// Per-frame timer for checkpoint and drift: draining 1/timer per second empties a full image
    /// in timer seconds, for example 0.02 per second over the 50 drift seconds.
    /// </summary>
    void StartTime()
    {
        if(timer > 0 && timerImg)
        {
            timerImg.fillAmount -= 1.0f / timer * Time.deltaTime;
        }

        if(timerImg.fillAmount <= 0f)
        {
            // Zeroing the timer makes NextPoint unable to complete the level after the timeout.
            timer = 0f;
            if (GameMode.gameType == GameMode.GameType.Checkpoint)
            {
                if (!cpFinished)
                {
                    GameOverCp();
                }
            }
            else
            {
                // Drift has no losing end; running out of time is how a drift session finishes.
                CompletedDrift();
            }
            
        }

    }

    void InitCareer()
    {
        
        UIGame.instance.timer.SetActive(false);

        
        levelTypeDelegate += GameOverCareer;   
        levelTypeDelegate += LevelCompletedCareer;

        // A replay of an already cleared level pays no level bonus; only the first clear does.
        if (PersistentData.instance.selectedLevel < PersistentData.instance.unlockedCareer)
        {
            levelBonus = 0;
        }

        UIGame.instance.drift.SetActive(false);

    }

    void InitCheckpoint()
    {
        checkpointCount = 0;
        timer = InstantiateManager.instance.levelTime;
        UIGame.instance.timer.SetActive(true);
        // Index 1 is the second Image found in hierarchy order, which includes the timer object
        // itself.
        timerImg = UIGame.instance.timer.GetComponentsInChildren<Image>()[1];

        // Turn signals are scored only in career mode, so their buttons are hidden here.
        UIGame.instance.signalLeftButton.gameObject.SetActive(false);
        UIGame.instance.signalRightButton.gameObject.SetActive(false);

        levelTypeDelegate += StartTime;

        UIGame.instance.drift.SetActive(false);
    }
    

    void InitDrift()
    {
        driftPoint = 0;
        timer = 50f;

      
        UIGame.instance.timer.SetActive(true);
        timerImg = UIGame.instance.timer.GetComponentsInChildren<Image>()[1];

        UIGame.instance.signalLeftButton.gameObject.SetActive(false);
        UIGame.instance.signalRightButton.gameObject.SetActive(false);

        levelTypeDelegate += StartTime;

        UIGame.instance.drift.SetActive(true);

    }

    /// <summary>
    /// No check is subscribed, so Update does nothing and a stunt session has no end condition in
    /// this class.
    /// </summary>
    void InitStunt()
    {
        UIGame.instance.timer.SetActive(false);

        UIGame.instance.signalLeftButton.gameObject.SetActive(false);
        UIGame.instance.signalRightButton.gameObject.SetActive(false);

        UIGame.instance.drift.SetActive(false);
    }

    IEnumerator DelayAd()
    {
        // The short delay lets the end menu appear before the ad covers it.
        yield return new WaitForSeconds(0.4f);
        ShowInterstitialAd();
    }

    void ShowInterstitialAd()
    {
         
        // Checked again at show time, since connectivity or ad removal may have changed since
        // Start; the next ad is then preloaded.
        if (!PersistentData.instance.isRemovedAds && Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartApp.StartAppWrapper.showAd();
            StartApp.StartAppWrapper.loadAd();
        }
    }

    void Save()
    {
        
        // Saves with encoding and a password, so the file must be read with the same settings.
        SaveGame.Encode = true;
        SaveGame.EncodePassword = Constants.encodePassword;

        gameData = new GameData();
        // The car index and both unlock values are cast to byte, so only values from 0 to 255 are
        // stored unchanged.
        gameData.ownedCarIndex = (byte)PersistentData.instance.ownedCarIndex;
        gameData.playerMoney = PersistentData.instance.playerMoney;
        gameData.unlockedCheckpoint = (byte)PersistentData.instance.unlockedCheckpoint;
        gameData.unlockedCareer = (byte)PersistentData.instance.unlockedCareer;
        gameData.isRemovedAds = PersistentData.instance.isRemovedAds;

        SaveGame.Save<GameData>(Constants.gameDataFile, gameData);
    }

   

}
