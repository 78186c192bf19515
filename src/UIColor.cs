/*
 * Holds shared UI colors and maps resource types and floor box types to display colors. Integer
 * resource types at or above SporeRes fall back to the NULL color; Coins and Gems get fixed colors
 * and other types get white. A building's color comes from its floor box type in the building data
 * table, which indexes a fixed palette.
 */
using UnityEngine;

public class UIColor
{
    public static Color ColorBlue = new Color(0.39215687f, 0.69803923f, 1, 1);
    public static Color ColorBlue2 = new Color(0.4627451f, 0.74509805f, 0.7882353f, 1);
    public static Color ColorGreen = new Color(0.32156864f, 0.8901961f, 0.34117648f, 1);
    public static Color ColorOrange = new Color(1, 0.58431375f, 0.14117648f, 1);
    public static Color ColorRed             = new Color(1, 0, 0, 1);
    public static Color ColorHold            = new Color(1, 1, 1, 0.5f);
    public static Color ColorShow            = new Color(1, 1, 1, 1);
    
    public static Color GetResTypeColor(int _resType)
    {
        // Both branches return the same fallback, so any value from SporeRes upward is treated as
        // ResourceType.NULL; lower values are cast and sent to the enum overload.
        if (_resType >= (int)ResourceType.AdvanceSporeRes)
        {
            return GetResTypeColor(ResourceType.NULL);
        }
        else if (_resType >= (int)ResourceType.SporeRes)
        {
            return GetResTypeColor(ResourceType.NULL);
        }
        else
        {
            return GetResTypeColor((ResourceType)_resType);
        }
    }

    public static Color GetResTypeColor(ResourceType _resType)
    {
        switch (_resType)
        {
            case ResourceType.Coins:
                // Components are 0–255 values divided by 255; the three-argument constructor sets
                // alpha to 1.
                return new Color(53.0f / 255, 180.0f / 255, 106.0f / 255);
            case ResourceType.Gems:
                return new Color(0.003921569f, 0.5529412f, 1);
            default:
                return Color.white;
        }
    }
}

public class UIBuildingBoxColor
{
    /// <summary>
    /// Read by position in GetBuildingBoxBGColor, so reordering entries changes which floor type
    /// gets which color.
    /// </summary>
    public static Color[] ColorBGBox = new Color[]{
    new Color(1, 1, 1, 1), new Color(0.60784316f, 0.13725491f, 0.1254902f, 1),   //main,tree
    new Color(0.2509804f, 0.42745098f, 0.20392157f, 1), new Color(0.19607843f, 0.4117647f, 0.42352942f, 1),    new Color(1, 1, 0, 1),   //food
    new Color(0, 1, 1, 1), new Color(0.36078432f, 0.19607843f, 0.42352942f, 1),   //store
    new Color(0, 0, 0, 1),new Color(0.39215687f, 0.39215687f, 0.39215687f, 1),  //monster
    new Color(0.42352942f, 0.3254902f, 0.19607843f, 1)    //defence
    };
    public static Color GetBuildingBoxBGColor(Building.BuildingType _buildingType)
    {
        // Reads the building's FloorBoxType from the data table and casts it, so a stored value
        // that matches no case lands in the default branch.
        FloorBox.FloorBoxType floorType = (FloorBox.FloorBoxType)GameData_Building.GetBuildingValue(_buildingType, GameData_Building.BuildingDataEnum.FloorBoxType);
        return GetBuildingBoxBGColor(floorType);
    }

    public static Color GetBuildingBoxBGColor(FloorBox.FloorBoxType _floorBoxType)
    {
        // STORE and SHOP share index 6, and FOOD and FARM share index 3; NULL and unmatched types
        // get index 0.
        switch (_floorBoxType)
        {
            case FloorBox.FloorBoxType.NULL:
                return ColorBGBox[0];
            case FloorBox.FloorBoxType.MAIN:
                return ColorBGBox[1];
            case FloorBox.FloorBoxType.TREE:
                return ColorBGBox[2];
            case FloorBox.FloorBoxType.STORE:
            case FloorBox.FloorBoxType.SHOP:
                return ColorBGBox[6];
            case FloorBox.FloorBoxType.DEFENCE:
                return ColorBGBox[9];
            case FloorBox.FloorBoxType.FOOD:
            case FloorBox.FloorBoxType.FARM:
                return ColorBGBox[3];
            case FloorBox.FloorBoxType.MONSTER:
                return ColorBGBox[8];
            default:
                return ColorBGBox[0];
        }
    }
}
