/// <summary>
/// Army formulas; the numbers come from GameData_Default.
/// </summary>
public class MelsatixFormula
{
    static MelsatixFormula instance = null;

    public static MelsatixFormula GetInstance()
    {
        if (instance == null)
        {
            instance = new MelsatixFormula();
        }
        return instance;
    }

    //---------------------------
    /// <summary>
    /// Most troops the army holds.
    /// </summary>
    public int GetArmyLimit()
    {
        return GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.ArmyLimit);
    }
    //---------------------------
    /// <summary>
    /// Model id of the army's soldiers.
    /// </summary>
    public int GetArmyManId()
    {
        return GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.ArmyManID);
    }
    //---------------------------
    /// <summary>
    /// Seconds to recover one troop.
    /// </summary>
    public int GetArmyRecoverTime()
    {
        return GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.ArmyRecoverTime);
    }
}
