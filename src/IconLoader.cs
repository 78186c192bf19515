using UnityEngine;

/// <summary>
/// Loads the game's icons from Resources under Icon/, one folder per kind, named after the
/// argument (for example Icon/Item/_FOOD_MEAT_0 or Icon/Building/3).
/// </summary>
public static class IconLoader
{
    public const string ICON_PATH = "Icon/";

    /// <summary>
    /// Tile background for a floor box type.
    /// </summary>
    public static Sprite GetBuildingBG(FloorBox.FloorBoxType _type)
    {
        return Load("BuildingBG/" + _type.ToString());
    }

    /// <summary>
    /// Building sprite, named by the building id.
    /// </summary>
    public static Sprite GetBuildingIcon(Building.BuildingType _type)
    {
        return Load("Building/" + ((int)_type).ToString());
    }

    public static Sprite GetFloorIcon(Floor.FloorType _type)
    {
        return Load("Floor/" + _type.ToString());
    }

    public static Sprite GetItemIcon(Item.ItemType _type)
    {
        return Load("Item/" + _type.ToString());
    }

    public static Sprite GetMissionIcon(int _icon)
    {
        return Load("Mission/" + _icon.ToString());
    }

    /// <summary>
    /// Icon for a resource number: 30000 and above are actions, 6000 and above items (6000 + item
    /// id), 2000 and above buildings (2000 + building id), lower values plain resource types.
    /// </summary>
    public static Sprite GetResourceTypeIcon(int _resType)
    {
        if (_resType >= (int)ResourceType.Action)
        {
            return Load("Action/" + StaticHelper.GetResourceType_ActionID(_resType).ToString());
        }
        if (_resType >= (int)ResourceType.Item)
        {
            return GetItemIcon((Item.ItemType)StaticHelper.GetResourceType_ItemID(_resType));
        }
        if (_resType >= (int)ResourceType.Building)
        {
            return GetBuildingIcon((Building.BuildingType)StaticHelper.GetResourceType_BuildingID(_resType));
        }
        return GetResourceTypeIcon((ResourceType)_resType);
    }

    public static Sprite GetResourceTypeIcon(ResourceType _type)
    {
        return Load("Resource/" + _type.ToString());
    }

    /// <summary>
    /// Large resource icon for the message box.
    /// </summary>
    public static Sprite GetResourceTypeIcon_Big(ResourceType _type)
    {
        return Load("ResourceBig/" + _type.ToString());
    }

    /// <summary>
    /// Resource icon for the lock panel of a building tile.
    /// </summary>
    public static Sprite GetResourceTypeIcon_Lock(ResourceType _type)
    {
        return Load("ResourceLock/" + _type.ToString());
    }
    //---------------------------
    static Sprite Load(string _path)
    {
        return Resources.Load(ICON_PATH + _path, typeof(Sprite)) as Sprite;
    }
}
