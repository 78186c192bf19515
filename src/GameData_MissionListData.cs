using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Mission list. Requirements are resource numbers matched against MissionListController.LogAction:
/// 30000 + action (44000 + building finish work, 40000 + building start work, 36000 + building
/// upgrade, 32000 + building count, 31000 unlock layer, 30001/30002 other actions), 6000 + item,
/// 2000 + building, or a plain resource such as coins. -1 marks an unused slot.
/// </summary>
public static class GameData_MissionListData
{
    /// <summary>
    /// Value index in a mission record. RequireCount is the amount asked (the target level for
    /// upgrades, the layer group for unlocks); RequireSubValue is the number of buildings an
    /// upgrade asks for. StartDisplay 1 shows the mission from the start; NextMission is shown
    /// once this one is finished.
    /// </summary>
    public enum MissionListDataEnum
    {
        MissionIcon = 0,
        Requirement1 = 1,
        RequireCount1 = 2,
        RequireSubValue1 = 3,
        Requirement2 = 4,
        RequireCount2 = 5,
        RequireSubValue2 = 6,
        Requirement3 = 7,
        RequireCount3 = 8,
        RequireSubValue3 = 9,
        StartDisplay = 10,
        NextMission = 11,
    }

    #region Data
    /// <summary>
    /// id, the 12 values of MissionListDataEnum. Each asks only what play advances: work started
    /// (WorkingTimeBox) or finished (FloorBox), and buildings owned or their levels, counted live
    /// at each log (a collected job that adds building experience logs 36000).
    /// </summary>
    public static ObscuredString MissionList =
        "1,1,44001,3,-1,-1,-1,-1,-1,-1,-1,1,-1|" +
        "2,2003,40003,1,-1,-1,-1,-1,-1,-1,-1,1,-1|" +
        "3,2002,32002,1,-1,-1,-1,-1,-1,-1,-1,1,-1|" +
        "4,2002,36002,2,1,-1,-1,-1,-1,-1,-1,0,-1|" +
        "5,2002,40002,1,-1,44002,1,-1,-1,-1,-1,1,4";
    #endregion

    static GameData_Checker.DataTable missionTable = new GameData_Checker.DataTable("GameData_MissionListData.MissionList", 13, () => MissionList);

    //---------------------------
    public static bool LoadData()
    {
        return missionTable.Load();
    }
    //---------------------------
    /// <summary>
    /// -1 for an unknown mission.
    /// </summary>
    public static int GetMissionListValue(int _missionID, MissionListDataEnum _data)
    {
        return missionTable.GetValue(_missionID, (int)_data);
    }
    //---------------------------
    /// <summary>
    /// Mission ids in table order.
    /// </summary>
    public static List<int> GetMissionIDs()
    {
        return missionTable.GetIDs();
    }
}
