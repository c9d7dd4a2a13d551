using UnityEngine;

/// <summary>
/// Opens and closes the garage, and stores the control scheme that SetControl and Steer read.
/// </summary>
public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set by UIGame.OpenGarage so that the menu opens on the garage.
    /// </summary>
    public static bool isOpenGarage;

    public RectTransform garage;

    void Start()
    {
        if (isOpenGarage)
        {
            isOpenGarage = false;
            OpenGarage();
        }
    }

    public void OpenGarage()
    {
        Utilities.MoveInScreenX(garage);
        Utilities.MoveOutScreenX(UIMenu.instance.selectMode, -800f);
        SoundManager.instance.PlayButtonSound();
    }

    public void CloseGarage()
    {
        Utilities.MoveOutScreenX(garage, 800f);
        Utilities.MoveInScreenX(UIMenu.instance.selectMode);
        Garage.instance.UpdateCurrentCarAtMenu();
        SoundManager.instance.PlayButtonSound();
    }

    /// <summary>
    /// 0 left wheel, 1 tilt, 2 arrows, 3 right wheel.
    /// </summary>
    public void SelectControl(int control)
    {
        PlayerPrefs.SetInt("control", control);
        SoundManager.instance.PlayButtonSound();
    }
}
