using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Work job numbers: the price of finishing a running job at once.
/// </summary>
public static class GameData_WorkData
{
    /// <summary>
    /// Keys of WorkDataList.
    /// </summary>
    public enum WorkDataEnum
    {
        SpeedUpSecondsPerDiamond = 0,
    }

    /// <summary>
    /// Currency a speed-up is paid in.
    /// </summary>
    public static readonly ResourceType SPEED_UP_RES_TYPE = ResourceType.Gems;

    #region Data
    /// <summary>
    /// key (WorkDataEnum), value.
    /// </summary>
    public static ObscuredString WorkDataList = "0,60";
    #endregion

    static GameData_Checker.DataTable workTable = new GameData_Checker.DataTable("GameData_WorkData.WorkDataList", 2, () => WorkDataList);

    //---------------------------
    public static bool LoadData()
    {
        return workTable.Load();
    }
    //---------------------------
    /// <summary>
    /// One diamond for each started SpeedUpSecondsPerDiamond of time left, e.g. 61 s left at 60 s
    /// per diamond costs 2; nothing when no time is left.
    /// </summary>
    public static int GetSpeedUpDimaondCount(long _secondsLeft)
    {
        if (_secondsLeft <= 0) return 0;

        long secondsPerDiamond = workTable.GetValue((int)WorkDataEnum.SpeedUpSecondsPerDiamond, 0);

        return (int)((_secondsLeft + secondsPerDiamond - 1) / secondsPerDiamond);
    }
}
