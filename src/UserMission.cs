using System.Collections.Generic;

namespace DataObject
{
    /// <summary>
    /// Progress of one mission of the mission list: whether it is shown, whether it is finished,
    /// and the amount done for each of its three requirements.
    /// </summary>
    public class UserMission
    {
        public int missionID;
        public bool display;
        public bool finish;
        public List<long> progress = new List<long> { 0, 0, 0 };

        public UserMission()
        {
        }

        public UserMission(int _missionID, bool _display)
        {
            missionID = _missionID;
            display = _display;
        }

        public bool getDisplay()
        {
            return display;
        }

        public bool getFinish()
        {
            return finish;
        }
    }
}
