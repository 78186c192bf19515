/*
 * Holds inspector references for a battle floor's image and decorations; Setup is empty.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class BattleFloorScript : MonoBehaviour {

	[Header("OutLook")]
	public SpriteChooser FloorImage;
	public Images[] Decoration;

	public void Setup() {
	}
}
