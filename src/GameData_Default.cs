using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Start values of a new profile, the island level table, the floor-unlock rewards and the army
/// numbers. -1 marks an unused value.
/// </summary>
public static class GameData_Default
{
    public enum DefineValue
    {
        ErrorValue = -1,
        // Building id of a floor box with no building
        NoBuilding = -999,
    }

    /// <summary>
    /// Five (resource number, count) pairs per unlocked floor, slots 0..9.
    /// </summary>
    public enum UnLockFloorDataEnum
    {
        UnLockResourceType01ID = 0,
        UnLockResourceCount01 = 1,
        UnLockResourceType02ID = 2,
        UnLockResourceCount02 = 3,
        UnLockResourceType03ID = 4,
        UnLockResourceCount03 = 5,
        UnLockResourceType04ID = 6,
        UnLockResourceCount04 = 7,
        UnLockResourceType05ID = 8,
        UnLockResourceCount05 = 9,
    }

    /// <summary>
    /// Keys of DefaultList. StoreBoxItem1..4 are the Item.ItemType values of the four store-bar
    /// slots; ArmyRecoverTime is in seconds per troop.
    /// </summary>
    public enum DefaultDataEnum
    {
        StartCoins = 0,
        StartGems = 1,
        StartIslandLevel = 2,
        StartDefencePower = 3,
        StoreBoxItem1 = 4,
        StoreBoxItem2 = 5,
        StoreBoxItem3 = 6,
        StoreBoxItem4 = 7,
        ArmyLimit = 8,
        ArmyManID = 9,
        ArmyRecoverTime = 10,
    }

    /// <summary>
    /// Value index in a DefaultFloorBoxList or DefaultExploreMapList record; item slots 1..6
    /// follow Item1.
    /// </summary>
    public enum DefaultFloorBoxDataEnum
    {
        FloorType = 0,
        BuildingID = 1,
        Level = 2,
        MissionID = 3,
        MonsterCount = 4,
        Item1 = 5,
    }

    /// <summary>
    /// Screen distance of one fingertip; the working box's info box sits this far left of the
    /// touch.
    /// </summary>
    public const float FINGER_SIZE_WIDTH = 60f;

    #region Data
    /// <summary>
    /// key (DefaultDataEnum), value.
    /// </summary>
    public static ObscuredString DefaultList = "0,500|1,20|2,1|3,0|4,0|5,3|6,11|7,12|8,10|9,0|10,300";

    /// <summary>
    /// setting id, start value. 1000 is the army troop count, 1010 the last army recovery time
    /// (Unix milliseconds; a new profile stamps it with the current time).
    /// </summary>
    public static ObscuredString DefaultSettingList = "1000,5|1010,0";

    /// <summary>
    /// floor box id, floor type, building id, building level, mission set id, monster count, six
    /// item slots (the building ids the battle ground puts on its tiles; -1 an unused slot).
    /// </summary>
    public static ObscuredString DefaultFloorBoxList =
        "0,1,0,1,-1,0,-1,-1,-1,-1,-1,-1|" +
        "1,1,1,1,-1,0,-1,-1,-1,-1,-1,-1|" +
        "2,1,2,1,-1,0,-1,-1,-1,-1,-1,-1|" +
        "3,1,3,1,-1,0,-1,-1,-1,-1,-1,-1|" +
        "4,2,7,1,1,3,-1,-1,-1,-1,-1,-1|" +
        "5,0,-999,1,-1,0,-1,-1,-1,-1,-1,-1";

    /// <summary>
    /// The explore map (the war world's floor boxes), records as in DefaultFloorBoxList.
    /// </summary>
    public static ObscuredString DefaultExploreMapList = "5,2,7,1,-1,3,1,2,3,4,5,6";

    /// <summary>
    /// item id (Item.ItemType), count.
    /// </summary>
    public static ObscuredString DefaultItemList = "0,5|3,2|11,3";

    /// <summary>
    /// plain resource type (ResourceType below 2000, other than coins, gems and experience), count.
    /// </summary>
    public static ObscuredString DefaultResourceList = "4,20";

    /// <summary>
    /// island level, experience needed for the next level (-1 at the top level).
    /// </summary>
    public static ObscuredString IslandLevelList = "1,100|2,300|3,600|4,1000|5,-1";

