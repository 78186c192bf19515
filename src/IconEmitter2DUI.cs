/*
 * Flies pickup icons from a source object to a target UI slot and credits the player's profile
 * with the picked-up value. The world-space entry points convert a world position into canvas
 * coordinates on the shared Marker. The 2D entry points take a UI object directly. Every path ends
 * in the GameObject overload of Edmit_CurveFly, which adds the whole value at once. It then
 * launches numberOfObj icons from a pool of reused objects, and refreshes UI and sound as each
 * icon lands. Path points are captured at call time, so moving Marker for the next call does not
 * shift icons already launched.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

public class IconEmitter2DUI : MonoBehaviour
{
	/// <summary>
	/// Its referenceResolution is the canvas size used to turn screen pixels into Marker
	/// coordinates in the world-space entry points.
	/// </summary>
	public UnityEngine.UI.CanvasScaler canvasScaler;
	[Space(10)]
	public GameObject[] Target;
	public GameObject[] TargetIcon;
	/// <summary>
	/// Cloned into the pool; each clone needs a RectTransform, a SpriteChooser, and a child Text or
	/// SelfCountingLabel_Text, all of which are read on every launch.
	/// </summary>
	public GameObject Icon_pf;
	public Transform PfParent;
	/// <summary>
	/// Shared launch point that each world-space entry point repositions before starting a flight.
	/// </summary>
	public RectTransform Marker;
	public ParticleSystem PICK_PE;
	/// <summary>
	/// Set only in Start and read only by Edmit_FdPoint and Edmit_Status, so those two need Start
	/// to have run; the other world-space calls read Camera.main on every call.
	/// </summary>
	Camera MainCamera;
	/// <summary>
	/// Running count of icons ever launched; it is never reset here, not even by DeleteALL, and
	/// modulo DEFAULT_LIMIT it picks the pool slot.
	/// </summary>
	int pointer=0;
	bool isRand=true;
	/// <summary>
	/// Pool cap: launching more than this many icons before earlier ones land hands a slot that is
	/// still flying a second set of tweens.
	/// </summary>
	int DEFAULT_LIMIT=40;
	/// <summary>
	/// Pool of icon objects; it grows only while its count is below the slot index plus one, so it
	/// never holds more than DEFAULT_LIMIT entries.
	/// </summary>
	public List<GameObject>ItemList=new List<GameObject>();
	Vector3 targetObj_To_Scale=new Vector3(1.1f,1.1f,1.1f);
	void Start()
	{
		MainCamera = Camera.main;
	}
	 
	public void Init () {
		
	}

	public void Stop () {
		    
	}
	/// <summary>
	/// Flies stars from a 3D object: its world position becomes a canvas offset on Marker, and the
	/// star Target entry is the destination.
	/// </summary>
	public void Edmit_Star(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfStar, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = Camera.main.WorldToScreenPoint (theObject.transform.position);
		// Maps screen pixels to canvas units centred on zero, e.g. a 1080-wide screen, x = 540 and
		// a 750 reference width give 540/1080*750 - 375 = 0, the centre of a centre-anchored
		// Marker.
		float usableX = (v.x / Screen.width) * canvasScaler.referenceResolution.x - canvasScaler.referenceResolution.x / 2; 
		float usableY = (v.y / Screen.height) * canvasScaler.referenceResolution.y - canvasScaler.referenceResolution.y / 2;  
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		// The pickup effect is moved to the 3D pickup spot, not to the canvas marker.
		PICK_PE.transform.position = theObject.transform.position;
		Edmit_CurveFly (Marker,val,numberOfStar,(int)ResourceType.Star, duration,delayFactor,countPunch);
	}
	
	/// <summary>
	/// Same flight as Edmit_Star but starting from a UI object, so no screen conversion is done.
	/// </summary>
	public void Edmit_Star_2D(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfStar, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject.GetComponent<RectTransform>(),val,numberOfStar,(int)ResourceType.Star, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Star_2D(RectTransform theObject, ObscuredDouble val, ObscuredInt numberOfStar, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject,val,numberOfStar,(int)ResourceType.Star, duration,delayFactor,countPunch);
	}

	/// <summary>
	/// Flies from one UI object to another instead of to the star Target entry.
	/// </summary>
	public void Edmit_Star_A_TO_B(RectTransform FromAPos ,RectTransform ToBPos, ObscuredDouble val, ObscuredInt numberOfStar, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (FromAPos.gameObject ,val,numberOfStar,ToBPos.gameObject ,(int)ResourceType.Star, duration,delayFactor,countPunch);
	}

	//====拾取 金幣
	public void Edmit_Coin(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfCoin, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = Camera.main.WorldToScreenPoint (theObject.transform.position);
		float usableX = (v.x / Screen.width) * canvasScaler.referenceResolution.x - canvasScaler.referenceResolution.x / 2; 
		float usableY = (v.y / Screen.height) * canvasScaler.referenceResolution.y - canvasScaler.referenceResolution.y / 2; 
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		PICK_PE.transform.position = theObject.transform.position;
		Edmit_CurveFly (Marker,val,numberOfCoin,(int)ResourceType.Coins, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Coin_2D(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfCoin, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject.GetComponent<RectTransform>(),val,numberOfCoin,(int)ResourceType.Coins, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Coin_2D(RectTransform theObject, ObscuredDouble val, ObscuredInt numberOfCoin, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject,val,numberOfCoin,(int)ResourceType.Coins, duration,delayFactor,countPunch);
	}
	
	/// <summary>
	/// Runs in reverse, from the coin Target slot out to theObject; the delayFactor argument is
	/// ignored and 0 is passed, so all icons start together.
	/// </summary>
	public void Edmit_Coin_ToObj(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfCoin, float duration = 0.4f, float delayFactor = 0, bool countPunch = false)
	{	
		Edmit_CurveFly (Target[(int)ResourceType.Coins],val,numberOfCoin,theObject ,(int)ResourceType.Coins, duration,0,countPunch);
	}
	//====拾取钻石
	public void Edmit_Diamond(GameObject fromeTheObject, ObscuredDouble val, ObscuredInt numberOfDiamond, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = Camera.main.WorldToScreenPoint (fromeTheObject.transform.position);
		float usableX = (v.x / Screen.width) * canvasScaler.referenceResolution.x - canvasScaler.referenceResolution.x / 2; 
		float usableY = (v.y / Screen.height) * canvasScaler.referenceResolution.y - canvasScaler.referenceResolution.y / 2;  
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		PICK_PE.transform.position = fromeTheObject.transform.position;
		Edmit_CurveFly (Marker,val,numberOfDiamond,(int)ResourceType.Gems, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Diamond_2D(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfDiamond, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject.GetComponent<RectTransform>(),val,numberOfDiamond,(int)ResourceType.Gems, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Diamond_2D(RectTransform theObject, ObscuredDouble val, ObscuredInt numberOfDiamond, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject,val,numberOfDiamond,(int)ResourceType.Gems, duration,delayFactor,countPunch);
	}
	//====拾取材料
	public void Edmit_Item(GameObject fromeTheObject, ObscuredDouble val, ObscuredInt numberOfItem, GameObject targetObj, int itemID, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = Camera.main.WorldToScreenPoint (fromeTheObject.transform.position);
		float usableX = (v.x / Screen.width) * canvasScaler.referenceResolution.x - canvasScaler.referenceResolution.x / 2; 
		float usableY = (v.y / Screen.height) * canvasScaler.referenceResolution.y - canvasScaler.referenceResolution.y / 2;  
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		PICK_PE.transform.position = fromeTheObject.transform.position;
		// itemID is passed as the resource code, so the switch in Edmit_CurveFly must resolve it
		// to ResourceType.Item for the item to be credited.
		Edmit_CurveFly (Marker.gameObject,val,numberOfItem,targetObj,itemID, duration,delayFactor,countPunch);
	}
		
	public void Edmit_Item_2D(GameObject fromeTheObject, ObscuredDouble val, ObscuredInt numberOfItem, GameObject targetObj, int itemID, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (fromeTheObject.GetComponent<RectTransform>(),val,numberOfItem,targetObj,itemID, duration,delayFactor,countPunch);
	}
	
	/// <summary>
	/// Uses MainCamera and a fixed 750x1334 canvas instead of canvasScaler, and leaves PICK_PE
	/// where it is.
	/// </summary>
	public void Edmit_FdPoint(GameObject fromeTheObject, ObscuredDouble val, ObscuredInt numberOfFriendPt, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = MainCamera.WorldToScreenPoint (fromeTheObject.transform.position);
		float usableX = (v.x / Screen.width) * 750 - 375;
		// E.g. on a 1920-pixel-high screen, y = 960 gives 960/1920*1334 - 667 = 0, the vertical
		// centre.
		float usableY = (v.y / Screen.height) * 1334 - 667;
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		Edmit_CurveFly (Marker,val,numberOfFriendPt,(int)ResourceType.FriendPoints, duration,delayFactor,countPunch);
	}
	
	public void Edmit_FdPoint_2D(RectTransform theObject, ObscuredDouble val, ObscuredInt numberOfFriendPt, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject,val,numberOfFriendPt,(int)ResourceType.FriendPoints, duration,delayFactor,countPunch);
	}
	
	public void Edmit_FdPoint_A_TO_B(RectTransform FromAPos ,RectTransform ToBPos, ObscuredDouble val, ObscuredInt numberOfFriendPt, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (FromAPos.gameObject ,val,numberOfFriendPt, ToBPos.gameObject ,(int)ResourceType.FriendPoints, duration,delayFactor,countPunch);
	}
	
	/// <summary>
	/// statusNum serves both as the Target index for the destination and as the resource code for
	/// crediting.
	/// </summary>
	public void Edmit_Status(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfStatus,int statusNum, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Vector3 v = MainCamera.WorldToScreenPoint (theObject.transform.position);
		float usableX = (v.x / Screen.width) * 750 - 375;
		float usableY = (v.y / Screen.height) * 1334 - 667;
		Marker.anchoredPosition3D = new Vector3(usableX, usableY, 0);
		Edmit_CurveFly (Marker,val,numberOfStatus, statusNum, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Status_2D(GameObject theObject, ObscuredDouble val, ObscuredInt numberOfStatus,int statusNum, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject.GetComponent<RectTransform>(),val,numberOfStatus, statusNum, duration,delayFactor,countPunch);
	}
	
	public void Edmit_Status_2D(RectTransform theObject, ObscuredDouble val, ObscuredInt numberOfStatus,int statusNum, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		Edmit_CurveFly (theObject,val,numberOfStatus, statusNum, duration,delayFactor,countPunch);
	}
	
	//============================================================================
	void Edmit_CurveFly(RectTransform pos , ObscuredDouble val, ObscuredInt numberOfObj,int targetNumber, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{
		// Resolves the destination from Target using the same number that will be used as the
		// resource code.
		Edmit_CurveFly (pos.gameObject,val,numberOfObj,Target[targetNumber],targetNumber, duration,delayFactor,countPunch);
	}
	
	void Edmit_CurveFly(RectTransform pos , ObscuredDouble val, ObscuredInt numberOfObj,GameObject targetObj,int _resType, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{
		Edmit_CurveFly (pos.gameObject,val,numberOfObj,targetObj,_resType, duration,delayFactor,countPunch);
	}

	/// <summary>
	/// Credits the whole value once, before any icon moves. Each icon only displays a share, and
	/// each landing re-runs the UI refresh, so a batch of 5 refreshes 5 times.
	/// </summary>
	void Edmit_CurveFly(GameObject fromObj , ObscuredDouble val, ObscuredInt numberOfObj,GameObject targetObj,int _resType, float duration = 0.4f, float delayFactor = 1f, bool countPunch = false)
	{	
		// The code passes through StaticHelper.GetResourceType before the switch; for items, the
		// id comes from the same code via GetResourceType_ItemID.
		switch ((ResourceType)StaticHelper.GetResourceType(_resType)) {
		case ResourceType.Item:
			StaticHelper.addUserProfileValue_Item(StaticHelper.GetResourceType_ItemID(_resType),val);
			break;
		case ResourceType.Coins:
			StaticHelper.addUserProfileValue_Coin(val,false);
			break;
		case ResourceType.Gems:
			StaticHelper.addUserProfileValue_Gem(val,false);
			break;
		case ResourceType.Star:
		case ResourceType.IslandExp:
			//升級包的更新處理（經歷值,DPS不用即時改變）
			if (StaticHelper.addUserProfileValue_IslandExp((double)val)) {
				MainGame2DUI.Instance().ShowLevelUpBox (true);
				MainGame2DUI.Instance().UpdateActorInforBox (false);
				MainGame2DUI.Instance().UpdateMissionBar ();
				FloorController.Instance ().UpdateBuildingLevel (0);
			}
			break;
		// Civil and BuildingExp add nothing to the profile here.
		case ResourceType.Civil:
			break;
		case ResourceType.Defence:
			StaticHelper.addUserProfileValue_DefencePower(val);
			break;
		case ResourceType.BuildingExp:
			break;
		default:
			break;
		}
		// With zero or fewer icons the loop never runs, so the value is still credited but nothing
		// flies and the division below never happens.
		for (int i = 0; i < (int)numberOfObj; i++) {
			GameObject obj;
			int namePointer = pointer % DEFAULT_LIMIT;
			//=== Users here can optimize performance, not necessary to create a lot !!!
			if (ItemList.Count < (namePointer + 1)) {
				obj = Instantiate (Icon_pf) as GameObject;
				obj.transform.SetParent (PfParent);
				obj.name = "PickItem"; 
                obj.transform.localScale = Vector3.one;    
				ItemList.Add (obj);
			} else {   
				obj = ItemList [namePointer];
			}   
			//===顯示icon增加時佈幕
            if(countPunch==false){
                // Each icon shows its share, e.g. val 100 over 4 icons shows the formatted value
                // of 25.
                obj.GetComponentInChildren<UnityEngine.UI.Text>(true).text = string.Format("x{0}", FormatUtils.FormatPickCoin((double)val / (int)numberOfObj));
            }else{
				// The counting label animates the same per-icon share up from zero instead of
				// showing fixed text.
				obj.GetComponentInChildren<SelfCountingLabel_Text>(true).AssignValueFromZero((double)val / (int)numberOfObj,true,true);
            }
            obj.GetComponent<SpriteChooser>().ChangeSprite(IconLoader.GetResourceTypeIcon(_resType));	
            // This parking position is replaced by the world position set below before the icon is
            // drawn.
            obj.GetComponent<RectTransform>().anchoredPosition3D=new Vector3(0,3000,0);
            obj.SetActive(true);

			//===拋物線
			Vector3[] path = new Vector3[4];			
			// v1 is a random 15 to 25 world units above the source. v2 and v3 sit just above v1,
			// and with the target they form the four points of LeanTween's bezier path, so the
			// icon rises and then curves to the target.
			Vector3 v1 = fromObj.transform.position + new Vector3 (0, Random.Range (15f, 25f), 0);
			Vector3 v2 = v1 + new Vector3 (0, 0.5f, 0);
			Vector3 v3 = v1 + new Vector3 (0, 1f, 0);
			Vector3 v4 = targetObj.transform.position;
			path [0] = v1;
			path [1] = v2;
			path [2] = v3;
			path [3] = v4;
            // The icon starts at the source, rises to v1 in dur1 seconds, then follows the curve
            // for dur2 seconds.
            obj.transform.position=fromObj.transform.position+Vector3.zero;
            float dur1=0.3f;
            float dur2=0.8f;
            // Icon i waits i times delayFactor seconds, e.g. the default 1 with 5 icons starts the
            // last one 4 seconds after the first.
            LeanTween.move(obj,v1,dur1).setDelay(i * delayFactor).setEase(LeanTweenType.easeOutQuad).setOnComplete(()=>{
                LeanTween.move(obj,path, dur2).setDelay(0 * delayFactor).setEase(LeanTweenType.easeInQuad).setOnComplete(() =>{ //拋物線	  
					// Hidden 0.1 seconds after landing but kept in the pool for reuse.
					LeanTween.delayedCall(obj, 0.1f, () =>{
						obj.SetActive (false);
					});
                        
					// Runs once per landed icon; coins and gems also push the current profile
					// total, which already includes the whole batch, to the resource listeners.
					switch((ResourceType)StaticHelper.GetResourceType(_resType))
					{
						case ResourceType.Item:
							MainGame2DUI.Instance().UpdateALLStoreUICountValue(true);
							MainGame2DUI.Instance().UpdateActorInforBox(false);
							SoundController.Instance().PlaySoundWithClip(SoundController.ClipIndex.GetItem,true);
							break;
						case ResourceType.Coins:
							MainGame2DUI.Instance().UpdateALLStoreUICountValue(false);
							MainGame2DUI.Instance().UpdateActorInforBox(false);
							GameStartUpManager.GetInstance().UpdateResourceListeners((ResourceType)_resType, StaticHelper.GetUserProfile ().getUserCoins ());
							SoundController.Instance ().PlaySoundWithClip (SoundController.ClipIndex.GetCoin, true);
							break;
						case ResourceType.Gems:
							MainGame2DUI.Instance().UpdateALLStoreUICountValue(false);
							MainGame2DUI.Instance().UpdateActorInforBox(false);
							GameStartUpManager.GetInstance().UpdateResourceListeners((ResourceType)_resType, StaticHelper.GetUserProfile().getUserDiamond());
							SoundController.Instance ().PlaySoundWithClip (SoundController.ClipIndex.GetItem, true);
							break;
						case ResourceType.Star:
						case ResourceType.IslandExp:
							MainGame2DUI.Instance().UpdateActorInforBox(true); 
							SoundController.Instance ().PlaySoundWithClip (SoundController.ClipIndex.GetItem, true);
							break;
						case ResourceType.Civil:
							break;
						case ResourceType.Defence:
							MainGame2DUI.Instance().UpdateSubInforBox (true);
							SoundController.Instance ().PlaySoundWithClip (SoundController.ClipIndex.GetItem, true);
							break;
						case ResourceType.BuildingExp:
							break;
					}
				   }).setOrientToPath(false);  
			 });
			// Advances the slot so the next icon, in this or a later call, takes the following
			// pool entry.
			pointer++;
		}
	}
	//====
	public void DeleteALL() {  
		if (ItemList != null) {
			for (int i = 0; i < ItemList.Count; i++) {
				if (ItemList [i] != null) {
					LeanTween.pause (ItemList [i]);
					LeanTween.cancel (ItemList [i]);
					Destroy (ItemList [i]);
				}
			}
			// The old list is replaced with an empty one; pointer keeps its value, so the next
			// slot index carries on from where it was.
			ItemList = new List<GameObject> ();
		}
	}
	 
}
