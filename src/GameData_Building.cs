using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Building table: one record per Building.BuildingType, plus the level tiers of the owned-count
/// limit and the building level table. -1 marks an unused value.
/// </summary>
public static class GameData_Building
{
    /// <summary>
    /// Value index in a building record. 12..21 are five job-cost (type, count) pairs and 22..31
    /// five reward (type, count) pairs; types are resource numbers. FloorBoxType is a
    /// FloorBox.FloorBoxType value (NULL, MAIN, TREE, FOOD, FARM, STORE, SHOP, MONSTER, DEFENCE,
    /// CASTLE, WAR, LUCKDROP, BUILD from 0). GetTime is in seconds, CreateDay is yyyyMMdd.
    /// </summary>
    public enum BuildingDataEnum
    {
        FloorBoxType = 0,
        BuildMaxCount = 1,
        AddActor = 2,
        WorkerCount = 3,
        GetTime = 4,
        BuildResType = 5,
        BuildResCount = 6,
        StoreVal = 7,
        CivilVal = 8,
        DefenceVal = 9,
        Special = 10,
        CreateDay = 11,

        WorkResType1 = 12,
        WorkResCount1 = 13,
        WorkResType2 = 14,
        WorkResCount2 = 15,
        WorkResType3 = 16,
        WorkResCount3 = 17,
        WorkResType4 = 18,
        WorkResCount4 = 19,
        WorkResType5 = 20,
        WorkResCount5 = 21,

        RewardType1 = 22,
        RewardCount1 = 23,
        RewardType2 = 24,
        RewardCount2 = 25,
        RewardType3 = 26,
        RewardCount3 = 27,
        RewardType4 = 28,
        RewardCount4 = 29,
        RewardType5 = 30,
        RewardCount5 = 31,

        SellOutReqType1 = 32,
        SellOutReqCount1 = 33,
    }

    /// <summary>
    /// Three (needLevel, adder) tiers: from island level needLevel on, the owned-count limit grows
    /// by adder. needLevel -1 marks an unused tier.
    /// </summary>
    public enum BuildingResLevelCountDataEnum
    {
        NeedLevel1 = 0,
        AddCount1 = 1,
        NeedLevel2 = 2,
        AddCount2 = 3,
        NeedLevel3 = 4,
        AddCount3 = 5,
    }

    /// <summary>
    /// Per building level: experience needed for the next level (-1 at the top level) and the
    /// work time in percent of the base time.
    /// </summary>
    public enum BuildingLevelDataEnum
    {
        NextLevelExp = 0,
        WorkTimePercent = 1,
    }

    #region Data
    /// <summary>
    /// id, the 34 values of BuildingDataEnum.
    /// </summary>
    public static ObscuredString BuildingList =
        "0,9,1,0,0,0,-1,-1,0,5,10,1,20170101,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,0|" +
        "1,1,3,2,0,30,-1,-1,0,2,0,0,20170101,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,10,-1,-1,-1,-1,-1,-1,-1,-1,1,50|" +
        "2,4,2,0,2,60,-1,-1,0,0,0,0,20170101,1,20,6011,2,-1,-1,-1,-1,-1,-1,6003,3,6001,2,102,100,1,5,-1,-1,1,100|" +
        "3,2,0,0,1,45,-1,-1,0,0,0,0,20170101,4,5,-1,-1,-1,-1,-1,-1,-1,-1,5,10,102,20,-1,-1,-1,-1,-1,-1,1,60|" +
        "4,3,0,0,1,90,-1,-1,0,0,0,0,20170301,6000,2,1,10,-1,-1,-1,-1,-1,-1,4,10,6022,1,102,30,-1,-1,-1,-1,1,80|" +
        "5,5,1,0,0,0,5,50,100,0,0,0,20170301,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,150|" +
        "6,6,1,0,1,120,-1,-1,0,1,0,0,20170601,6003,5,-1,-1,-1,-1,-1,-1,-1,-1,1,100,2,1,-1,-1,-1,-1,-1,-1,1,200|" +
        "7,7,0,0,3,180,-1,-1,0,0,0,0,20170601,4,10,6025,1,-1,-1,-1,-1,-1,-1,6012,2,101,50,31,5,-1,-1,-1,-1,1,0|" +
        "8,8,2,0,0,0,6,30,0,0,20,0,20170601,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,120|" +
        "9,10,1,0,0,0,-1,-1,0,0,5,0,20180101,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,0|" +
        "10,11,1,0,0,0,-1,-1,0,0,0,1,20180101,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,6024,1,-1,-1,-1,-1,-1,-1,-1,-1,1,0|" +
        "11,12,1,0,0,0,-1,-1,0,0,0,0,20180101,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,1,0";

