using UnityEngine;

/// <summary>
/// The dice thrower of the battle ground (BattleGroundScript.diceThrower).
/// </summary>
public class DiceThrower : MonoBehaviour
{
}
