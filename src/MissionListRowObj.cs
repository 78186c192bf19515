/*
 * Builds one mission row. Init takes a resource-type code and three counts, asks StaticHelper for
 * an action ID, and picks a message format by testing that ID against MissionActionType
 * thresholds. It then sets the row finished or unfinished, which toggles the search button and the
 * finish image. Init stores resType and reqCount, and ButtonClick passes them to
 * MissionListController. Init must therefore run before the search button is used.
 */
using UnityEngine;
using UnityEngine.UI;
using DataObject;

public class MissionListRowObj : MonoBehaviour 
{
	[Header("UI")]
	public MainFont txtMsg;
	public RectTransform rectSize;
	public Button btnSearch;
	public Image imgFinish;

	
	public Image imgBG;

	[Header("Setting")]
	public Color colorFinishTxt;
	public Color colorFinishBG;
	public Sprite sprFinishBG;

	/// <summary>
	/// Init alone sets state, and IsFinish reads it.
	/// </summary>
	[Header("State")]
	public State state = State.NULL;
	private int resType = -1;
	private long selfCount = -1;
	private long reqCount = -1;
	private long subValue = -1;
	public enum State{
		NULL,
		FINISH,

	}

	void Start()
	{

	}


	public void ButtonClick(Button _btn)
	{
		SoundController.Instance().PlayButtonSound();
		GameManager.Instance().SetSelectedButton(_btn);

		// Any button gets the sound and the selection, but only btnSearch starts a search.
		if(_btn == btnSearch)
		{


			// The mission list box is hidden only when the controller reports that the target was
			// found.
			if(MissionListController.Instance().SearchMissionTarget(resType, reqCount))
			{
				MainGame2DUI.Instance().HoldMissionListBox();
			}
		}
	}	

	public void Init(int _resType, long _selfCount, long _reqCount, long _subVal)
	{

		resType = _resType;
		selfCount =  _selfCount;
		reqCount = _reqCount;
		subValue = _subVal;

		// Every branch below is chosen by this action ID, not by the raw resource-type code.
		int _functionID = StaticHelper.GetResourceType_ActionID(_resType);

		string _name = string.Empty;


		bool _finish = false;



		// Each test is ">=", so each branch catches any ID at or above its threshold that an
		// earlier test did not take. Reordering the branches changes which IDs reach which
		// message.
		if(_functionID >= (int)MissionListController.MissionActionType.FinishBuildingWork)
		{
			string _missionMsg1 = StaticHelper.GetResTypeName(44000);
			int _buildTypeID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.FinishBuildingWork, true);
			_name = string.Format("{0}", StaticHelper.GetResTypeName(_buildTypeID));

			txtMsg.SetText(string.Format("{0} : {1}", _missionMsg1, _name));
			_finish = selfCount >= reqCount; 
		}

		else if(_functionID >= (int)MissionListController.MissionActionType.StartBuildingWork)
		{
			string _missionMsg1 = StaticHelper.GetResTypeName(40000);


			int _buildTypeID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.StartBuildingWork, true);



			_name = string.Format("{0}", StaticHelper.GetResTypeName(_buildTypeID));


