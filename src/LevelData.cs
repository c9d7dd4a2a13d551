/*
 * Asset data for career, drift and stunt: shared drift and stunt maps, career maps and parked-car
 * prefabs picked by index, and one Levels entry per career level.
 */
using UnityEngine;
using System;

[CreateAssetMenu(menuName = ConstData.assetMenu + "LevelData")]
public class LevelData : ScriptableObject
{
    
    [SerializeField]
    public GameObject driftMap;
    
    public GameObject stuntMap;

    public GameObject[] levelMaps;

    public GameObject[] levelCars;

    public Levels[] levels;

}

[Serializable]
public class Levels
{
    public string levelName;

    public int levelBonus = 100;

    [Space(5)]                            // arabalarin transform.pozisyonları.
    public int mapIndex;

    public Transform carPosition;

    public Transform finishPos;

    public GameObject levelPrefab;

    /// <summary>
    /// Pose markers for parked cars; the leading digits of each name pick the levelCars prefab.
    /// </summary>
    public Transform[] levelCars;    
}
