/*
 * Keeps the player's profile in two JSON files in the persistent data folder, written and read by
 * LitJson from the profile's public fields. Save and SaveBackUp each overwrite one whole file, and
 * the caller decides when each runs. Load tries the main file, then the backup. Only when both are
 * missing or unreadable does it build a fresh profile from the GameData_Default and
 * GameData_MissionListData tables, which it returns without writing to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using DataObject;
using UnityEngine;

namespace DataLoader
{
    /// <summary>
    /// Saves and loads the profile as JSON files in SaveFolder: a main file and a backup file.
    /// Loading takes the main file, else the backup, else a new profile from GameData_Default.
    /// </summary>
    public static class UserProfileLoader
    {
        public const string MAIN_FILE_NAME = "UserProfile.json";
        public const string BACKUP_FILE_NAME = "UserProfile_BackUp.json";

        /// <summary>
        /// Folder of the profile files: the player's data folder.
        /// </summary>
        public static string SaveFolder { get { return Application.persistentDataPath; } }

        //---------------------------
        public static void Save(UserProfile _profile)
        {
            WriteFile(MAIN_FILE_NAME, _profile);
        }
        //---------------------------
        public static void SaveBackUp(UserProfile _profile)
        {
            WriteFile(BACKUP_FILE_NAME, _profile);
        }
        //---------------------------
        public static UserProfile Load()
        {
            UserProfile profile = ReadFile(MAIN_FILE_NAME);
            // A profile that parsed is used as it is; nothing checks its values against the
            // tables.
            if (profile != null) return profile;

            profile = ReadFile(BACKUP_FILE_NAME);
            if (profile != null)
            {
                Debug.Log("UserProfile : main file missing or broken, loaded the backup");
                return profile;
            }

            Debug.Log("UserProfile : no saved profile, created a new one");
            return CreateNewProfile();
        }
        //---------------------------
        /// <summary>
        /// A profile with the start values of GameData_Default and every mission of
        /// GameData_MissionListData. Its creation time stays 0 until the game stamps it; its last
        /// army recovery time (setting 1010) is now.
        /// </summary>
        static UserProfile CreateNewProfile()
        {
            UserProfile profile = new UserProfile();

            profile.userCoins = GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StartCoins);
            profile.userDiamond = GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StartGems);
            profile.islandLevel = GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StartIslandLevel);
            profile.defencePower = GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StartDefencePower);

            // Added in this order, so list index 0 to 3 holds store-bar slots 1 to 4.
            profile.storeBoxItem.Add(GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StoreBoxItem1));
            profile.storeBoxItem.Add(GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StoreBoxItem2));
            profile.storeBoxItem.Add(GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StoreBoxItem3));
            profile.storeBoxItem.Add(GameData_Default.GetDefaultValue(GameData_Default.DefaultDataEnum.StoreBoxItem4));

            foreach (KeyValuePair<int, int> item in GameData_Default.GetDefaultItems())
            {
                // Keys are ids written as decimal text, the form UserProfile's maps keep for JSON;
                // item 5 goes under "5".
                profile.userItem[item.Key.ToString()] = new UserItem(item.Key, item.Value);
            }

            foreach (KeyValuePair<int, int> resource in GameData_Default.GetDefaultResources())
            {
                profile.userResource[resource.Key.ToString()] = resource.Value;
            }

            foreach (KeyValuePair<int, int> setting in GameData_Default.GetDefaultSettings())
            {
                profile.addUserSetting(new UserSetting(setting.Key, setting.Value));
            }
            // Setting 1010 must be among the default settings, or this indexer throws
            // KeyNotFoundException. It has to run after the loop above, since addUserSetting fills
            // the ObscuredInt view this lookup reads and would otherwise write the table value
            // back over the time.
            profile.getUserSettingMap()[1010].setCount(StaticHelper.getTimeInJavaLong(UnbiasedTime.Instance.Now()));

            foreach (int floorBoxID in GameData_Default.GetDefaultFloorBoxIDs())
            {
                profile.addUserFloorBox(CreateFloorBox(floorBoxID, false));
            }

            foreach (int floorBoxID in GameData_Default.GetDefaultFloorBoxIDs(true))
            {
                // Written straight into the text-keyed map. Its ObscuredInt view is still unbuilt
                // here, and the first getUserExploreMap call makes it from this map.
                profile.userExploreMap[floorBoxID.ToString()] = CreateFloorBox(floorBoxID, true);
            }

            foreach (int missionID in GameData_MissionListData.GetMissionIDs())
            {
                // Only a StartDisplay value of exactly 1 shows the mission; 0, 2 or -1 all hide
                // it.
                bool display = GameData_MissionListData.GetMissionListValue(missionID, GameData_MissionListData.MissionListDataEnum.StartDisplay) == 1;
                profile.addUserMission(new UserMission(missionID, display));
            }

            return profile;
        }
        //---------------------------
        /// <summary>
        /// A floor box from its GameData_Default record, of the island or with _exploreMap of the
        /// explore map. Item slot n holds the slot's building id as its count; -1 slots stay empty.
        /// </summary>
        static UserFloorBox CreateFloorBox(int _floorBoxID, bool _exploreMap)
        {
            UserFloorBox floorBox = new UserFloorBox(_floorBoxID);
            floorBox.floorID = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.FloorType, _exploreMap);
            floorBox.buildingID = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.BuildingID, _exploreMap);
            floorBox.level = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.Level, _exploreMap);
            floorBox.missionID = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.MissionID, _exploreMap);
            floorBox.monsterCount = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.MonsterCount, _exploreMap);

            for (int slot = 1; slot <= 6; slot++)
            {
                // Relies on Item1 to Item6 being consecutive in the enum: slot 3 reads Item1 + 2,
                // that is Item3.
                int buildingID = GameData_Default.GetDefaultFloorBoxValue(_floorBoxID, GameData_Default.DefaultFloorBoxDataEnum.Item1 + slot - 1, _exploreMap);
                // A -1 marks an empty slot and adds nothing; slot 2 holding building 40 becomes
                // userItem["2"] = UserItem(2, 40).
                if (buildingID != -1) floorBox.userItem[slot.ToString()] = new UserItem(slot, buildingID);
            }
            return floorBox;
        }
        //---------------------------
        static string GetFilePath(string _fileName)
        {
            return Path.Combine(SaveFolder, _fileName);
        }
        //---------------------------
        static void WriteFile(string _fileName, UserProfile _profile)
        {
            // Does nothing if the folder exists; without it, writing into a folder not yet made
            // would throw.
            Directory.CreateDirectory(SaveFolder);
            // Only public fields are written, so the private ObscuredInt-keyed views stay out of
            // the file; a loaded profile rebuilds each one from its text-keyed map on the first
            // getter call.
            File.WriteAllText(GetFilePath(_fileName), JsonMapper.ToJson(_profile));
        }
        //---------------------------
        /// <summary>
        /// Null when the file is missing or is not a profile.
        /// </summary>
        static UserProfile ReadFile(string _fileName)
        {
            string path = GetFilePath(_fileName);
            // A missing file is the normal first-run case, so it gives null without a log line.
            if (File.Exists(path) == false) return null;

            try
            {
                // Broken JSON or a value of the wrong type throws here, and the catch turns each
                // such failure into null so Load falls back to the next source.
                return JsonMapper.ToObject<UserProfile>(File.ReadAllText(path));
            }
            catch (Exception e)
            {
                Debug.Log(string.Format("UserProfile : can't read {0} ({1})", path, e.Message));
                return null;
            }
        }
    }
}
