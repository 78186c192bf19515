using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using DataObject;
using DataLoader;

/// <summary>
/// Facade over the player's profile. Resource numbers: plain resource types below 2000
/// (ResourceType), buildings 2000 + building id, items 6000 + item id, mission actions
/// 30000 + action id; -1 is an unused slot and holds nothing.
/// </summary>
public static class StaticHelper
{
    const int BUILDING_BASE = (int)ResourceType.Building;
    const int ITEM_BASE = (int)ResourceType.Item;
    const int ACTION_BASE = (int)ResourceType.Action;

    static UserProfile userProfile = null;
    static string userProfileFolder = null;

    #region Profile
    //---------------------------
    /// <summary>
    /// The current profile, loaded on first use and again when the data folder changes.
    /// </summary>
    public static UserProfile GetUserProfile()
    {
        if (userProfile == null || userProfileFolder != UserProfileLoader.SaveFolder)
        {
            userProfileFolder = UserProfileLoader.SaveFolder;
            userProfile = UserProfileLoader.Load();
        }
        return userProfile;
    }
    //---------------------------
    /// <summary>
    /// Saves the main profile file. The flag has no effect.
    /// </summary>
    public static void SaveUserProfile_Locally(bool _flag)
    {
        UserProfileLoader.Save(GetUserProfile());
    }
    //---------------------------
    /// <summary>
    /// Saves the backup profile file.
    /// </summary>
    public static void SaveUserProfile_Locally_For_BackUp()
    {
        UserProfileLoader.SaveBackUp(GetUserProfile());
    }
    //---------------------------
    public static void DebugLog(string _msg)
    {
        UnityEngine.Debug.Log(_msg);
    }
    #endregion

    #region Resource numbers
    //---------------------------
    /// <summary>
    /// The category of a resource number: Action, Item or Building for their ranges, else the
    /// number itself (a plain ResourceType).
    /// </summary>
    public static int GetResourceType(int _resType)
    {
        if (_resType >= ACTION_BASE) return (int)ResourceType.Action;
        if (_resType >= ITEM_BASE) return (int)ResourceType.Item;
        if (_resType >= BUILDING_BASE) return (int)ResourceType.Building;
        return _resType;
    }
    //---------------------------
    public static int GetResourceType_ActionID(int _resType)
    {
        return _resType - ACTION_BASE;
    }
    //---------------------------
    public static int GetResourceType_BuildingID(int _resType)
    {
        return _resType - BUILDING_BASE;
    }
    //---------------------------
    public static int GetResourceType_ItemID(int _resType)
    {
        return _resType - ITEM_BASE;
    }
    //---------------------------
    /// <summary>
    /// The building id in a mission action number of the given band, e.g. 44002 in
    /// FinishBuildingWork gives 2. With _asResType the building's resource number (2002) instead.
    /// </summary>
    public static int GetBuildingIDWithMissionActionID(int _resType, MissionListController.MissionActionType _actionType, bool _asResType = false)
    {
        int buildingID = _resType - ACTION_BASE - (int)_actionType;
        return _asResType ? BUILDING_BASE + buildingID : buildingID;
    }
    //---------------------------
    /// <summary>
    /// Display name of a resource number: action text (a format string for the unlock, count and
    /// upgrade bands), item name, building name or resource type name.
    /// </summary>
    public static string GetResTypeName(int _resType)
    {
        if (_resType >= ACTION_BASE) return GameText.getInstance().GetAction(GetResourceType_ActionID(_resType));
        if (_resType >= ITEM_BASE) return GameText.getInstance().GetItem(GetResourceType_ItemID(_resType));
        if (_resType >= BUILDING_BASE) return GameText.getInstance().GetBuilding(GetResourceType_BuildingID(_resType));
        return GameText.getInstance().GetResType(_resType);
    }
    #endregion

