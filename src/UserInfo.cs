/*
 * Player state: level, region, and ownership arrays sized from GameDataBase's item lists. LoadData
 * needs GameDataBase.LoadData to have run first, or the list counts throw on null.
 */
using System;
using System.Globalization;

public class UserInfo
{
    public int level;
    public string countryCode;

    // -1 or false: not owned
    public int[] riffleDurability;
    public int[] bulletCount;
    public bool[] scope;
    public bool[] arm;

    public int currentRiffleIndex;
    public int currentBulletIndex;
    public int currentScopeIndex;
    public int currentArmIndex;

    /// <summary>
    /// Sets up a new player: level 1, with item 0 of each kind owned and equipped.
    /// </summary>
    public void LoadData()
    {
        GameDataBase gameDataBase = GameDataBase.GetInstance();

        level = 1;
        countryCode = RegionInfo.CurrentRegion.TwoLetterISORegionName;

        riffleDurability = new int[gameDataBase.rifleDatase.Count];
        bulletCount = new int[gameDataBase.bulletDatase.Count];
        scope = new bool[gameDataBase.scopeDatase.Count];
        arm = new bool[gameDataBase.armDatase.Count];

        // With three rifles, riffleDurability becomes [0, -1, -1]: the first is owned with 0, the
        // others are not owned. The bool arrays start false, so only index 0 is set. An empty list
        // makes the index-0 writes throw.
        Array.Fill(riffleDurability, -1);
        Array.Fill(bulletCount, -1);
        riffleDurability[0] = 0;
        bulletCount[0] = 0;
        scope[0] = true;
        arm[0] = true;
    }
}
