/*
 * Builds the scene for the selected mode before play starts. Awake registers the singleton, picks
 * level data from PersistentData.selectedLevel, spawns the maps, level prefab and parked cars or
 * checkpoint icon, and records the player's spawn pose. Last, it spawns the owned player car at
 * that pose. GameManager_ reads carRigidbody, levelBonus, levelTime, finish and cpIcon in its
 * Start, and calls GetCpCount and SetCpTransform as checkpoints are reached. Start wires the reset
 * button for the non-career modes.
 */
using UnityEngine;

using EVP;

public class InstantiateManager : MonoBehaviour
{
    public static InstantiateManager instance = null;

    [Header("Data Files")]
    public LevelData levelData;

    public CheckpointData cpData;

    public PlayerCars playerCars;
    
    
    [Space(5)]
    [Header("Common Objects")]

    public GameObject finish;

    /// <summary>
    /// Active only in career mode; each mode's init sets it.
    /// </summary>
    public GameObject trafficSpawner;             // sadece career istedigi haricinde pasifleştir.

    [HideInInspector]
    public Rigidbody carRigidbody;

    [HideInInspector]
    public int levelBonus;

    [HideInInspector]
    public float levelTime;

    [HideInInspector]
    public VehicleController currentCar;

    [HideInInspector]
    public GameObject cpIcon;

    Vector3 carPos, finishPos;

    Quaternion carRot, finishRot;

    /// <summary>
    /// Taken from the spawned car so that the reset button acts on that instance.
    /// </summary>
    VehicleStandardInput vehicleInput;
    
    int levelIndex;

    

    private void Awake()
    {
        if (instance == null)
            instance = this;
        else
            Destroy(gameObject);


        // selectedLevel counts from 1, so level 1 reads entry 0.
        levelIndex = PersistentData.instance.selectedLevel - 1;

        switch (GameMode.gameType)
        {
            case GameMode.GameType.Career:
                InitCareer();
                break;
            case GameMode.GameType.Checkpoint:
                InitCheckpoint();
                break;
            case GameMode.GameType.Drift:
                InitDrift();
                break;
            case GameMode.GameType.Stunt:
                InitStunt();
                break;
            default:
                break;
        }

        // Must run after the mode init, which sets carPos and carRot; an unmatched mode leaves
        // both at their zero defaults.
        InitCommonObjects();
    }

    private void Start()
    {
        if(GameMode.gameType == GameMode.GameType.Checkpoint || GameMode.gameType == GameMode.GameType.Drift || GameMode.gameType == GameMode.GameType.Stunt)
        {
            UIGame.instance.resetCarButton.gameObject.SetActive(true);
            vehicleInput = currentCar.GetComponent<VehicleStandardInput>();
            UIGame.instance.resetCarButton.onClick.AddListener(() => { vehicleInput.ResetCar(); });
        }
        else
        {
            UIGame.instance.resetCarButton.gameObject.SetActive(false);
        }
        

    }

    void InitCareer()
    {
        trafficSpawner.SetActive(true);
        levelIndex = PersistentData.instance.selectedLevel - 1;
        levelBonus = levelData.levels[levelIndex].levelBonus;

        // Levels share maps, and mapIndex picks one from levelMaps.
        var index = levelData.levels[levelIndex].mapIndex;

        Instantiate(levelData.levels[levelIndex].levelPrefab, Vector3.zero, Quaternion.identity);

        Instantiate(levelData.levelMaps[index], Vector3.zero, Quaternion.identity);

        if(levelData.levels[levelIndex].levelCars.Length > 0)
        {
            Vector3 p; Quaternion r;
            int ind=0;

        
            // Each Transform marks the pose of one parked car; FindCarIndex picks its prefab from
            // the Transform's name.
            for(int i=0; i < levelData.levels[levelIndex].levelCars.Length; i++)
            {
                ind = FindCarIndex(i);
                p = levelData.levels[levelIndex].levelCars[i].position;
                r = Quaternion.Euler(levelData.levels[levelIndex].levelCars[i].eulerAngles);
                Instantiate(levelData.levelCars[ind], p, r);
            }

        }

        carPos = levelData.levels[levelIndex].carPosition.position;
        carRot = Quaternion.Euler(levelData.levels[levelIndex].carPosition.eulerAngles);
        finishPos = levelData.levels[levelIndex].finishPos.position;
        finishRot = Quaternion.Euler(levelData.levels[levelIndex].finishPos.eulerAngles);

        // The field is replaced by the spawned copy, so GameManager_ later deactivates the
        // instance and not the prefab.
        finish = Instantiate(finish, finishPos, finishRot);

        finish.SetActive(true);
    }

    void InitCheckpoint()
    {
        trafficSpawner.SetActive(false);

        levelIndex = PersistentData.instance.selectedLevel - 1;

        // A selectedLevel of 0 or less falls back to the second checkpoint level.
        if (levelIndex < 0)
            levelIndex = 1;

        levelBonus = cpData.cpLevels[levelIndex].levelBonus;
        levelTime = cpData.cpLevels[levelIndex].levelTime;

        Instantiate(cpData.cpMap, Vector3.zero, Quaternion.identity);

        Instantiate(cpData.cpLevels[levelIndex].levelPrefab, Vector3.zero, Quaternion.identity);

        // One icon serves every checkpoint; SetCpTransform moves it on after each pass.
        cpIcon = Instantiate(cpData.cpIconPrefab, cpData.cpLevels[levelIndex].cpPositions[0].position, Quaternion.identity);

        carPos = cpData.cpLevels[levelIndex].carPosition.position;
        carRot = Quaternion.Euler(cpData.cpLevels[levelIndex].carPosition.eulerAngles);
    }
    
    void InitDrift()
    {
        trafficSpawner.SetActive(false);

        Instantiate(levelData.driftMap, Vector3.zero, Quaternion.identity);

        // Drift and stunt share this fixed spawn pose.
        carPos = new Vector3(-116, 0, 110);
        carRot = Quaternion.Euler(new Vector3(0, -90, 0));
    }

    void InitStunt()
    {
        trafficSpawner.SetActive(false);

        Instantiate(levelData.stuntMap, Vector3.zero, Quaternion.identity);

        carPos = new Vector3(-116, 0, 110);
        carRot = Quaternion.Euler(new Vector3(0, -90, 0));


    }

    void InitCommonObjects()
    {
        // Spawns the owned car prefab; the rigidbody is what GameManager_ watches for the stop
        // speed.
        currentCar = Instantiate(playerCars.cars[PersistentData.instance.ownedCarIndex], carPos, carRot);
        carRigidbody = currentCar.GetComponent<Rigidbody>();
    }


    /// <summary>
    /// Reads the prefab index from the marker's name: two leading digits if both parse, else the
    /// first character, else 0. For example, "12Sedan" gives 12, "3Truck" gives 3 and "Van" gives
    /// 0. Names need at least two characters.
    /// </summary>
    int FindCarIndex(int i)
    {

        int index = 0;
        string n =  levelData.levels[levelIndex].levelCars[i].name;
        n = n.Substring(0, 2);

        if (!int.TryParse(n, out index))
        {
            int.TryParse(n.Substring(0,1), out index);
        }

        return index;
    }

    /// <summary>
    /// index is the count of points already passed, so it must be below GetCpCount.
    /// </summary>
    public void SetCpTransform(int index)
    {
        cpIcon.transform.position = cpData.cpLevels[levelIndex].cpPositions[index].position;
    }

    public int GetCpCount()
    {
        return cpData.cpLevels[levelIndex].cpPositions.Length;
    }

    
}
