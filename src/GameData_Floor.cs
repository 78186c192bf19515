using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Floor table, one record per Floor.FloorType, and the floor sell list of the floor shop.
/// </summary>
public static class GameData_Floor
{
    /// <summary>
    /// Value index in a floor record. CreateDay is yyyyMMdd (-1 for none).
    /// </summary>
    public enum FloorDataEnum
    {
        CreateDay = 0,
    }

    #region Data
    /// <summary>
    /// id, CreateDay.
    /// </summary>
    public static ObscuredString FloorList = "0,-1|1,20170101|2,20170101|3,20180101|4,20180101";

    /// <summary>
    /// Offers as SellListData.Init reads them: "floorType,resType,count,onSale" (a FloorNULL offer
    /// is the random floor), or 11 fields "type,res1,count1,res2,count2,res3,count3,res4,count4,onSale,sortID".
    /// </summary>
    public static ObscuredString SellList = "1,1,100,1|2,1,250,1|3,2,5,1|4,2,10,0|0,1,150,1";
    #endregion

    static GameData_Checker.DataTable floorTable = new GameData_Checker.DataTable("GameData_Floor.FloorList", 2, () => FloorList);

    //---------------------------
    /// <summary>
    /// Parses the floor table and checks that every sell-list record has 4 or 11 numbers.
    /// </summary>
    public static bool LoadData()
    {
        bool loaded = floorTable.Load();
        loaded &= GameData_Checker.ParseRecords("GameData_Floor.SellList", SellList, 4, 11) != null;
        return loaded;
    }
    //---------------------------
    public static int GetFloorValue(Floor.FloorType _type, FloorDataEnum _data)
    {
        return floorTable.GetValue((int)_type, (int)_data);
    }
    //---------------------------
    public static string GetSellList()
    {
        return SellList;
    }
}