    #region Resources
    //---------------------------
    /// <summary>
    /// Amount held of a resource number: coins, gems, island experience (Star and IslandExp),
    /// defence, item count, number of owned buildings, or the stock of another plain resource.
    /// Actions and -1 hold nothing.
    /// </summary>
    public static double GetResourceTypeCount(int _resType)
    {
        UserProfile profile = GetUserProfile();

        if (_resType < 0 || _resType >= ACTION_BASE) return 0;
        if (_resType >= ITEM_BASE) return GetItemCount(GetResourceType_ItemID(_resType));
        if (_resType >= BUILDING_BASE) return GetCountOfBuilding(GetResourceType_BuildingID(_resType));

        switch ((ResourceType)_resType)
        {
        case ResourceType.Coins:
            return profile.userCoins;
        case ResourceType.Gems:
            return profile.userDiamond;
        case ResourceType.Star:
        case ResourceType.IslandExp:
            return profile.islandExp;
        case ResourceType.Defence:
            return profile.defencePower;
        default:
            double count;
            return profile.userResource.TryGetValue(_resType.ToString(), out count) ? count : 0;
        }
    }
    //---------------------------
    /// <summary>
    /// True when at least _count of the resource is held (-1 holds nothing).
    /// </summary>
    public static bool IsRescoureTypeCountMoreThat(int _resType, int _count)
    {
        return GetResourceTypeCount(_resType) >= _count;
    }
    //---------------------------
    /// <summary>
    /// Spends _count of a resource number. False, and nothing spent, when it is -1, an action or
    /// a building, or when less than _count is held.
    /// </summary>
    public static bool UseResourceType(int _resType, long _count)
    {
        if (_resType < 0 || _resType >= ACTION_BASE) return false;
        if (_resType >= BUILDING_BASE && _resType < ITEM_BASE) return false;
        if (_count < 0) return false;
        if (GetResourceTypeCount(_resType) < _count) return false;

        AddResource(_resType, -_count);
        return true;
    }
    //---------------------------
    /// <summary>
    /// Spends _count coins and, like addUserProfileValue_Coin, refreshes the counters and tells
    /// the resource listeners. False, and nothing spent, for a negative count or when fewer are held.
    /// </summary>
    public static bool UserProfileValue_UseCoin(int _count)
    {
        return _count >= 0 && addUserProfileValue_Coin(-_count);
    }
    //---------------------------
    /// <summary>
    /// Spends _count gems as UserProfileValue_UseCoin spends coins.
    /// </summary>
    public static bool UserProfileValue_UseGem(int _count)
    {
        return _count >= 0 && addUserProfileValue_Gem(-_count);
    }
    //---------------------------
    /// <summary>
    /// Adds coins; a negative value spends them. False, and nothing changed, when that would
    /// leave fewer than 0. With the flag (the default) the main page's counters are refreshed and
    /// the resource listeners told now; IconEmitter2DUI passes false and does both as its icons land.
    /// </summary>
    public static bool addUserProfileValue_Coin(double _value, bool _flag = true)
    {
        UserProfile profile = GetUserProfile();
        if (profile.userCoins + _value < 0) return false;

        profile.userCoins += _value;
        if (_flag)
        {
            MainGame2DUI.Instance().UpdateActorInforBox(false);
            GameStartUpManager.GetInstance().UpdateResourceListeners(ResourceType.Coins, profile.getUserCoins());
        }
        return true;
    }
    //---------------------------
    /// <summary>
    /// Adds gems; a negative value spends them. False, and nothing changed, when that would
    /// leave fewer than 0. With the flag (the default) the main page's counters are refreshed and
    /// the resource listeners told now; IconEmitter2DUI passes false and does both as its icons land.
    /// </summary>
    public static bool addUserProfileValue_Gem(double _value, bool _flag = true)
    {
        UserProfile profile = GetUserProfile();
        if (profile.userDiamond + _value < 0) return false;

        profile.userDiamond += _value;
        if (_flag)
        {
            MainGame2DUI.Instance().UpdateActorInforBox(false);
            GameStartUpManager.GetInstance().UpdateResourceListeners(ResourceType.Gems, profile.getUserDiamond());
        }
        return true;
    }
    //---------------------------
    public static void addUserProfileValue_DefencePower(double _value)
    {
        GetUserProfile().defencePower += _value;
    }
    //---------------------------
    public static void addUserProfileValue_Item(int _itemID, double _value)
    {
        UserItem item = GetOrAddUserItem(_itemID);
        item.count += (long)_value;
    }
    //---------------------------
    /// <summary>
    /// Adds island experience and levels the island up while the experience reaches the level's
    /// need (GameData_Default island level table); the rest carries over. True on a level-up.
    /// </summary>
    public static bool addUserProfileValue_IslandExp(double _value)
    {
        UserProfile profile = GetUserProfile();
        profile.islandExp += _value;

        bool levelUp = false;
        int needExp = GameData_Default.GetIslandLevelExp(profile.islandLevel);
        while (needExp > 0 && profile.islandExp >= needExp)
        {
            profile.islandExp -= needExp;
            profile.islandLevel++;
            levelUp = true;
            needExp = GameData_Default.GetIslandLevelExp(profile.islandLevel);
        }
        return levelUp;
    }
    //---------------------------
    /// <summary>
    /// Adds experience to the floor box's building and levels it up while the experience reaches
    /// the level's need (GameData_Building level table); the rest carries over. True on a
    /// level-up; a box without a building gets nothing.
    /// </summary>
    public static bool addUserProfileValue_BuildingExp(int _floorBoxID, int _value)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox.buildingID < 0) return false;

        floorBox.exp += _value;

        bool levelUp = false;
        int needExp = GameData_Building.GetBuildingLevelValue(floorBox.level, GameData_Building.BuildingLevelDataEnum.NextLevelExp);
        while (needExp > 0 && floorBox.exp >= needExp)
        {
            floorBox.exp -= needExp;
            floorBox.level++;
            levelUp = true;
            needExp = GameData_Building.GetBuildingLevelValue(floorBox.level, GameData_Building.BuildingLevelDataEnum.NextLevelExp);
        }
        return levelUp;
    }
    //---------------------------
    /// <summary>
    /// Credits one reward of the floor box's finished job to the profile. Building experience
    /// goes to the box's building; -1 gives nothing.
    /// </summary>
    public static void Building_AddItem(int _floorBoxID, int _resType, int _count)
    {
        if (_resType == (int)ResourceType.BuildingExp)
        {
            addUserProfileValue_BuildingExp(_floorBoxID, _count);
            return;
        }
        AddResource(_resType, _count);
    }
    //---------------------------
    public static ObscuredDouble GetUserItem(Item.ItemType _itemType)
    {
        return GetItemCount((int)_itemType);
    }
    //---------------------------
    /// <summary>
    /// Store-bar slots 0..3, each mapped to the profile's entry of the item it shows.
    /// </summary>
    public static Dictionary<ObscuredInt, UserItem> GetDisplayItemList()
    {
        List<int> storeBoxItem = GetUserProfile().storeBoxItem;

        Dictionary<ObscuredInt, UserItem> displayItems = new Dictionary<ObscuredInt, UserItem>();
        for (int i = 0; i < storeBoxItem.Count; i++)
        {
            displayItems.Add(i, GetOrAddUserItem(storeBoxItem[i]));
        }
        return displayItems;
    }
    //---------------------------
    /// <summary>
    /// Makes store-bar slot _boxIndex (0..3) show item _itemType; other slots are ignored.
    /// </summary>
    public static void SetStoreBoxItem(int _boxIndex, int _itemType)
    {
        List<int> storeBoxItem = GetUserProfile().storeBoxItem;
        if (_boxIndex < 0 || _boxIndex >= storeBoxItem.Count) return;

        storeBoxItem[_boxIndex] = _itemType;
    }
    //---------------------------
    /// <summary>
    /// Adds (or with a negative value takes) an amount of a resource number to its store in the
    /// profile. Buildings, actions and -1 have no store.
    /// </summary>
    static void AddResource(int _resType, double _value)
    {
        if (_resType < 0 || _resType >= ACTION_BASE) return;
        if (_resType >= ITEM_BASE)
        {
            addUserProfileValue_Item(GetResourceType_ItemID(_resType), _value);
            return;
        }
        if (_resType >= BUILDING_BASE) return;

        UserProfile profile = GetUserProfile();
        switch ((ResourceType)_resType)
        {
        case ResourceType.Coins:
            profile.userCoins += _value;
            break;
        case ResourceType.Gems:
            profile.userDiamond += _value;
            break;
        case ResourceType.Star:
        case ResourceType.IslandExp:
            if (_value >= 0) addUserProfileValue_IslandExp(_value);
            else profile.islandExp += _value;
            break;
        case ResourceType.Defence:
            profile.defencePower += _value;
            break;
        default:
            string key = _resType.ToString();
            double count;
            profile.userResource.TryGetValue(key, out count);
            profile.userResource[key] = count + _value;
            break;
        }
    }
    //---------------------------
    static double GetItemCount(int _itemID)
    {
        UserItem item;
        return GetUserProfile().userItem.TryGetValue(_itemID.ToString(), out item) ? item.count : 0;
    }
    //---------------------------
    static UserItem GetOrAddUserItem(int _itemID)
    {
        Dictionary<string, UserItem> items = GetUserProfile().userItem;
        string key = _itemID.ToString();

        UserItem item;
        if (items.TryGetValue(key, out item) == false)
        {
            item = new UserItem(_itemID, 0);
            items.Add(key, item);
        }
        return item;
    }
    #endregion

    #region Island
    //---------------------------
    public static int GetIslandLevel()
    {
        return GetUserProfile().islandLevel;
    }
    //---------------------------
    public static int GetCountOfBuilding(Building.BuildingType _type)
    {
        return GetCountOfBuilding((int)_type);
    }
    //---------------------------
    /// <summary>
    /// Number of floor boxes holding a building of this id.
    /// </summary>
    public static int GetCountOfBuilding(int _buildingID)
    {
        return GetCountOfBuildingAndLevelOverThat(_buildingID, int.MinValue);
    }
    //---------------------------
    /// <summary>
    /// Number of floor boxes holding a building of this id at _level or higher.
    /// </summary>
    public static int GetCountOfBuildingAndLevelOverThat(int _buildingID, int _level)
    {
        int count = 0;
        foreach (UserFloorBox floorBox in GetUserProfile().getUserFloorBox().Values)
        {
            if (floorBox.buildingID == _buildingID && floorBox.level >= _level)
            {
                count++;
            }
        }
        return count;
    }
    //---------------------------
    /// <summary>
    /// Actors the owned buildings of this type bring: owned count × AddActor.
    /// </summary>
    public static int GetCountOfActorBuildIn(Building.BuildingType _type)
    {
        int addActor = GameData_Building.GetBuildingValue(_type, GameData_Building.BuildingDataEnum.AddActor);
        if (addActor <= 0) return 0;

        return GetCountOfBuilding(_type) * addActor;
    }
    #endregion

    #region Floor box
    //---------------------------
    /// <summary>
    /// The saved state of a floor box; a box never saved before is added empty (no floor, no
    /// building, level 1).
    /// </summary>
    public static UserFloorBox GetFloorBox(int _floorBoxID)
    {
        UserProfile profile = GetUserProfile();

        UserFloorBox floorBox;
        if (profile.getUserFloorBox().TryGetValue(_floorBoxID, out floorBox) == false)
        {
            floorBox = new UserFloorBox(_floorBoxID);
            profile.addUserFloorBox(floorBox);
        }
        return floorBox;
    }
    //---------------------------
    public static void SaveFloorBox_Floor(int _floorBoxID, Floor.FloorType _floorType)
    {
        GetFloorBox(_floorBoxID).floorID = (int)_floorType;
    }
    //---------------------------
    /// <summary>
    /// Takes the building off the floor box; its level and experience start over.
    /// </summary>
    public static void DeleteFloorBox_Building(int _floorBoxID)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        floorBox.buildingID = (int)GameData_Default.DefineValue.NoBuilding;
        floorBox.isBuilding = false;
        floorBox.level = 1;
        floorBox.exp = 0;
    }
    //---------------------------
    /// <summary>
    /// Stores a job started now and ending at _endTime (yyyyMMddHHmmss), with the experience it
    /// carries.
    /// </summary>
    public static void SaveFloorBox_Working(int _floorBoxID, bool _working, long _endTime, long _addExp)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        floorBox.isWorking = _working;
        floorBox.startWorkTime = MonkeyTimer.GetTimeYMDHMSLong();
        floorBox.endWorkTime = _endTime;
        floorBox.addExp = _addExp;
    }
    //---------------------------
    /// <summary>
    /// Moves the running job's end to now. False when the box has no job.
    /// </summary>
    public static bool SaveFloorBox_WorkingSpeedUp(int _floorBoxID)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox.isWorking == false) return false;

        long nowTime = MonkeyTimer.GetTimeYMDHMSLong();
        if (floorBox.endWorkTime > nowTime)
        {
            floorBox.endWorkTime = nowTime;
        }
        return true;
    }
    //---------------------------
    /// <summary>
    /// Closes a job whose end time has come: the job and its workers are removed. False when the
    /// box has no job or it is still running. Pays nothing; the caller pays the rewards.
    /// </summary>
    public static bool SaveFloorBox_WorkingFinish(int _floorBoxID)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox.isWorking == false) return false;
        if (MonkeyTimer.SubTimeYMDHms(floorBox.endWorkTime) < 0) return false;

        RemoveJobByFloorBox(_floorBoxID);
        return true;
    }
    //---------------------------
    /// <summary>
    /// Removes the floor box's job and its workers.
    /// </summary>
    public static void RemoveJobByFloorBox(int _floorBoxID)
    {
        UserFloorBox floorBox = GetFloorBox(_floorBoxID);
        floorBox.isWorking = false;
        floorBox.startWorkTime = 0;
        floorBox.endWorkTime = 0;
        floorBox.addExp = 0;
        floorBox.clearUserWorker();
    }
    #endregion

    #region Mission
    //---------------------------
    /// <summary>
    /// The mission's progress, or null for an unknown mission.
    /// </summary>
    public static UserMission GetMission(int _missionID)
    {
        UserMission mission;
        GetUserProfile().getUserMission().TryGetValue(_missionID, out mission);
        return mission;
    }
    //---------------------------
    /// <summary>
    /// Adds _count to requirement slot _slot (0, 1, 2 for Requirement1..3).
    /// </summary>
    public static void UpdateMission(int _missionID, int _slot, long _count)
    {
        UserMission mission = GetMission(_missionID);
        if (mission == null || _slot < 0 || _slot >= mission.progress.Count) return;

        mission.progress[_slot] += _count;
    }
    //---------------------------
    /// <summary>
    /// True when every used requirement is met, counted as the mission rows count them: upgrade
    /// requirements by the owned buildings at or above the asked level (at least the sub value of
    /// them), building-count requirements by the owned buildings, all others by the stored
    /// progress against the asked count.
    /// </summary>
    public static bool CheckMissionFinish(int _missionID)
    {
        UserMission mission = GetMission(_missionID);
        if (mission == null) return false;

        GameData_MissionListData.MissionListDataEnum[] requirements = {
            GameData_MissionListData.MissionListDataEnum.Requirement1,
            GameData_MissionListData.MissionListDataEnum.Requirement2,
            GameData_MissionListData.MissionListDataEnum.Requirement3,
        };

        for (int slot = 0; slot < requirements.Length; slot++)
        {
            int requirement = GameData_MissionListData.GetMissionListValue(_missionID, requirements[slot]);
            if (requirement == -1) continue;

            // The count and sub value follow their requirement in the record.
            long reqCount = GameData_MissionListData.GetMissionListValue(_missionID, requirements[slot] + 1);
            long subValue = GameData_MissionListData.GetMissionListValue(_missionID, requirements[slot] + 2);

            int actionID = GetResourceType_ActionID(requirement);
            long selfCount;

            if (requirement >= ACTION_BASE
                && actionID >= (int)MissionListController.MissionActionType.UpgradeBuilding
                && actionID < (int)MissionListController.MissionActionType.StartBuildingWork)
            {
                int buildingID = GetBuildingIDWithMissionActionID(requirement, MissionListController.MissionActionType.UpgradeBuilding);
                selfCount = GetCountOfBuildingAndLevelOverThat(buildingID, (int)reqCount);
                if (selfCount < subValue) return false;
                continue;
            }

            if (requirement >= ACTION_BASE
                && actionID >= (int)MissionListController.MissionActionType.CountOfBuilding
                && actionID < (int)MissionListController.MissionActionType.UpgradeBuilding)
            {
                int buildingID = GetBuildingIDWithMissionActionID(requirement, MissionListController.MissionActionType.CountOfBuilding);
                selfCount = GetCountOfBuilding(buildingID);
            }
            else
            {
                selfCount = mission.progress[slot];
            }

            if (selfCount < reqCount) return false;
        }
        return true;
    }
    //---------------------------
    /// <summary>
    /// Marks the mission finished and shows its next mission, when the table names one.
    /// </summary>
    public static void FinishMission(int _missionID)
    {
        UserMission mission = GetMission(_missionID);
        if (mission == null) return;

        mission.finish = true;

        int nextMissionID = GameData_MissionListData.GetMissionListValue(_missionID, GameData_MissionListData.MissionListDataEnum.NextMission);
        UserMission nextMission = nextMissionID == -1 ? null : GetMission(nextMissionID);
        if (nextMission != null)
        {
            nextMission.display = true;
        }
    }
    #endregion

    #region Time
    //---------------------------
    /// <summary>
    /// Local time of a Java time (Unix epoch milliseconds).
    /// </summary>
    public static DateTime getTimeFromJavaLong(long _time)
    {
        return DateTimeOffset.FromUnixTimeMilliseconds(_time).LocalDateTime;
    }
    //---------------------------
    /// <summary>
    /// Java time (Unix epoch milliseconds) of a local time.
    /// </summary>
    public static long getTimeInJavaLong(DateTime _time)
    {
        return new DateTimeOffset(_time).ToUnixTimeMilliseconds();
    }
    #endregion

    #region Listeners
    //---------------------------
    /// <summary>
    /// Tells GameStartUpManager's resource listeners the coin and gem totals (after a full
    /// reload).
    /// </summary>
    public static void CallUpdateResourceListeners()
    {
        GameStartUpManager manager = GameStartUpManager.GetInstance();
        manager.UpdateResourceListeners(ResourceType.Coins, GetUserProfile().getUserCoins());
        manager.UpdateResourceListeners(ResourceType.Gems, GetUserProfile().getUserDiamond());
    }
    #endregion
}
