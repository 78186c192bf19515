/*
 * Represents one battle unit. It spawns a character model as its child, faces the model by side,
 * places itself at a random point inside its side's polygon collider, and tweens toward the other
 * side when the fight starts. BattleGroundScript calls PickChar or PickEnemy before Setup_Army or
 * Setup_Enemy, because the pick sets the Animation that dataInput scales.
 */
using UnityEngine;

public class BattleManScript : MonoBehaviour {

	[Header("Animate")]
	public Animation Anima;
	public Actor3DAnimation Anima3D;

	[Header("Position")]
	public PolygonCollider2D PolyColl_army;
	public PolygonCollider2D PolyColl_enemy;

	[Header("Storage")]
	public GameObject[] TheMan;
	public GameObject[] TheEnemy;

	private bool isArmy = false;
	private int charId;

	private GameObject theMen;

	public void PickChar(int id) {
		charId = id;
		// A negative id picks a random index from 0 to TheMan.Length - 1, since the integer
		// Random.Range excludes its maximum.
		if (charId < 0) {
			charId = Random.Range (0, TheMan.Length);
		}
		ChangeChar(false);
	}

	public void PickEnemy(int id) {
		charId = id;
		if (charId < 0) {
			charId = Random.Range (0, TheEnemy.Length);
		}
		ChangeChar (true);
	}

	public void Setup_Army() {
		isArmy = true;
		dataInput ();
	}

	public void Setup_Enemy() {
		isArmy = false;
		dataInput ();
	}

	void dataInput() {
		if (isArmy) {
			// A z scale of -1 mirrors army models relative to enemies, which keep a scale of 1.
			Anima.transform.localScale = new Vector3(1F, 1F, -1F);
		} else {
			Anima.transform.localScale = new Vector3(1F, 1F, 1F);
		}

		SetStand ();
	}

	void ChangeChar(bool isEnemy) {
		// The previous model is destroyed and its references cleared, so repeated picks leave only
		// one model attached.
		if (theMen != null) {
			Destroy (theMen);
			Anima = null;
			Anima3D = null;
		}

		if (!isEnemy) {
			if (charId >= 0) {
				theMen = GameObject.Instantiate (TheMan [charId]);
			} else {
				theMen = GameObject.Instantiate (TheMan [Random.Range (0, TheMan.Length)]);
			}
		} else {
			if(charId >= 0) {
				theMen = GameObject.Instantiate(TheEnemy[charId]);
			} else {
				theMen = GameObject.Instantiate(TheEnemy[Random.Range(0, TheEnemy.Length)]);
			}
		}
		theMen.gameObject.transform.parent = this.transform;

		// The same fixed local pose is applied to every model.
		theMen.transform.localPosition = new Vector3(0.03063486F, 0.0414055F, -2.057846F);
		theMen.transform.localEulerAngles = new Vector3(17.732F, 222.547F, 15.676F);
		theMen.transform.localScale = Vector3.one;

		Anima = theMen.GetComponent<Animation> ();
		Anima3D = theMen.GetComponent<Actor3DAnimation> ();
	}

	public void SetStand() {
		if (isArmy) {
			Bounds collBound = PolyColl_army.bounds;
			Vector3 pos = collBound.center;
			float randX = 0F;
			float randY = 0F;

			int ii = 0;
			// Points are drawn from the collider's bounding box at least 101 times, and then until
			// one falls inside the polygon; the last draw becomes the position.
			do {
				randX = Random.Range (pos.x-collBound.extents.x, pos.x+collBound.extents.x);
				randY = Random.Range (pos.y-collBound.extents.y, pos.y+collBound.extents.y);
				ii++;
			} while(!(PolyColl_army.OverlapPoint (new Vector2 (randX, randY))) || ii <= 100);

			this.gameObject.transform.localPosition = new Vector3 (randX, randY, 1F);
		} else {
			Bounds collBound = PolyColl_enemy.bounds;
			Vector3 pos = collBound.center;
			float randX = 0F;
			float randY = 0F;

			int ii = 0;
			do {
				randX = Random.Range (pos.x-collBound.extents.x, pos.x+collBound.extents.x);
				randY = Random.Range (pos.y-collBound.extents.y, pos.y+collBound.extents.y);
				ii++;
			} while(!(PolyColl_enemy.OverlapPoint (new Vector2 (randX, randY))) || ii <= 100);

			this.gameObject.transform.localPosition = new Vector3 (randX, randY, 1F);
		}
	}

	public void MatchToFight() {
		Anima3D.PlayAnimation (ActorSpriteAnimation.ActionType.MOVE.ToString ());

		// Army units move 3.5 right and 2 up over 5 s while enemies move the mirrored amount, so
		// the two sides converge; for example, (1, 0) moves to (4.5, 2).
		if (isArmy) {
			Vector3 a = this.gameObject.transform.localPosition;
			Vector3 b = new Vector3 (a.x+3.5f, a.y+2F, 1F);

			LeanTween.moveLocal (this.gameObject, b, 5F).setFrom (a);
		} else {
			Vector3 a = this.gameObject.transform.localPosition;
			Vector3 b = new Vector3 (a.x-3.5f, a.y-2F, 1F);

			LeanTween.moveLocal (this.gameObject, b, 5F).setFrom (a);
		}
	}
}
