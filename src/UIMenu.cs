using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu scene's UI. popUps[3] is the store, popUps[4] the purchase message, popUps[5] the buy
/// dialog.
/// </summary>
public class UIMenu : MonoBehaviour
{
    public static UIMenu instance;

    public Text gameModeText, moneyText, carPriceText;

    public RectTransform selectMode, levels, levelFirst, levelsSecond, colorButtons, rimButtons, garageDown;
    public RectTransform[] popUps;

    public GameObject loading, buyColorObject, buyRimObject, buyButtonObject, giftButton;
    public GameObject facebookBtn, facebookTick, youtubeBtn, youtubeTick;

    /// <summary>
    /// Lock i belongs to part i + 1; box i marks part i as chosen.
    /// </summary>
    public GameObject[] rimLocks, colorLocks, rimBox, colorBox;

    public Image loadingImg, blackBackground;

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);
    }

    public void ShowPurchase(string message)
    {
        popUps[4].GetComponentsInChildren<Text>()[0].text = message;
        Utilities.FadeInImage(blackBackground);
        Utilities.MoveInScreenX(popUps[4]);
    }
}
