using UnityEngine;

/// <summary>
/// Floor tile of a floor box. FloorType values are the type codes of the floor sell list and of
/// GameData_Floor.
/// </summary>
public class Floor : MonoBehaviour
{
    /// <summary>
    /// FloorNULL is the random-floor offer in the sell list, and a floor box without a floor.
    /// </summary>
    public enum FloorType
    {
        FloorNULL = 0,
        Floor1 = 1,
        Floor2 = 2,
        Floor3 = 3,
        Floor4 = 4,
    }
}
