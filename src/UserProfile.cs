using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace DataObject
{
    /// <summary>
    /// The player's profile, saved as JSON. Maps are kept keyed by id written as text (the JSON
    /// form); the getters hand out maps keyed by ObscuredInt whose values are the kept objects, so
    /// a change made through them is saved.
    /// </summary>
    public class UserProfile
    {
        public long userCreateAccountTime;
        public long userLastLoginDays;

        public double userCoins;
        public double userDiamond;
        public double defencePower;

        public int islandLevel = 1;
        public double islandExp;

        /// <summary>
        /// Plain resources other than coins, gems and experience, by resource type.
        /// </summary>
        public Dictionary<string, double> userResource = new Dictionary<string, double>();

        /// <summary>
        /// Items held, by Item.ItemType value.
        /// </summary>
        public Dictionary<string, UserItem> userItem = new Dictionary<string, UserItem>();

        /// <summary>
        /// Item.ItemType value shown in each of the four store-bar slots.
        /// </summary>
        public List<int> storeBoxItem = new List<int>();

        public Dictionary<string, UserFloorBox> userFloorBox = new Dictionary<string, UserFloorBox>();
        public Dictionary<string, UserFloorBox> userExploreMap = new Dictionary<string, UserFloorBox>();
        public Dictionary<string, UserMission> userMission = new Dictionary<string, UserMission>();
        public Dictionary<string, UserSetting> userSetting = new Dictionary<string, UserSetting>();

        Dictionary<ObscuredInt, UserFloorBox> userFloorBoxMap = null;
        Dictionary<ObscuredInt, UserFloorBox> userExploreMapMap = null;
        Dictionary<ObscuredInt, UserMission> userMissionMap = null;
        Dictionary<ObscuredInt, UserSetting> userSettingMap = null;

        public UserProfile()
        {
        }

        //---------------------------
        public long getUserCreateAccountTime()
        {
            return userCreateAccountTime;
        }

        public void setUserCreateAccountTime(long _time)
        {
            userCreateAccountTime = _time;
        }

        public void setUserLastLoginDays(long _time)
        {
            userLastLoginDays = _time;
        }

        public double getUserCoins()
        {
            return userCoins;
        }

        public double getUserDiamond()
        {
            return userDiamond;
        }

        //---------------------------
        public Dictionary<ObscuredInt, UserFloorBox> getUserFloorBox()
        {
            if (userFloorBoxMap == null) userFloorBoxMap = ToObscuredMap(userFloorBox);
            return userFloorBoxMap;
        }

        /// <summary>
        /// Adds a floor box under its floorBoxID, replacing any box kept under that id.
        /// </summary>
        public void addUserFloorBox(UserFloorBox _floorBox)
        {
            userFloorBox[_floorBox.floorBoxID.ToString()] = _floorBox;
            getUserFloorBox()[_floorBox.floorBoxID] = _floorBox;
        }

        public Dictionary<ObscuredInt, UserFloorBox> getUserExploreMap()
        {
            if (userExploreMapMap == null) userExploreMapMap = ToObscuredMap(userExploreMap);
            return userExploreMapMap;
        }

        public Dictionary<ObscuredInt, UserMission> getUserMission()
        {
            if (userMissionMap == null) userMissionMap = ToObscuredMap(userMission);
            return userMissionMap;
        }

        public void addUserMission(UserMission _mission)
        {
            userMission[_mission.missionID.ToString()] = _mission;
            getUserMission()[_mission.missionID] = _mission;
        }

        public Dictionary<ObscuredInt, UserSetting> getUserSettingMap()
        {
            if (userSettingMap == null) userSettingMap = ToObscuredMap(userSetting);
            return userSettingMap;
        }

        public void addUserSetting(UserSetting _setting)
        {
            userSetting[_setting.settingID.ToString()] = _setting;
            getUserSettingMap()[_setting.settingID] = _setting;
        }

        //---------------------------
        static Dictionary<ObscuredInt, T> ToObscuredMap<T>(Dictionary<string, T> _map)
        {
            Dictionary<ObscuredInt, T> map = new Dictionary<ObscuredInt, T>();
            foreach (KeyValuePair<string, T> item in _map)
            {
                map.Add(int.Parse(item.Key), item.Value);
            }
            return map;
        }
    }
}
