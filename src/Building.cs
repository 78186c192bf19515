using UnityEngine;

/// <summary>
/// Building standing on a floor box. BuildingType values are the building ids of GameData_Building;
/// resource numbers write them as 2000 + id.
/// </summary>
public class Building : MonoBehaviour
{
    public enum BuildingType
    {
        Castle = 0,
        House = 1,
        Farm = 2,
        LumberCamp = 3,
        Kitchen = 4,
        Warehouse = 5,
        Market = 6,
        MonsterDen = 7,
        Watchtower = 8,
        WarCamp = 9,
        LuckyTree = 10,
        Workshop = 11,
    }

    [Header("Building")]
    public BuildingType buildingType = BuildingType.Castle;

    public BuildingType GetBuildingType()
    {
        return buildingType;
    }
}