    /// <summary>
    /// floor index, five (resource number, count) pairs.
    /// </summary>
    public static ObscuredString UnLockFloorList =
        "1,1,100,-1,-1,-1,-1,-1,-1,-1,-1|" +
        "2,1,200,2,1,-1,-1,-1,-1,-1,-1|" +
        "3,1,300,6012,2,2,2,-1,-1,-1,-1";
    #endregion

    static GameData_Checker.DataTable defaultTable = new GameData_Checker.DataTable("GameData_Default.DefaultList", 2, () => DefaultList);
    static GameData_Checker.DataTable settingTable = new GameData_Checker.DataTable("GameData_Default.DefaultSettingList", 2, () => DefaultSettingList);
    static GameData_Checker.DataTable floorBoxTable = new GameData_Checker.DataTable("GameData_Default.DefaultFloorBoxList", 12, () => DefaultFloorBoxList);
    static GameData_Checker.DataTable exploreMapTable = new GameData_Checker.DataTable("GameData_Default.DefaultExploreMapList", 12, () => DefaultExploreMapList);
    static GameData_Checker.DataTable itemTable = new GameData_Checker.DataTable("GameData_Default.DefaultItemList", 2, () => DefaultItemList);
    static GameData_Checker.DataTable resourceTable = new GameData_Checker.DataTable("GameData_Default.DefaultResourceList", 2, () => DefaultResourceList);
    static GameData_Checker.DataTable islandLevelTable = new GameData_Checker.DataTable("GameData_Default.IslandLevelList", 2, () => IslandLevelList);
    static GameData_Checker.DataTable unLockFloorTable = new GameData_Checker.DataTable("GameData_Default.UnLockFloorList", 11, () => UnLockFloorList);

    //---------------------------
    public static bool LoadData()
    {
        bool loaded = defaultTable.Load();
        loaded &= settingTable.Load();
        loaded &= floorBoxTable.Load();
        loaded &= exploreMapTable.Load();
        loaded &= itemTable.Load();
        loaded &= resourceTable.Load();
        loaded &= islandLevelTable.Load();
        loaded &= unLockFloorTable.Load();
        return loaded;
    }
    //---------------------------
    public static int GetUnLockFloorValue(int _index, UnLockFloorDataEnum _data)
    {
        return unLockFloorTable.GetValue(_index, (int)_data);
    }
    //---------------------------
    public static int GetDefaultValue(DefaultDataEnum _data)
    {
        return defaultTable.GetValue((int)_data, 0);
    }
    //---------------------------
    /// <summary>
    /// Experience needed to leave the island level; -1 at the top level or past the table.
    /// </summary>
    public static int GetIslandLevelExp(int _level)
    {
        return islandLevelTable.GetValue(_level, 0);
    }
    //---------------------------
    /// <summary>
    /// Start settings: setting id → value.
    /// </summary>
    public static Dictionary<int, int> GetDefaultSettings()
    {
        return GetPairs(settingTable);
    }
    //---------------------------
    /// <summary>
    /// Start items: item id → count.
    /// </summary>
    public static Dictionary<int, int> GetDefaultItems()
    {
        return GetPairs(itemTable);
    }
    //---------------------------
    /// <summary>
    /// Start stock of plain resources: resource type → count.
    /// </summary>
    public static Dictionary<int, int> GetDefaultResources()
    {
        return GetPairs(resourceTable);
    }
    //---------------------------
    /// <summary>
    /// Floor box ids of a new island, or with _exploreMap of its explore map, in table order.
    /// </summary>
    public static List<int> GetDefaultFloorBoxIDs(bool _exploreMap = false)
    {
        return (_exploreMap ? exploreMapTable : floorBoxTable).GetIDs();
    }
    //---------------------------
    public static int GetDefaultFloorBoxValue(int _floorBoxID, DefaultFloorBoxDataEnum _data, bool _exploreMap = false)
    {
        return (_exploreMap ? exploreMapTable : floorBoxTable).GetValue(_floorBoxID, (int)_data);
    }
    //---------------------------
    static Dictionary<int, int> GetPairs(GameData_Checker.DataTable _table)
    {
        Dictionary<int, int> pairs = new Dictionary<int, int>();
        foreach (int id in _table.GetIDs())
        {
            pairs.Add(id, _table.GetValue(id, 0));
        }
        return pairs;
    }
}
