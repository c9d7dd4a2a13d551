using UnityEngine;

/// <summary>
/// Carries the garage's data from the menu into the game scene. Scene loads keep it; a second copy
/// destroys itself.
/// </summary>
public class PersistentData : MonoBehaviour
{
    public static PersistentData instance;

    /// <summary>
    /// A field, not a property: GameMode.StartLevel passes it as out.
    /// </summary>
    public int selectedLevel;

    public int playerMoney, ownedCarIndex, currentCarRimIndex, currentCarColorIndex;
    public int unlockedCareer, unlockedCheckpoint;
    public bool isRemovedAds;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetDatas(int money, int car, int rim, int color, int career, int checkpoint, bool removedAds)
    {
        playerMoney = money;
        ownedCarIndex = car;
        currentCarRimIndex = rim;
        currentCarColorIndex = color;
        unlockedCareer = career;
        unlockedCheckpoint = checkpoint;
        isRemovedAds = removedAds;
    }
}
