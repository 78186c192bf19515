using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Item table, one record per Item.ItemType. An item without a record reads -1 everywhere.
/// </summary>
public static class GameData_Item
{
    /// <summary>
    /// Value index in an item record. Display -1 keeps the item out of the store drawer.
    /// </summary>
    public enum ItemDataEnum
    {
        Display = 0,
    }

    #region Data
    /// <summary>
    /// id, Display.
    /// </summary>
    public static ObscuredString ItemList = "0,1|1,1|2,1|3,1|11,1|12,1|14,1|16,-1|22,1|25,-1|26,-1|31,-1";
    #endregion

    static GameData_Checker.DataTable itemTable = new GameData_Checker.DataTable("GameData_Item.ItemList", 2, () => ItemList);

    //---------------------------
    public static bool LoadData()
    {
        return itemTable.Load();
    }
    //---------------------------
    public static int GetItemValue(int _itemID, ItemDataEnum _data)
    {
        return itemTable.GetValue(_itemID, (int)_data);
    }
}
