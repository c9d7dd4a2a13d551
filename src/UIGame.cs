/*
 * Drives the in-game HUD: its button handlers write the static input fields of
 * VehicleStandardInput and ArrowControl, pause and load scenes, fill the end-of-level score texts
 * and run the turn signals. Signal state sits in paired flags: buttonPressed* means a signal is
 * on, blink* keeps its blink coroutine looping, and is*ImageOn marks a turn prompt from
 * MoveRightLeftOn, which Update turns into one signalCount point when the matching signal is on.
 * Start needs VehicleVisualEffects.instance and a VehicleController in the scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using EVP;
using UnityEngine.SceneManagement;

public class UIGame : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; any later one destroys its own GameObject.
    /// </summary>
    public static UIGame instance;

    [Tooltip("")]
    public GameObject[] gameEndUI;
    public GameObject controlCanvas;
    public GameObject timer;
    public GameObject drift;

    public Button resetCarButton;

    public Button signalRightButton;
    public Button signalLeftButton;

    public Sprite signalOnSprite;
    public Sprite signalOffSprite;

    [Space(5)]
    [Header("Texts")]
    public Text gameOverReason;
    public Text trafficLightTxt;
    public Text signalTxt;
    public Text bonusTxt;
    public Text totalTxt;
    public Text collectedItems;
    public Text bonusTxtCp;
    public Text totalTxtCp;
    public Text driftLiveScore;
    public Text driftScoreText;
    public Text driftText;

    [Space(5)]
    [Header("Rect Transforms")]
    public RectTransform moveForwardRect;
    public RectTransform moveRightLeftRect;

    /// <summary>
    /// false sends gas to forward (D), true to reverse (R).
    /// </summary>
    private bool gear;

    VehicleController targetCar;
    VehicleAudio vehicleAudio;

    private Image signalRightImg;
    private Image signalLeftImg;

    private GameObject turnRightLight;
    private GameObject turnLeftLight;

    private bool blinkRight = false;
    private bool blinkLeft = false;
    private Coroutine blinkRightRoutine, blinkLeftRoutine;
    private bool buttonPressedRight;
    private bool buttonPressedLeft;

    private bool isRightImageOn;
    private bool isLeftImageOn;

    WaitForSeconds signalDelay = new WaitForSeconds(.4f);

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        gear = false;
        buttonPressedRight = false;
        buttonPressedLeft = false;
        isRightImageOn = false;
        isLeftImageOn = false;
        
        turnLeftLight = VehicleVisualEffects.instance.signalLeft;
        turnRightLight = VehicleVisualEffects.instance.signalRight;

        // Lamps start off, so the first blink step turns a lamp on.
        turnLeftLight.SetActive(false);
        turnRightLight.SetActive(false);

        // GetComponentsInChildren returns the button's own Image first, so index 1 is the first
        // child Image, whose sprite the blink swaps.
        signalRightImg = signalRightButton.GetComponentsInChildren<Image>()[1];
        signalLeftImg = signalLeftButton.GetComponentsInChildren<Image>()[1];

        targetCar = FindObjectOfType<VehicleController>();
        vehicleAudio = targetCar.GetComponent<VehicleAudio>();
    }

    private void Update()
    {
        // A prompt plus the matching signal scores once: the flag is cleared after counting, so a
        // signal left on does not add every frame.
        if (isLeftImageOn)
        {
            if (buttonPressedLeft)
            {
                GameManager_.instance.signalCount ++;
                isLeftImageOn=false;
            }    
        }

        if (isRightImageOn)
        {
            if (buttonPressedRight)
            {
                GameManager_.instance.signalCount ++;
                isRightImageOn=false;
            }
        }
    }

    public void Gas()
    {
        // Gear picks the axis that gets throttle; a gear change while the button is held keeps the
        // old axis until GasOff.
        if (!gear)
        {
            VehicleStandardInput.gas = 1;    
        }
        else
        {
            VehicleStandardInput.gasBack = 1;
        }
    }
    public void GasOff()
    {
        // Both axes are cleared because the gear may have changed since Gas set one of them.
        VehicleStandardInput.gas = 0;
        VehicleStandardInput.gasBack = 0;
    }
    public void Brake() { VehicleStandardInput.brake = 1; }
    public void BrakeOff() { VehicleStandardInput.brake = 0; }
    public void GearD() { gear = false; }
    public void GearR() { gear = true; }
    public void Handbrake() { VehicleStandardInput.handbrake = 1; }
    public void HandbrakeOff() { VehicleStandardInput.handbrake = 0; }
    public void ArrowRight() { ArrowControl.right = true; }
    public void ArrowRightOff() { ArrowControl.right = false; ArrowControl.rightReturning = true; }
    public void ArrowLeft() { ArrowControl.left = true; }
    public void ArrowLeftOff() { ArrowControl.left = false; ArrowControl.leftReturning = true; }
    
    #region Player_Info_Image
    public void MoveForwardOn() { Utilities.MoveInScreenY(moveForwardRect); }
    public void MoveForwardOff() { Utilities.MoveOutScreenY(moveForwardRect, 100); }
    /// <summary>
    /// true marks the left prompt and mirrors the arrow image 180 degrees about Y; false marks the
    /// right prompt with the image unrotated, so only one side is marked at a time.
    /// </summary>
    public void MoveRightLeftOn(bool rightOrLeft)
    {
        if (rightOrLeft)
        {
            moveRightLeftRect.rotation = Quaternion.Euler(0, 180, 0);
            isLeftImageOn = true;
            isRightImageOn = false;
        }
        else
        {
            isRightImageOn = true;
            isLeftImageOn = false;
            moveRightLeftRect.rotation = Quaternion.Euler(0, 0, 0);
        }

        Utilities.MoveInScreenY(moveRightLeftRect);
    }
    public void MoveRightLeftOff()
    {
        // Clearing both flags means a signal switched on after the prompt is hidden no longer
        // scores.
        isLeftImageOn = false;
        isRightImageOn = false;
        Utilities.MoveOutScreenY(moveRightLeftRect, 100);
    }
    #endregion
    
    #region Endgames_operations
    public void Pause()
    {
        if (gameEndUI[0] != null)
        {
            // Zero timeScale freezes physics and scaled-time waits, and AudioListener.pause mutes
            // game audio until NormalizeTime.
            gameEndUI[0].SetActive(true);
            controlCanvas.SetActive(false);
            AudioListener.pause = true;
            Time.timeScale = 0;
        }
    }
    public void Menu()
    {
        // timeScale and AudioListener.pause are global and outlast a scene load, so they are
        // restored before loading.
        NormalizeTime();
        SceneManager.LoadScene(0);
    }
    public void Restart()
    {
        NormalizeTime();
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void OpenGarage()
    {
        NormalizeTime();
        MainMenu.isOpenGarage = true;
        SceneManager.LoadScene(0);
    }
    public void Continue()
    {
        if (gameEndUI[0] != null)
        {
            // timeScale below 1 means the game is paused, so Continue does nothing during play.
            if (Time.timeScale < 1f)
            {
                gameEndUI[0].SetActive(false);
                controlCanvas.SetActive(true);
                NormalizeTime();
            }
        }
    }
    public void NextLevelCareer()
    {
        int maxLevel = InstantiateManager.instance.levelData.levels.Length;
        // With 10 levels, selectedLevel 10 returns to the menu, while 4 becomes 5 and the current
        // scene reloads with it.
        if (maxLevel == PersistentData.instance.selectedLevel)
        {
            Menu();
        }
        else
        {
            PersistentData.instance.selectedLevel ++;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
    public void NextLevelCp()
    {
        int maxLevel = InstantiateManager.instance.cpData.cpLevels.Length;
        if (maxLevel == PersistentData.instance.selectedLevel)
        {
            // After the last checkpoint level, selectedLevel goes back to unlockedCheckpoint and
            // the same scene reloads instead of the menu.
            PersistentData.instance.selectedLevel = PersistentData.instance.unlockedCheckpoint;
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
        else
        {
            PersistentData.instance.selectedLevel ++;    
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
    #endregion
    
    #region Score Management
    /// <summary>
    /// Career results; the " x 100" and " x 10" labels only show the multipliers, and total arrives
    /// already computed by the caller.
    /// </summary>
    public void SetScores(int trafficLight, int signal, int levelBonus, int total)
    {
        trafficLightTxt.text = trafficLight.ToString() + " x 100"; 
        signalTxt.text = signal.ToString() + " x 10"; 
        bonusTxt.text = levelBonus.ToString(); 
        totalTxt.text = total.ToString(); 
    }
    /// <summary>
    /// Checkpoint-mode overload, with collected items labelled " x 10".
    /// </summary>
    public void SetScores(int collectedItem, int levelBonus, int total)
    {
        collectedItems.text = collectedItem.ToString() + " x 10"; 
        bonusTxtCp.text = levelBonus.ToString(); 
        totalTxtCp.text = total.ToString(); 
    }
    public void SetDriftScores(int driftPoint)
    {
        driftScoreText.text = "Total: " + driftPoint;
    }
    #endregion

    public void ShowGameEndMenu(int index)
    {
        // index must be within gameEndUI; the driving controls are hidden first.
        controlCanvas.SetActive(false);
        gameEndUI[index].SetActive(true);
    }
    /// <summary>
    /// Zeroes the shared wheel and pedal values and turns off any active signal with its lamp and
    /// sound.
    /// </summary>
    public void ResetCarInput()
    {
        Steer.wheelAngle = 0;

        VehicleStandardInput.gas = 0;
        VehicleStandardInput.gasBack = 0;
        VehicleStandardInput.brake = 0;
        VehicleStandardInput.handbrake = 0;

        TurnOffSignals();
    }

    private void NormalizeTime()
    {
        AudioListener.pause = false;
        Time.timeScale = 1f;
    }

    #region signalOps
    public void SignalRight()
    {
        // Each press toggles the right signal; switching it on cancels the left one by clearing
        // blinkLeft and buttonPressedLeft, so that coroutine ends at its next wake, up to 0.4 s
        // later, and hides its lamp.
        buttonPressedRight = !buttonPressedRight;

        OnTurnRight(buttonPressedRight);

        if (buttonPressedRight)
        {
            blinkLeft = false;
            buttonPressedLeft = false;

            if (vehicleAudio != null)
            {
                vehicleAudio.PlaySignalSound();
            }
        }
        else
        {
            if (vehicleAudio != null)
            {
                vehicleAudio.StopSignalSound();
            }
        }
    }
    public void SignalLeft()
    {
        // Mirror of SignalRight for the left side.
        buttonPressedLeft = !buttonPressedLeft;

        OnTurnLeft(buttonPressedLeft);

        if (buttonPressedLeft)
        {
            blinkRight = false;
            buttonPressedRight = false;

            if (vehicleAudio != null)
            {
                vehicleAudio.PlaySignalSound();
            }
        }
        else
        {
            if (vehicleAudio != null)
            {
                vehicleAudio.StopSignalSound();
            }
        }
    }
    public void TurnOffSignals()
    {
        // Only a side that is on is changed, so calling this with both signals off does nothing.
        if (buttonPressedLeft)
        {
            buttonPressedLeft = false;
            OnTurnLeft(false);

            if (vehicleAudio != null)
            {
                vehicleAudio.StopSignalSound();
            }
        }
        if (buttonPressedRight)
        {
            buttonPressedRight = false;
            OnTurnRight(false);

            if (vehicleAudio != null)
            {
                vehicleAudio.StopSignalSound();
            }
        }
    }

    private void OnTurnLeft(bool isTurning)
    {
        if (turnLeftLight != null)
        {
            if (isTurning)
            {
                // A quick toggle stops the old blink, so only one runs.
                if (blinkLeftRoutine != null) StopCoroutine(blinkLeftRoutine);
                blinkLeftRoutine = StartCoroutine(LightBlinkLeft(turnLeftLight));
            }
            else
            {
                // Clearing blinkLeft ends the coroutine loop at its next wake; the lamp is hidden
                // now instead of waiting for that.
                blinkLeft = false;
                turnLeftLight.SetActive(false);
            }
        }
    }

    private void OnTurnRight(bool isTurning)
    {
        if (turnRightLight != null)
        {
            if (isTurning)
            {
                if (blinkRightRoutine != null) StopCoroutine(blinkRightRoutine);
                blinkRightRoutine = StartCoroutine(LightBlinkRight(turnRightLight));
            }
            else
            {
                // As on the left, the loop stops at its next wake while the lamp goes dark at
                // once.
                blinkRight = false;
                turnRightLight.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Flips the lamp every 0.4 seconds and swaps the button sprite on each flip while blinkRight
    /// stays true, then leaves both off on exit. A routine halted by StopCoroutine skips those
    /// final lines; OnTurnRight only halts one when a new routine takes over the lamp.
    /// </summary>
    private IEnumerator LightBlinkRight(GameObject blinkingLight)
    {
        // Setting the flag inside the routine re-arms the loop after an off-then-on toggle has
        // cleared it.
        blinkRight = true;
        while (blinkRight == true)
        {
            if (blinkingLight.activeSelf)
            {
                blinkingLight.SetActive(false);
                signalRightImg.sprite = signalOnSprite;
            }
            else
            {
                blinkingLight.SetActive(true);
                signalRightImg.sprite = signalOffSprite;
            }
            yield return signalDelay;
        }
        blinkingLight.SetActive(false);
        signalRightImg.sprite = signalOffSprite;
    }
    /// <summary>
    /// Left-side twin of LightBlinkRight, driven by blinkLeft and signalLeftImg.
    /// </summary>
    private IEnumerator LightBlinkLeft(GameObject blinkingLight)
    {
        blinkLeft = true;
        while (blinkLeft == true)
        {
            if (blinkingLight.activeSelf)
            {
                blinkingLight.SetActive(false);
                signalLeftImg.sprite = signalOnSprite;
            }
            else
            {
                blinkingLight.SetActive(true);
                signalLeftImg.sprite = signalOffSprite;
            }
            yield return signalDelay;
        }
        blinkingLight.SetActive(false);
        signalLeftImg.sprite = signalOffSprite;
    }
    #endregion
}
