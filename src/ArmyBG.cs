/*
 * Regenerates the player's army count over time in the user profile's setting map, where entry
 * 1000 holds the count and entry 1010 holds the last recovery time as a Java long. When the
 * startup manager reports ready, and whenever the application regains focus, bigCheck credits all
 * whole recovery intervals since that time, capped at the army limit. After Setup, Loop1s runs
 * every second and adds at most one unit per call.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ArmyBG : MonoBehaviour, IReadyListener {
	private static ArmyBG instance;

	public Sprite[] EnemySprite;

	public static ArmyBG GetInstance() {
		return instance;
	}

	void Awake() {
		instance = this;	
	}

	void OnApplicationFocus(bool hasFocus) {
		if (hasFocus) {
			bigCheck();
		}
	}

	void Start() {
		GameStartUpManager.GetInstance().SubscribeStartGame(this);
	}

	public void OnReady() {
		Setup();
	}

	public void Setup() {
		bigCheck();
		InvokeRepeating("Loop1s", 1f, 1f);
	}

	public void Stop () {
		if (IsInvoking("Loop1s")) {
			CancelInvoke("Loop1s");
		}
	}

	public void Opening() {
		
	}

	public void Closing() {

	}

	public void Exit() {
		
	}

	void dataInput() {
	
	}

	public void PressExit() {

	}

	void Loop1s() {
		checkTime ();
	}

	void bigCheck() {
		DataObject.UserProfile UP = StaticHelper.GetUserProfile ();

		System.DateTime nowTime = UnbiasedTime.Instance.Now();
		System.DateTime lastTime = StaticHelper.getTimeFromJavaLong(UP.getUserSettingMap()[1010].getCount());

		System.TimeSpan diffTime = nowTime - lastTime;

		if(nowTime > lastTime) {
			// Example: with a 300 s recovery time and 1000 s elapsed, recoverCount is 3 and the
			// stored time moves forward 900 s, so the leftover 100 s counts toward the next unit.
			int recoverCount = (int)(diffTime.TotalSeconds/MelsatixFormula.GetInstance().GetArmyRecoverTime());
			UP.getUserSettingMap()[1000].setCount(System.Math.Min(UP.getUserSettingMap()[1000].getCount()+recoverCount, MelsatixFormula.GetInstance().GetArmyLimit()));
			lastTime = lastTime + new System.TimeSpan(0, 0, recoverCount*MelsatixFormula.GetInstance().GetArmyRecoverTime());
			UP.getUserSettingMap()[1010].setCount(StaticHelper.getTimeInJavaLong(lastTime));
		}
	}

	void checkTime() {
		DataObject.UserProfile UP = StaticHelper.GetUserProfile ();

		System.DateTime nowTime = UnbiasedTime.Instance.Now();
		System.DateTime lastTime = StaticHelper.getTimeFromJavaLong(UP.getUserSettingMap()[1010].getCount());

		// A unit is due only once a full interval has passed since the stored time.
		lastTime = lastTime + new System.TimeSpan(0, 0, MelsatixFormula.GetInstance().GetArmyRecoverTime());

		if(nowTime > lastTime) {
			UP.getUserSettingMap()[1000].setCount(System.Math.Min(UP.getUserSettingMap()[1000].getCount()+1, MelsatixFormula.GetInstance().GetArmyLimit()));
			UP.getUserSettingMap()[1010].setCount(StaticHelper.getTimeInJavaLong(nowTime));
		}
	}

	public Sprite GetEnemySprite(int id) {
		return EnemySprite[id];
	}
}
