using CodeStage.AntiCheat.ObscuredTypes;

namespace DataObject
{
    /// <summary>
    /// One numbered setting of the profile (1000 army troop count, 1010 last army recovery time).
    /// </summary>
    public class UserSetting
    {
        public int settingID;
        public long count;

        public UserSetting()
        {
        }

        public UserSetting(int _settingID, long _count)
        {
            settingID = _settingID;
            count = _count;
        }

        public ObscuredLong getCount()
        {
            return count;
        }

        public void setCount(long _count)
        {
            count = _count;
        }
    }
}
