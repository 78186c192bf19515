using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Mission sets of floor boxes (UserFloorBox.getMissionID): what the box asks for and what it
/// gives. -1 marks an unused slot.
/// </summary>
public static class GameData_MissionData
{
    public enum DefineValue
    {
        ErrorValue = -1,
    }

    /// <summary>
    /// Value index in a mission set record: one block of 8 values, the required resource
    /// (type, count), two reward buildings (id, count) from MissionBuildingID to
    /// MissionBuildingCount, and one armor (id, count). Types and ids are resource numbers.
    /// </summary>
    public enum MissionSetDataEnum
    {
        MissionRequireType = 0,
        MissionRequireCount = 1,
        MissionBuildingID = 2,
        MissionBuilding1Count = 3,
        MissionBuilding2ID = 4,
        MissionBuildingCount = 5,
        MissionArmorID = 6,
        MissionArmorCount = 7,
    }

    #region Data
    /// <summary>
    /// id, the 8 values of MissionSetDataEnum.
    /// </summary>
    public static ObscuredString MissionSetList =
        "1,6000,5,2002,1,1,50,6025,1|" +
        "2,1,200,2005,1,-1,-1,6026,1|" +
        "3,-1,-1,1,100,-1,-1,-1,-1";
    #endregion

    static GameData_Checker.DataTable missionSetTable = new GameData_Checker.DataTable("GameData_MissionData.MissionSetList", 9, () => MissionSetList);

    //---------------------------
    public static bool LoadData()
    {
        return missionSetTable.Load();
    }
    //---------------------------
    /// <summary>
    /// ErrorValue for an unknown set or slot.
    /// </summary>
    public static int GetMissionSetData(int _missionSetID, MissionSetDataEnum _data)
    {
        return missionSetTable.GetValue(_missionSetID, (int)_data);
    }
}
