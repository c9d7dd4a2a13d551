/*
 * Serializable data for an asset made from the create menu: each car's unlock and rim/color
 * selection state, with flags sized for five rims and seven colors, plus car names, prices,
 * materials and upgrade prices.
 */
using System;
using UnityEngine;

[Serializable]
public class CarDataSlots
{
    public bool carUnlocked;
    public byte rimIndex;
    public byte colorIndex;
    
    [Space(2)]
    public bool[] rims = new bool[5];

    [Space(2)]
    public bool[] colors = new bool[7];
}

[Serializable]
public class CarFeature
{
    public string name;
    public int carPrice;
    public Material carMaterial;
}

[CreateAssetMenu(menuName = ConstData.assetMenu + "Car Data")]
public class CarData : ScriptableObject
{
    [SerializeField]
    public CarDataSlots[] carDataSlots;
    public CarFeature[] carFeatures;

    public int[] rimPrices;
    public int colorPrice;
}
