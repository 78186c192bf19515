/*
 * Turns gameplay events into mission progress and points the player at what a mission needs.
 * Callers report an event through one of the LogAction_With* helpers, which add an ID to a
 * ResourceType base to form a log ID. LogAction then matches that ID against the three requirement
 * slots of each unfinished, displayed mission, advances the matching slots, finishes missions that
 * now meet their requirements, refreshes the mission bar and saves the profile.
 * SearchMissionTarget decodes a requirement ID back into its resource kind and action band, then
 * asks the floor or the UI to show something that satisfies it. One instance is kept alive across
 * scene loads and reached through Instance().
 */
using UnityEngine;

public class MissionListController : MonoBehaviour {

    /// <summary>
    /// Holds the single live instance; it is set in Awake and stays null until then.
    /// </summary>
    static public MissionListController missionListController = null;

    /// <summary>
    /// Band starts for action IDs, which are added to the Action resource base. SearchMissionTarget
    /// treats an ID between two band starts as the lower band. For example, base + 6005 is read as
    /// UpgradeBuilding because it is at least 6000 but below 10000.
    /// </summary>
    public enum MissionActionType {
        NULL,
        ActionCleanStone = 1,
        ActionCleanTree = 2,
        UnLockLayer = 1000,
        CountOfBuilding = 2000,
        UpgradeBuilding = 6000,
        StartBuildingWork = 10000,
        FinishBuildingWork = 14000
    }

    /// <summary>
    /// The first instance to wake becomes the singleton and survives scene loads. Any later copy
    /// destroys its whole GameObject, not just this component, so other components on that
    /// GameObject go with it.
    /// </summary>
    void Awake()
    {
        if (missionListController == null)
        {
            missionListController = this;
            DontDestroyOnLoad(this);
        }
        else {
            Destroy(gameObject);
        }
    }



    /// <summary>
    /// Returns the singleton, or null if no instance has run Awake yet, so early callers get null.
    /// </summary>
    static public MissionListController Instance() {
        if (missionListController != null)
        {
            return missionListController;
        }

        return null;
    }
    

    void Start () {

   
	}
	
    public void Init()
    {
    }



    
    /// <summary>
    /// Builds the log ID as the Action resource base plus the action ID; for example,
    /// ActionCleanTree (2) gives base + 2. A mission requirement must hold that same sum to match.
    /// </summary>
    public void LogAction_WithAction(int _actionID, long _count = 0, int _subValue1 = -1, int _subValue2 = -1) {

        LogAction((int)ResourceType.Action + _actionID, _count, _subValue1, _subValue2);
    }

    /// <summary>
    /// Same composition as the action variant, offset from the Item base instead.
    /// </summary>
    public void LogAction_WithItem(int _itemID, long _count = 0, int _subValue1 = -1, int _subValue2 = -1)
    {
        LogAction((int)ResourceType.Item + _itemID, _count, _subValue1, _subValue2);
    }

    /// <summary>
    /// Same composition as the action variant, offset from the Building base instead.
    /// </summary>
    public void LogAction_WithBuilding(int _buildingID, long _count = 0, int _subValue1 = -1, int _subValue2 = -1)
    {
        LogAction((int)ResourceType.Building + _buildingID, _count, _subValue1, _subValue2);
    }
    

    /// <summary>
    /// Log Action, Sub1 and Sub2 need have connect log value
    /// </summary>
    public void LogAction(int _logID, long _count = 0, int _subValue1 = -1, int _subValue2 = -1)
    {
        // Only the first mission finished during this call is remembered, so when one event
        // completes several missions, only one popup and one sound play.
        int iFirstMission = -1;

        // Keys are mission IDs; the loop reads each value's finish and display flags.
        System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, DataObject.UserMission> dictUserMission = StaticHelper.GetUserProfile().getUserMission();

        bool isChanging = false;

        foreach (var item in dictUserMission)
        {
            // check finish mission should not count again

            if (!item.Value.getFinish() && item.Value.getDisplay())
            {
                // The three requirement slots are checked independently, so one event advances
                // every slot of this mission that holds the same log ID. A slot value of -1 marks
                // an unused slot.
                int missionID = item.Key;

                // Check Require1

                int missionRequire1 = GameData_MissionListData.GetMissionListValue(missionID, GameData_MissionListData.MissionListDataEnum.Requirement1);
                if (missionRequire1 != -1)
                {
                    if (missionRequire1 == _logID)
                    {
                        // Slot indexes 0, 1 and 2 line up with Requirement1 to Requirement3;
                        // _count is passed as given, including its default of 0.
                        StaticHelper.UpdateMission(missionID, 0, _count);
                        isChanging = true;
                    }
                }

                int missionRequire2 = GameData_MissionListData.GetMissionListValue(missionID, GameData_MissionListData.MissionListDataEnum.Requirement2);
                if (missionRequire2 != -1)
                {
                    if (missionRequire2 == _logID)
                    {
                        StaticHelper.UpdateMission(missionID, 1, _count);
                        isChanging = true;
                    }
                }

                int missionRequire3 = GameData_MissionListData.GetMissionListValue(missionID, GameData_MissionListData.MissionListDataEnum.Requirement3);
                if (missionRequire3 != -1)
                {
                    if (missionRequire3 == _logID)
                    {
                        StaticHelper.UpdateMission(missionID, 2, _count);
                        isChanging = true;
                    }
                }

                /// ==== ///

                if (StaticHelper.CheckMissionFinish(missionID))
                {
                    // Finishing is checked for every unfinished displayed mission, not only those
                    // this event matched. A mission that already meets its requirements therefore
                    // completes on the next logged event of any kind.
                    StaticHelper.DebugLog("Finish Mission " + missionID);
                    StaticHelper.FinishMission(missionID);

                    if (iFirstMission == -1)
                    {
                        iFirstMission = missionID;
                    }

                    isChanging = true;
                }
            }
        }

        /// ==== ///

        if (isChanging)
        {
            // The bar is refreshed once after the loop rather than once per changed mission.
            MainGame2DUI.Instance().UpdateMissionBar();
        }

        if (iFirstMission != -1)
        {
            // The popup shows only the first mission finished in this call, with the completion
            // sound.
            MainGame2DUI.Instance().GetMissionBar().ShowPopUpMissionBox(iFirstMission);
            SoundController.Instance().PlaySoundWithClip(SoundController.ClipIndex.CompleteTask);
        }

        // The profile is saved on every call, even when no mission changed.
        StaticHelper.SaveUserProfile_Locally(true);
    }

