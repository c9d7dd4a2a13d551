/*
 * Serializable record of owned car, money, unlocked progress and ad removal.
 */
using System;

[Serializable]
public class GameData
{
    public byte ownedCarIndex;
    public int playerMoney;
    public int unlockedCareer;
    public int unlockedCheckpoint;

    public bool isRemovedAds;
}
