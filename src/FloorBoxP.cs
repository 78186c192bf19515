using UnityEngine;

/// <summary>
/// A tile of the battle ground: shows a floor and, when it has one, a building, drawn in the sort
/// order of its place on the ground.
/// </summary>
public class FloorBoxP : MonoBehaviour
{
    [Header("Renderer")]
    public SpriteRenderer floorRenderer = null;
    public SpriteRenderer buildingRenderer = null;

    [Header("Setting")]
    // A special tile's building is drawn this far above its sort base, over the tiles that
    // follow it.
    public int specialOrderOffset = 100;

    [Header("State")]
    public Floor.FloorType floorType = Floor.FloorType.FloorNULL;
    public int buildingID = (int)GameData_Default.DefineValue.NoBuilding;
    public int sortBase = 0;
    public bool isSpecial = false;

    /// <summary>
    /// Shows the floor and building of _ufb (building id -999: none) and draws from _sortBase:
    /// the floor at the base, the building one above. The second argument is passed without a
    /// stated meaning; it changes nothing.
    /// </summary>
    public void Setup(DataObject.UserFloorBox _ufb, int _value, int _sortBase)
    {
        floorType = (Floor.FloorType)(int)_ufb.getFloorID();
        buildingID = (int)_ufb.getBuildingID();
        sortBase = _sortBase;
        isSpecial = false;

        floorRenderer.sprite = IconLoader.GetFloorIcon(floorType);

        bool hasBuilding = buildingID != (int)GameData_Default.DefineValue.NoBuilding && buildingID >= 0;
        buildingRenderer.gameObject.SetActive(hasBuilding);
        if (hasBuilding)
        {
            buildingRenderer.sprite = IconLoader.GetBuildingIcon((Building.BuildingType)buildingID);
        }

        SetSODeault();
    }

    /// <summary>
    /// Draws the building above the tiles that follow (tiles whose building stands out).
    /// </summary>
    public void SpecialSO()
    {
        isSpecial = true;
        buildingRenderer.sortingOrder = sortBase + specialOrderOffset;
    }

    /// <summary>
    /// Draws the floor at the sort base and, unless the tile is special, the building one above.
    /// </summary>
    public void SetSODeault()
    {
        floorRenderer.sortingOrder = sortBase;
        if (isSpecial == false)
        {
            buildingRenderer.sortingOrder = sortBase + 1;
        }
    }
}
