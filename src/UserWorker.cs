using CodeStage.AntiCheat.ObscuredTypes;

namespace DataObject
{
    /// <summary>
    /// An actor working in a floor box's worker slot.
    /// </summary>
    public class UserWorker
    {
        public int actorID;

        public UserWorker()
        {
        }

        public ObscuredInt getActorID()
        {
            return actorID;
        }
    }
}
