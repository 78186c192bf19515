/*
 * Builds and runs the battle scene for one explored floor. Setup shows the Movable root, spawns
 * one FloorBoxP under each TheLand anchor, stores the floor data, and then spawns army units and
 * enemies. The army count comes from profile setting 1000 and the enemy count from the floor's
 * monster count. It then assigns buildings to the land tiles and sets the dice volume. GoFight
 * makes every unit march and starts the effects 4.5 s later. Closing stops effects and removes
 * units according to the outcome; Exit and Clear destroy what was spawned.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class BattleGroundScript : MonoBehaviour {
	private static BattleGroundScript instance;

	/// <summary>
	/// Keys run from 1 to the list's size as assigned in MakeMan; Closing and manMarch look units
	/// up by these keys.
	/// </summary>
	public Dictionary<int, BattleManScript> Man_List = new Dictionary<int, BattleManScript>();
	public Dictionary<int, BattleManScript> Enemy_List = new Dictionary<int, BattleManScript>();

	public GameObject Movable;
	public DiceThrower diceThrower;

	public AudioSource[] DiceAudio;

	[Header("Item")]
	public GameObject BattleMan_pf;

	public GameObject[] TheLand;
	public GameObject FloorBox_pf;
	public Transform Land;

	[Header("Linker")]
	public Transform Army;

	[Header("Effect")]
	public MoMoMoMo[] TheMoMo;
	public SmokeStarFlyer smokeStarFlyer;

	private List<FloorBoxP> land_list = new List<FloorBoxP>();
	private DataObject.UserFloorBox userFloorBox;

	/// <summary>
	/// Both defaults are overwritten in dateInput before MakeMan, and manMarch uses them as the
	/// highest key to visit.
	/// </summary>
	private int army_display = 10;
	private int enemy_display = 10;

	private bool isInited = false;

	public static BattleGroundScript GetInstance() {
		return instance;
	}

	void Awake() {
		instance = this;
		init();
	}

	void Start () {

	}

	void test() {
		Setup(StaticHelper.GetUserProfile().getUserExploreMap()[5]);
	}

	void init() {
		Movable.gameObject.SetActive (false);
	}

	/// <summary>
	/// Order matters: land_list must be filled before setGround walks it, and userFloorBox must be
	/// stored before dateInput reads its monster count and workers.
	/// </summary>
	public void Setup(DataObject.UserFloorBox _ufb) {
		Movable.gameObject.SetActive (true);
		makeGround ();
		userFloorBox = _ufb;
		dateInput ();
		setGround ();
		SetVolume ();
	}

	public void Opening() {

	}

	public void Closing(bool isWin, float winRatio) {
		for (int i = 0; i < TheMoMo.Length; i++) {
			TheMoMo[i].Stop();
		}

		smokeStarFlyer.Stop ();

		if (isWin) {
			// On a win, keys 1 up to the rounded-down kill count are removed, with a minimum of
			// one; for example, 10 men at winRatio 0.25 gives 2.5, so keys 1 and 2 go.
			float killMen = Man_List.Count*winRatio;
			if(killMen < 1F) killMen = 1F;
			for(int i=1; i<=killMen; i++) {
				Destroy(Man_List[i].gameObject);
				Man_List.Remove(i);
			}

			// The count is captured first because Remove shrinks Enemy_List.Count during the loop.
			int count = Enemy_List.Count;
			for(int i=1; i<=count; i++) {
				Debug.Log("i = "+i);
				Destroy(Enemy_List[i].gameObject);
				Enemy_List.Remove(i);
			}
		} else {
			// A loss mirrors the win case: every man is removed, and enemies are removed by the
			// same ratio rule.
			float killMen = Enemy_List.Count*winRatio;

			if(killMen < 1F) killMen = 1F;

			int count = Man_List.Count;
			for(int i=1; i<=count; i++) {
				Destroy(Man_List[i].gameObject);
				Man_List.Remove(i);
			}

			for(int i=1; i<=killMen; i++) {
				Destroy(Enemy_List[i].gameObject);
				Enemy_List.Remove(i);
			}
		}
	}

	public void Exit() {
		smokeStarFlyer.Stop ();
		// Exit destroys tiles and stops effects but leaves units in Man_List and Enemy_List; Clear
		// removes those.
		for (int i = 0; i < land_list.Count; i++) {
			Destroy (land_list [i].gameObject);
		}

		land_list.Clear ();

		Movable.gameObject.SetActive (false);

		for (int i = 0; i < TheMoMo.Length; i++) {
			TheMoMo[i].Stop();
		}
	}

	public void Clear() {
		foreach(FloorBoxP land in land_list) {
			Destroy(land.gameObject);
		}

		land_list.Clear ();

		foreach (BattleManScript army in Man_List.Values) {
			if (army != null) {
				Destroy (army.gameObject);
			}
		}

		Man_List.Clear ();

		foreach (BattleManScript army in Enemy_List.Values) {
			if (army.gameObject != null) {
				Destroy (army.gameObject);
			}
		}

		Enemy_List.Clear ();
	}

	public DataObject.UserFloorBox GetCurrentFloor() {
		return this.userFloorBox;
	}

	public void GoFight() {
		manMarch ();
		// The 4.5 s delay lets the 5 s march tweens nearly finish before the effects start.
		Invoke ("StartFight", 4.5F);
	}

	void dateInput() {
		// setting man
		army_display = (int)StaticHelper.GetUserProfile().getUserSettingMap()[1000].getCount();
		enemy_display = (int)userFloorBox.getMonsterCount();

		MakeMan ();

		for (int i = 0; i < TheMoMo.Length; i++) {
			TheMoMo[i].Setup();
		}

		// Without worker 1 the value -1 is passed, and PickEnemy turns -1 into a random enemy
		// prefab.
		if (!userFloorBox.getUserWorker ().ContainsKey (1)) {
			smokeStarFlyer.Setup (MelsatixFormula.GetInstance ().GetArmyManId (), -1);
		} else {
			smokeStarFlyer.Setup (MelsatixFormula.GetInstance ().GetArmyManId (), (int)userFloorBox.getUserWorker () [1].getActorID ());
		}
	}

	void MakeMan() {
		Man_List.Clear ();

		for (int i=0; i < army_display; i++) {
			GameObject newMan = GameObject.Instantiate(BattleMan_pf);
			newMan.transform.parent = Army;

			Man_List.Add (i+1, newMan.GetComponent<BattleManScript>());

			// The pick must come before Setup_Army because it instantiates the model and sets the
			// Animation that dataInput then scales.
			newMan.GetComponent<BattleManScript>().PickChar(MelsatixFormula.GetInstance().GetArmyManId());
			newMan.GetComponent<BattleManScript>().Setup_Army();
		}

		Enemy_List.Clear ();

		for (int i=0; i<enemy_display; i++) {
			GameObject newEnemy = GameObject.Instantiate(BattleMan_pf);
			newEnemy.transform.parent = Army;

			Enemy_List.Add (i+1, newEnemy.GetComponent<BattleManScript>());
			if(userFloorBox.getUserWorker().ContainsKey(1)) {
				newEnemy.GetComponent<BattleManScript>().PickEnemy((int)userFloorBox.getUserWorker()[1].getActorID());
			} else {
				newEnemy.GetComponent<BattleManScript>().PickEnemy(-1);
			}
			newEnemy.GetComponent<BattleManScript>().Setup_Enemy();
		}
	}

	void manMarch() {
		// Keys run 1..army_display and 1..enemy_display; the ContainsKey check skips keys already
		// removed by Closing.
		for (int i=1; i <= army_display; i++) {
			if(Man_List.ContainsKey(i))
				Man_List[i].MatchToFight();
		}

		for (int i=1; i<= enemy_display; i++) {
			if(Enemy_List.ContainsKey(i))
				Enemy_List[i].MatchToFight();
		}
	}

	void StartFight() {
		smokeStarFlyer.Play ();

		for (int i = 0; i < TheMoMo.Length; i++) {
			TheMoMo[i].Ready();
		}
	}

	void makeGround() {
		for(int i=0; i<TheLand.Length; i++) {
			GameObject newLand = GameObject.Instantiate(FloorBox_pf);
			newLand.transform.parent = TheLand[i].transform;
			newLand.transform.localPosition = Vector3.zero;
			newLand.transform.localScale = Vector3.one;

			land_list.Add(newLand.GetComponent<FloorBoxP>());
		}
	}

	void setGround() {
		// j indexes the floor's user items from 1 and advances only on tiles that take their
		// building from an item.
		int j = 1;
		for (int i=0; i<land_list.Count; i++) {
			DataObject.UserFloorBox newUFB = new DataObject.UserFloorBox();
			newUFB.setFloorID(userFloorBox.getFloorID());
			bool specialCase = false;

			// Tiles 2 and 17 take the floor's own building ID. Tiles 1, 5, 8, 11, 14 and 19 take
			// items 1 to 6 in order, so tile 8 gets item 3. Tiles 11, 14, 17 and 19 also get
			// SpecialSO, and all other tiles get NoBuilding.
			if(i == 1 || i == 2 || i == 5 || i == 8 || i == 11 || i == 14 || i == 17 || i == 19) {
				
				if( i== 2 || i == 17) {
					newUFB.setBuildingID(userFloorBox.getBuildingID());
				} else {
					newUFB.setBuildingID((int)userFloorBox.getUserItem()[j].getCount());
					j++;
				}

				if( i == 11 || i == 14 || i== 17 || i == 19) {
					specialCase = true;
				}
			}
			else {
				newUFB.setBuildingID((int)GameData_Default.DefineValue.NoBuilding);
			}

			// The third argument grows by 10 per tile, so tile 3 gets 1030.
			land_list[i].Setup(newUFB, 0, 1000+i*10);

			if(specialCase)
				land_list[i].SpecialSO();
			
			land_list[i].SetSODeault();
			
		}
	}

	public void SetVolume() {
		for(int i=0;i<DiceAudio.Length;i++) {
			// A stored SONG value of 1.0 gives volume 0.4; with no stored key, GetFloat returns 0
			// and the dice are silent.
			DiceAudio[i].volume = PlayerPrefs.GetFloat("SONG")*0.4f;
		}
	}

	public void PressExit() {

	}
}
