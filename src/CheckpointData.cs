/*
 * Asset data for checkpoint mode: one icon prefab and map shared by all levels, plus one
 * CheckpointLevels entry per level, indexed as selectedLevel minus one.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = ConstData.assetMenu + "CheckpointData")]
public class CheckpointData : ScriptableObject
{
    [SerializeField]
    public GameObject cpIconPrefab;

    public GameObject cpMap;

    public CheckpointLevels[] cpLevels;  
}

[Serializable]
public class CheckpointLevels
{
    public string levelName;

    public float levelTime;

    public int levelBonus;
    
    [Space(5)]                            // arabalarin transform.pozisyonları.
    public Transform carPosition;

    /// <summary>
    /// Reached in array order; the level is won when the count of reached points equals this
    /// length.
    /// </summary>
    public Transform[] cpPositions;

    public GameObject levelPrefab;
}