			txtMsg.SetText(string.Format("{0} : {1}", _missionMsg1, _name));
			_finish = selfCount >= reqCount; 
		}


		else if(_functionID >= (int)MissionListController.MissionActionType.UpgradeBuilding)
		{
			// The fetched text is used as a format string: {0} receives the building name and {1}
			// receives reqCount.
			_name = StaticHelper.GetResTypeName(36000);
			int _buildTypeID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.UpgradeBuilding, true);


			_name = string.Format(_name, StaticHelper.GetResTypeName(_buildTypeID), reqCount);

			// In this branch reqCount is a required level and subValue is the target count. For
			// example, if the helper returns 1 and subValue is 2, the row shows "1/2" and is
			// unfinished.
			int _reqLevel = (int)reqCount;


			// The false flag gives the building ID used for counting; the true flag above gives
			// the ID used for the display name.
			int _upgradeBuildingID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.UpgradeBuilding, false);


			selfCount = StaticHelper.GetCountOfBuildingAndLevelOverThat(_upgradeBuildingID, _reqLevel);

			txtMsg.SetText(string.Format("{0} : {1}/{2}", _name, selfCount, subValue));
			_finish = selfCount >= subValue; 
		}


		else if(_functionID >= (int)MissionListController.MissionActionType.CountOfBuilding)
		{
			_name = StaticHelper.GetResTypeName(32000);
			int _buildTypeID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.CountOfBuilding, true);

			_name = string.Format(_name, StaticHelper.GetResTypeName(_buildTypeID));


			int _upgradeBuildingID = StaticHelper.GetBuildingIDWithMissionActionID(_resType, MissionListController.MissionActionType.CountOfBuilding, false);

			// The live building count replaces the selfCount that Init received, so the passed
			// value is ignored here.
			selfCount = StaticHelper.GetCountOfBuilding(_upgradeBuildingID);

			txtMsg.SetText(string.Format("{0} : {1}/{2}", _name, selfCount, reqCount));

			_finish = selfCount >= reqCount; 
		}

		else if(_functionID >= (int)MissionListController.MissionActionType.UnLockLayer)
		{
			// reqCount fills {0} of the fetched text; selfCount is used only for the finish test.
			_name = StaticHelper.GetResTypeName(31000);
			_name = string.Format(_name, reqCount);
			txtMsg.SetText(string.Format("{0}", _name));

			_finish = selfCount >= reqCount; 
		}



		else
		{
			_name = StaticHelper.GetResTypeName(_resType);

			string _missionName = string.Empty;
			// Clean-tree and clean-stone actions get no verb, so the text starts with a space
			// before the name.
			if(_functionID == (int)MissionListController.MissionActionType.ActionCleanTree || _functionID == (int)MissionListController.MissionActionType.ActionCleanStone)
			{
				_missionName = string.Empty;
			}
			else if(_resType >= (int)ResourceType.Item) // item
			{
				// Item codes are tested before Building codes, so any code at or above
				// ResourceType.Item takes this text.
				_missionName = GameText.getInstance().GetOther(21);
			}
			else if(_resType >= (int)ResourceType.Building) // add Building
			{
				_missionName = GameText.getInstance().GetOther(20);
			}
			else
			{
				_missionName = GameText.getInstance().GetOther(21);
			}


			// For example, with a verb, a name, selfCount 3 and reqCount 10, the text reads "verb
			// name : 3/10".
			txtMsg.SetText(string.Format("{0} {1} : {2}/{3}", _missionName, _name, selfCount, reqCount));


			_finish = selfCount >= reqCount; 
		}
		
		// A finished row hides the search button, shows the finish image and swaps the background
		// sprite.
		if(_finish)
		{
			state = State.FINISH;
			btnSearch.gameObject.SetActive(false);

			
			imgFinish.gameObject.SetActive(true);
			imgBG.sprite = sprFinishBG;
		}
		
		else
		{
			state = State.NULL;
			btnSearch.gameObject.SetActive(true);

			ResourceType _resourceType = (ResourceType)StaticHelper.GetResourceType(_resType);
			
			// Action-type resources whose ID lies in [CountOfBuilding, UpgradeBuilding) keep the
			// search button hidden even when unfinished.
			if(_resourceType == ResourceType.Action)
			{
				if(_functionID < (int)MissionListController.MissionActionType.UpgradeBuilding && _functionID >= (int)MissionListController.MissionActionType.CountOfBuilding)
				{
					btnSearch.gameObject.SetActive(false);
				}
			}
			
			imgFinish.gameObject.SetActive(false);
		}
	}


	public bool IsFinish()
	{
		return state == State.FINISH;
	}

	public Vector2 GetSize2()
	{
		return rectSize.sizeDelta;
	}


	public Button GetMainButton()
	{
		return btnSearch;
	}

}
