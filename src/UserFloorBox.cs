using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

namespace DataObject
{
    /// <summary>
    /// Saved state of one floor box: its floor, its building with level and experience, the
    /// running job, the mission set, and the items and workers it holds. Items and workers are
    /// kept by slot number written as text (the JSON form); the getters hand out maps keyed by
    /// slot whose values are the kept objects.
    /// </summary>
    public class UserFloorBox
    {
        public int floorBoxID;
        public int floorID;
        public int buildingID = (int)GameData_Default.DefineValue.NoBuilding;
        public int level = 1;
        public double exp;

        public bool isBuilding;
        public bool isWorking;
        public long startWorkTime;
        public long endWorkTime;
        public long addExp;

        public int missionID = -1;
        public int monsterCount;

        public Dictionary<string, UserItem> userItem = new Dictionary<string, UserItem>();
        public Dictionary<string, UserWorker> userWorker = new Dictionary<string, UserWorker>();

        Dictionary<ObscuredInt, UserItem> userItemMap = null;
        Dictionary<ObscuredInt, UserWorker> userWorkerMap = null;

        public UserFloorBox()
        {
        }

        public UserFloorBox(int _floorBoxID)
        {
            floorBoxID = _floorBoxID;
        }

        //---------------------------
        public ObscuredInt getFloorID()
        {
            return floorID;
        }

        public void setFloorID(int _floorID)
        {
            floorID = _floorID;
        }

        public ObscuredInt getBuildingID()
        {
            return buildingID;
        }

        public void setBuildingID(int _buildingID)
        {
            buildingID = _buildingID;
        }

        public ObscuredInt getLevel()
        {
            return level;
        }

        public bool getIsBuilding()
        {
            return isBuilding;
        }

        public bool getIsWorking()
        {
            return isWorking;
        }

        public long getStartWorkTime()
        {
            return startWorkTime;
        }

        public long getEndWorkTime()
        {
            return endWorkTime;
        }

        public ObscuredInt getMissionID()
        {
            return missionID;
        }

        public ObscuredInt getMonsterCount()
        {
            return monsterCount;
        }

        //---------------------------
        public Dictionary<ObscuredInt, UserItem> getUserItem()
        {
            if (userItemMap == null)
            {
                userItemMap = new Dictionary<ObscuredInt, UserItem>();
                foreach (KeyValuePair<string, UserItem> item in userItem)
                {
                    userItemMap.Add(int.Parse(item.Key), item.Value);
                }
            }
            return userItemMap;
        }

        public Dictionary<ObscuredInt, UserWorker> getUserWorker()
        {
            if (userWorkerMap == null)
            {
                userWorkerMap = new Dictionary<ObscuredInt, UserWorker>();
                foreach (KeyValuePair<string, UserWorker> worker in userWorker)
                {
                    userWorkerMap.Add(int.Parse(worker.Key), worker.Value);
                }
            }
            return userWorkerMap;
        }

        /// <summary>
        /// Sends every worker of the box away.
        /// </summary>
        public void clearUserWorker()
        {
            userWorker.Clear();
            if (userWorkerMap != null) userWorkerMap.Clear();
        }
    }
}