    /// <summary>
    /// Returns true when a target was found or shown for the requirement. It returns false when
    /// nothing was found, and also for each resource kind that has no case here.
    /// </summary>
    public bool SearchMissionTarget(int _reqType, long _reqCount)
    {
        switch ((ResourceType)StaticHelper.GetResourceType(_reqType)) {
            case ResourceType.Action:
                {
                    int missionActionBase = (int)ResourceType.Action;

                    // Bands are tested from the highest start down, because an ID above a band
                    // start also passes every lower band's test; reordering these branches would
                    // misclassify IDs.
                    if (_reqType >= missionActionBase + (int)MissionListController.MissionActionType.FinishBuildingWork)
                    {
                        int buildingID = StaticHelper.GetBuildingIDWithMissionActionID(_reqType, MissionListController.MissionActionType.FinishBuildingWork);
                        

                        return FloorController.Instance().SearchTypeAndLevelInFloorBox((Building.BuildingType)buildingID, 1, true);
                    }
                    else if (_reqType >= missionActionBase + (int)MissionListController.MissionActionType.StartBuildingWork)
                    {

                        int buildingID = StaticHelper.GetBuildingIDWithMissionActionID(_reqType, MissionListController.MissionActionType.StartBuildingWork);

                        return FloorController.Instance().SearchTypeAndLevelInFloorBox((Building.BuildingType)buildingID, 1, true);
                    }

                    else if (_reqType >= missionActionBase + (int)MissionListController.MissionActionType.UpgradeBuilding)
                    {
                        int buildingID = StaticHelper.GetBuildingIDWithMissionActionID(_reqType, MissionListController.MissionActionType.UpgradeBuilding);

                        // For an upgrade the required count is the target level, narrowed to int;
                        // for example, _reqCount 3 searches for that building at level 3.
                        int buildingLvl = (int)(_reqCount);
                        


                        return FloorController.Instance().SearchTypeAndLevelInFloorBox((Building.BuildingType)buildingID, buildingLvl, isCheckOverLvl:true);
                    }
                    else if (_reqType >= missionActionBase + (int)MissionListController.MissionActionType.CountOfBuilding)
                    {
                        // Building-count requirements have no search target, so they always report
                        // false.
                        return false;
                    }
                    else if (_reqType >= missionActionBase + (int)MissionListController.MissionActionType.UnLockLayer)
                    {
                        // lock count : layerGroupID
                        return FloorController.Instance().SearchLockGroupIDInFloorBox((int)_reqCount, true);
                    }
                    else {
                        // Below the UnLockLayer band, the ID is a plain action such as cleaning a
                        // stone or a tree, cast back to MissionActionType for the floor search.
                        return FloorController.Instance().SearchActionTypeInFloorBox((MissionListController.MissionActionType)StaticHelper.GetResourceType_ActionID(_reqType), true);
                    }
         
                }

            case ResourceType.FloorBoxType:

                break;
            case ResourceType.Item:
                // Items are searched with the full composed ID, not the bare item ID.
                return FloorController.Instance().SearchResItemInFloorBox(_reqType, showEffect:true);

            case ResourceType.Building:

                // Opens the building box for the decoded building ID and then reports success
                // without any further check.
                MainGame2DUI.Instance().ShowMainBuildingBox_WithBuidlingID(StaticHelper.GetResourceType_BuildingID(_reqType));


                return true;

            case ResourceType.Coins:
                // Coins use the same floor search as items, with the full composed ID.
                return FloorController.Instance().SearchResItemInFloorBox(_reqType, showEffect:true);

            case ResourceType.Gems:
                break;

            case ResourceType.Star:
                break;
            case ResourceType.IslandExp:
                break;
            case ResourceType.BuildingExp:
                break;
            default:
                break;
        }

        return false;
    }

    #region Test Function
    /// <summary>
    /// Context-menu entry that completes any displayed missions already meeting their requirements
    /// without logging an event. It skips the popup, sound and save that LogAction performs.
    /// </summary>
    [ContextMenu("Test_CallMissionChecking")]
    public void Test_CallMissionChecking()
    {
        System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, DataObject.UserMission> dictUserMission = StaticHelper.GetUserProfile().getUserMission();

        foreach (var item in dictUserMission)
        {
            if (!item.Value.getFinish() && item.Value.getDisplay())
            {
                if (StaticHelper.CheckMissionFinish(item.Key))
                {
                    StaticHelper.DebugLog("Finish Mission " + item.Key);
                    StaticHelper.FinishMission(item.Key);
                }
            }
        }

        MainGame2DUI.Instance().UpdateMissionBar();
    }
    #endregion



    /// <summary>
    /// Pass-through to the shared helper lookup, with no state of its own.
    /// </summary>
    public DataObject.UserMission GetMission(int _missionID)
    {
        return StaticHelper.GetMission(_missionID);
    }

}
