using UnityEngine;

/// <summary>
/// A decoration image of a battle floor (BattleFloorScript.Decoration).
/// </summary>
public class Images : MonoBehaviour
{
}