    /// <summary>
    /// id, three (needLevel, adder) tiers.
    /// </summary>
    public static ObscuredString BuildingResLevelCountList =
        "0,1,1,-1,-1,-1,-1|" +
        "1,1,1,3,1,5,1|" +
        "2,1,1,2,1,-1,-1|" +
        "5,1,1,-1,-1,-1,-1|" +
        "6,2,1,-1,-1,-1,-1|" +
        "8,2,1,4,1,-1,-1|" +
        "9,3,1,-1,-1,-1,-1|" +
        "10,1,1,-1,-1,-1,-1|" +
        "11,1,1,-1,-1,-1,-1";

    /// <summary>
    /// level, next level experience, work time percent.
    /// </summary>
    public static ObscuredString BuildingLevelList = "1,100,100|2,200,90|3,400,80|4,800,70|5,-1,60";

    /// <summary>
    /// Building offers of the building box as SellListData.Init reads them: "buildingType, four
    /// (resType, count) price pairs, onSale, sortID"; resType -1 marks an unused price slot.
    /// </summary>
    public static ObscuredString SellList =
        "1,1,100,-1,0,-1,0,-1,0,1,1|" +
        "2,1,150,6011,2,-1,0,-1,0,1,2|" +
        "3,1,120,-1,0,-1,0,-1,0,1,3|" +
        "4,1,200,5,10,-1,0,-1,0,1,4|" +
        "5,1,300,2,2,-1,0,-1,0,1,5|" +
        "6,1,400,-1,0,-1,0,-1,0,1,6|" +
        "7,1,500,6,5,-1,0,-1,0,1,7|" +
        "8,1,350,2,5,-1,0,-1,0,1,8|" +
        "0,1,9999,-1,0,-1,0,-1,0,0,0";
    #endregion

    static GameData_Checker.DataTable buildingTable = new GameData_Checker.DataTable("GameData_Building.BuildingList", 35, () => BuildingList);
    static GameData_Checker.DataTable resLevelCountTable = new GameData_Checker.DataTable("GameData_Building.BuildingResLevelCountList", 7, () => BuildingResLevelCountList);
    static GameData_Checker.DataTable levelTable = new GameData_Checker.DataTable("GameData_Building.BuildingLevelList", 3, () => BuildingLevelList);

    //---------------------------
    public static bool LoadData()
    {
        bool loaded = buildingTable.Load();
        loaded &= resLevelCountTable.Load();
        loaded &= levelTable.Load();
        loaded &= GameData_Checker.ParseRecords("GameData_Building.SellList", SellList, 11) != null;
        return loaded;
    }
    //---------------------------
    public static string GetSellList()
    {
        return SellList;
    }
    //---------------------------
    public static int GetBuildingValue(Building.BuildingType _type, BuildingDataEnum _data)
    {
        return buildingTable.GetValue((int)_type, (int)_data);
    }
    //---------------------------
    public static int GetBuildingResLevelCountValue(Building.BuildingType _type, BuildingResLevelCountDataEnum _data)
    {
        return resLevelCountTable.GetValue((int)_type, (int)_data);
    }
    //---------------------------
    /// <summary>
    /// Level-table value; a level past the table reads the top level, a level below 1 reads
    /// level 1.
    /// </summary>
    public static int GetBuildingLevelValue(int _level, BuildingLevelDataEnum _data)
    {
        return levelTable.GetValue(ClampLevel(_level), (int)_data);
    }
    //---------------------------
    /// <summary>
    /// Payout for selling the building: SellOutReqCount1 for each level, e.g. 100 at level 3
    /// gives 300. An unused count gives 0.
    /// </summary>
    public static int GetSellValueByLevel(Building.BuildingType _type, int _level)
    {
        int count = GetBuildingValue(_type, BuildingDataEnum.SellOutReqCount1);
        if (count <= 0) return 0;

        return count * System.Math.Max(1, _level);
    }
    //---------------------------
    /// <summary>
    /// Work time at a building level: the base time times the level's WorkTimePercent, e.g. 60 s
    /// at 90% gives 54 s. A base time of 0 or less is returned as it is.
    /// </summary>
    public static int GetSubTimeValueByLevel(int _level, int _time)
    {
        if (_time <= 0) return _time;

        int percent = GetBuildingLevelValue(_level, BuildingLevelDataEnum.WorkTimePercent);
        if (percent < 0) return _time;

        return (int)((long)_time * percent / 100);
    }
    //---------------------------
    static int ClampLevel(int _level)
    {
        if (_level < 1) return 1;

        int topLevel = 1;
        foreach (int level in levelTable.GetIDs())
        {
            if (level == _level) return _level;
            if (level > topLevel) topLevel = level;
        }
        return _level > topLevel ? topLevel : 1;
    }
}
