/*
 * Parses the floor sell list into SellListData offers, shows each offer as a tile in a scroll
 * view, and runs the purchase of the chosen one. InitSellListData must fill sellDatas before Init
 * builds tiles from it. A tile click stores selectedBoxID, which CanBuy, BuyFloor and NewFloor
 * then use to index sellDatas. The confirm box shows a clone of the chosen tile, and its Yes
 * button calls BuyFloor. BuyFloor deducts coins or gems, writes the new floor to the active floor
 * box and saves the profile.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// One offer parsed from a comma-separated entry. The first field is a type number, read later as a
/// floor or a building type, and is followed by either one price or four resource/count pairs.
/// </summary>
[System.Serializable]
public class SellListData
{
	public string dataList;
	public ObscuredInt id;
	public ObscuredInt type;
	public ResourceType resType = ResourceType.NULL;
	public ObscuredInt count = 0;
	/// <summary>
	/// -1 and 0 mark an unused resource/count pair, and only the 11-field format fills these pairs.
	/// </summary>
	public ObscuredInt resType1 = -1;
	public ObscuredInt count1 = 0;
	public ObscuredInt resType2 = -1;
	public ObscuredInt count2 = 0;
	public ObscuredInt resType3 = -1;
	public ObscuredInt count3 = 0;
	public ObscuredInt resType4 = -1;
	public ObscuredInt count4 = 0;
	public ObscuredBool onSell;
	public ObscuredInt sortID = 0;

	public SellListData(){

	}

	/// <summary>
	/// The field count picks the format. With 4 fields the order is type, price resource, price and
	/// an on-sale flag, where 1 means on sale. With 11 fields the order is type, four
	/// resource/count pairs, the flag and a sort ID. Any other count only logs and keeps the
	/// defaults, and true is returned on every branch. The 11-field form leaves resType at NULL, so
	/// CanBuy and BuyFloor match no case for it. For example "3,1,500,1" gives type 3, resource 1,
	/// price 500, on sale.
	/// </summary>
	public bool Init(int _id, string _dataList){
		dataList = _dataList;
		string[] detail = dataList.Split(',');
		id = _id;
		type = int.Parse(detail[0]);
		if (detail.Length == 4) {
			resType = (ResourceType)int.Parse (detail [1]);
			count = int.Parse (detail [2]);
			onSell = (int.Parse (detail [3]) == 1);
		} else if (detail.Length == 11) {
			resType1 = int.Parse (detail [1]);
			count1 = int.Parse (detail [2]);
			resType2 = int.Parse (detail [3]);
			count2 = int.Parse (detail [4]);
			resType3 = int.Parse (detail [5]);
			count3 = int.Parse (detail [6]);
			resType4 = int.Parse (detail [7]);
			count4 = int.Parse (detail [8]);
			onSell = (int.Parse (detail [9]) == 1);
			sortID = (int.Parse (detail [10]));
		}
		else
		{
			Debug.Log(string.Format("<color=red>Wrong Format With SellListData!!! ({0}) {1}</color>",_id,dataList));
		}
		return true;
	}

	public void UpdateID(int _id)
	{
		this.id = _id;
	}

	public int GetType()
	{
		return (int)type;
	}

	/// <summary>
	/// This getter and GetBuildingType cast the same stored number, so the caller picks the enum
	/// that fits the list the offer came from.
	/// </summary>
	public Floor.FloorType GetFloorType()
	{
		return (Floor.FloorType)(int)type;
	}

	public Building.BuildingType GetBuildingType()
	{
		return (Building.BuildingType)(int)type;
	}

	public string GetString_FloorData()
	{
		return string.Format ("ID : {0} {1} {2} : {3} Sell : {4}", type, GetFloorType () , resType.ToString(), count, onSell);
	}

	public string GetString_BuildingData()
	{
		return string.Format ("ID : {0} {1} {2} : {3} Sell : {4}", type, GetBuildingType(), resType.ToString(), count, onSell);
	}
}

/// <summary>
/// Shop panel listing floors on sale. selectedBoxID is the chosen tile's box ID, which is its offer's
/// index in sellDatas; floorBoxObjs holds only the tiles that passed the type filter.
/// </summary>
public class BuyFloorBox2DUI : MonoBehaviour {

	public Transform tranSelf;

	[Header("ScrollView")]
	public ScrollRect scrollRect;
	public Transform tranContent;

	[Header("SellList")]
	public List<SellListData> sellDatas;
	public List<BuyFloorBoxObj> floorBoxObjs;

	[Header("BuyFloorBoxObj")]
	public GameObject buyFloorBoxObj;
	public GameObject buyRandomFBObj;

	[Header("ConfirmBox")]
	public Transform tranConfirmBox;
	public Transform tranChild;
	public Transform tranFloorBox;
	public Button btnYes;
	public Button btnNo;

	public MainFont txtTitle;
	public MainFont txtBtnYes;
	public MainFont txtBtnNo;

	public BuyFloorBoxObj confirmFloorBoxObj;

	[Header("State")]
	public ObscuredInt selectedBoxID = -1;

	void Start ()
    {
    }

	/// <summary>
	/// Records the tile's box ID, resets the active floor box to null and enters BUYING_FLOOR. It
	/// then hides the main building box and shop button, and marks floor boxes of the offer's floor
	/// type. NewFloor later writes to whichever floor box is active at purchase time.
	/// </summary>
	public void ClickBoxObj(BuyFloorBoxObj _box)
	{
		SoundController.Instance().PlayButtonSound ();

		GameManager.Instance ().SetSelectedButton (_box.btnBuy);
		selectedBoxID = _box.GetBoxID ();

		GameManager.Instance ().SetSelectionActiveFloorBox (null);
		GameManager.Instance ().SetState (GameManager.State.BUYING_FLOOR);
		MainGame2DUI.Instance ().HoldMainBuildingBox ();
		MainGame2DUI.Instance ().GetShopBar ().ShowShopButton (false);

		FloorController.Instance ().HoldALLSameFloorInFloorBox (sellDatas [(int)selectedBoxID].GetFloorType (), true);
	}

	/// <summary>
	/// _subValue -1 shows every offer, and any other value keeps only offers whose type number
	/// equals it.
	/// </summary>
	public void Init(int _subValue = -1)
	{
		txtTitle.SetText (GameText.getInstance().GetMessage(0));
		txtBtnYes.SetText (GameText.getInstance().GetButton(11));
		txtBtnNo.SetText (GameText.getInstance().GetButton(12));
		CreateFloorBoxListObj (_subValue);
	}

	[ContextMenu("InitFloorSellListData")]
	public bool InitSellListData()
	{
		sellDatas = new List<SellListData> ();
		string[] newDatas = GameData_Floor.GetSellList ().Split ('|');
		for (int i = 0; i < newDatas.Length; i++) {
			SellListData data = new SellListData ();
			// The id passed in is the number of offers kept so far, so each kept offer's id equals
			// its index in sellDatas. With entries A (on sale), B (off) and C (on), A gets 0, B
			// gets 1 and is dropped, and C gets 1.
			if (data.Init (sellDatas.Count, newDatas [i])) {
				if (data.onSell == true) {
					sellDatas.Add (data);
				}
			} else {
				return false;
			}
		}
		return true;
	}

	[ContextMenu("CreateFloorBoxListObj")]
	void CreateFloorBoxListObj(int _targetID)
	{
		FloorBox _floorBox = MainGame2DUI.Instance().GetMainBuildingBox().GetSelectedFloorBox();
		scrollRect.horizontalNormalizedPosition = 0f;
		CleanFloorBoxList ();
		for (int i = 0; i < sellDatas.Count; i++) 
		{
			if(_targetID != -1)
			{
				if(sellDatas[i].GetType() != _targetID)
				{
					continue;
				}
			}
			GameObject _temp;
			// A FloorNULL offer is the random floor and uses its own tile prefab.
			if (sellDatas [i].GetFloorType () == Floor.FloorType.FloorNULL) {
				_temp = Instantiate (buyRandomFBObj, Vector3.zero, Quaternion.identity) as GameObject;
			}
			else
			{
				_temp = Instantiate (buyFloorBoxObj, Vector3.zero, Quaternion.identity) as GameObject;
			}
			// The tile is named by its index in sellDatas, not by its position among the filtered
			// tiles.
			_temp.name = string.Format("{0}",i);
			_temp.transform.SetParent (tranContent);
			_temp.transform.localPosition = Vector3.zero;
			_temp.transform.localEulerAngles = Vector3.zero;
			_temp.transform.localScale = Vector3.one;
			_temp.SetActive (true);
			BuyFloorBoxObj _script = _temp.GetComponent<BuyFloorBoxObj> ();
			_script.Init (sellDatas [i]);
			floorBoxObjs.Add (_script);
		}
	}
	void CleanFloorBoxList()
	{
		if (floorBoxObjs != null) {
			for (int i = 0; i < floorBoxObjs.Count; i++) {
				if (floorBoxObjs [i] != null) {
					Destroy (floorBoxObjs [i].gameObject);
				}
			}
		}
		floorBoxObjs = new List<BuyFloorBoxObj> ();
	}

	public void ClickButton(Button _btn)
	{
		SoundController.Instance().PlayButtonSound ();
		GameManager.Instance ().SetSelectedButton (_btn);
		// On Yes, the box closes only when BuyFloor succeeds. Otherwise it stays open under the
		// error box or currency list that BuyFloor opened.
		if (_btn == btnYes) 
		{
			if (BuyFloor())
			{
				CloseConfirmBox ();
				MainGame2DUI.Instance ().GetShopBar ().ExitShopState ();
			}
		} 
		else if (_btn == btnNo) 
		{
			CloseConfirmBox ();
			MainGame2DUI.Instance ().GetShopBar ().ExitShopState ();
		}
	}

	public void ShowConfirmBox()
	{
		ShowConfirmBox (floorBoxObjs.Find (_box => _box.GetBoxID () == (int)selectedBoxID));
	}

	public void ShowConfirmBox(BuyFloorBoxObj _data)
	{
		// Only one clone is kept in the confirm box, and the previous clone is destroyed before
		// the chosen tile is copied in.
		if (confirmFloorBoxObj != null) {
			Destroy (confirmFloorBoxObj.gameObject);
		}
		GameObject _temp = Instantiate (_data.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
		_temp.name = "ConfirmFloorBoxObj";
		_temp.transform.SetParent (tranFloorBox);
		_temp.transform.localPosition = Vector3.zero;
		_temp.transform.localEulerAngles = Vector3.zero;
		_temp.transform.localScale = Vector3.one;
		_temp.SetActive (true);
		confirmFloorBoxObj = _temp.GetComponent<BuyFloorBoxObj>();

		tranConfirmBox.gameObject.SetActive (true);
		PlayConfirmBoxAnimation ();
	}

	public void CloseConfirmBox()
	{
		tranConfirmBox.gameObject.SetActive (false);
	}

	public void PlayConfirmBoxAnimation()
	{
		// The box starts 300 units to the left, slides to the origin over 0.2 s and snaps there on
		// completion.
		tranChild.localPosition = new Vector3 (-300, 0, 0);
		LeanTween.moveLocal (tranChild.gameObject,new Vector3(0,0,0),0.2f).setOnComplete (() => {
			tranChild.transform.localPosition = new Vector3 (0, 0, 0);
		});
	}

	/// <summary>
	/// Only Coins and Gems are checked, each with its own shortage message, and every other
	/// resource type returns false silently.
	/// </summary>
	public bool CanBuy()
	{
		bool _result = false;
		switch (sellDatas [(int)selectedBoxID].resType) 
		{
		case ResourceType.Coins:
			if(StaticHelper.GetUserProfile().getUserCoins() >= sellDatas [(int)selectedBoxID].count)
			{
				return true;
			}
			else
			{
				ShowErrorBox(GameText.getInstance().GetMessage(44));
			}
			break;
		case ResourceType.Gems:
			if(StaticHelper.GetUserProfile().getUserDiamond() >= sellDatas [(int)selectedBoxID].count)
			{
				return true;
			}
			else
			{
				ShowErrorBox(GameText.getInstance().GetMessage(43));
			}
			break;
		case ResourceType.Star:
			break;
		}
		return _result;
	}

	/// <summary>
	/// The balance is checked again and the price deducted by adding its negative. Only if that
	/// reports success is the floor created, the profile saved and the purchase logged. A shortfall
	/// opens the coin or diamond sale list instead of an error box.
	/// </summary>
	public bool BuyFloor()
	{
		switch (sellDatas [(int)selectedBoxID].resType) 
		{
		case ResourceType.Coins:
			if(StaticHelper.GetUserProfile().getUserCoins() >= sellDatas [(int)selectedBoxID].count)
			{
				if (StaticHelper.addUserProfileValue_Coin (-1 * (int)sellDatas [(int)selectedBoxID].count))
				{
					Floor.FloorType _floorType = NewFloor ();
					StaticHelper.SaveUserProfile_Locally (true);

					UnityAnalyticsManager.UserBuyDataEvent (_floorType.ToString());
					return true;
				}
				else
				{
					ShowErrorBox("ERROR ($0) !!!");
				}
			}
			else
			{
				MainGame2DUI.Instance().GetActorInforBox().ShowSellCoinList(true);
			}
			break;
		case ResourceType.Gems:
			if(StaticHelper.GetUserProfile().getUserDiamond() >= sellDatas [(int)selectedBoxID].count)
			{
				if (StaticHelper.addUserProfileValue_Gem (-1 *(int)sellDatas [(int)selectedBoxID].count))
				{
					Floor.FloorType _floorType = NewFloor ();
					StaticHelper.SaveUserProfile_Locally (true);

					UnityAnalyticsManager.UserBuyDataEvent (_floorType.ToString());

					return true;
				}
				else
				{
					ShowErrorBox("ERROR ($0) !!!");
				}
			}
			else
			{
				MainGame2DUI.Instance().GetActorInforBox().ShowSellDiamondList(true);
			}
			break;
		case ResourceType.Star:
			break;
		}
		return false;
	}

	/// <summary>
	/// The floor type is written to saved data first and then to the in-scene floor box, and the
	/// type used is returned.
	/// </summary>
	public Floor.FloorType NewFloor()
	{
		FloorBox _floorBox = GameManager.Instance ().GetSelectionActiveFloorBox ();



		Floor.FloorType _newFloorType = sellDatas [(int)selectedBoxID].GetFloorType ();

		// For the random offer, indexes are drawn until one differs from the selected offer, and
		// that offer's floor type is used.
		if (_newFloorType == Floor.FloorType.FloorNULL) {
			int _randomFloorIndex = 0;
			do {
				_randomFloorIndex = UnityEngine.Random.Range(0,sellDatas.Count);
			}
			while (_randomFloorIndex == selectedBoxID);
			_newFloorType = sellDatas[_randomFloorIndex].GetFloorType();
		}

		StaticHelper.SaveFloorBox_Floor (_floorBox.GetID (), _newFloorType);

		_floorBox.InitFloor(_newFloorType);

		return _newFloorType;
	}

	[ContextMenu("Test_SetFloorBox")]
	public void Test_SetFloorBox()
	{
		// This editor hook saves Floor3 for the active floor box in stored data only, without
		// calling InitFloor.
		FloorBox _floorBox = GameManager.Instance ().GetSelectionActiveFloorBox ();

		StaticHelper.SaveFloorBox_Floor (_floorBox.GetID (), Floor.FloorType.Floor3);
	}

	public void ShowErrorBox(string _msg)
	{
		MainGame2DUI.Instance ().ShowErrorMsgBox (_msg);
	}

	public bool IsShow()
	{
		return tranSelf.gameObject.activeSelf;
	}
}
