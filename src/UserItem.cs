using CodeStage.AntiCheat.ObscuredTypes;

namespace DataObject
{
    /// <summary>
    /// An item held: its Item.ItemType value and the count.
    /// </summary>
    public class UserItem
    {
        public int itemID;
        public long count;

        public UserItem()
        {
        }

        public UserItem(int _itemID, long _count)
        {
            itemID = _itemID;
            count = _count;
        }

        public ObscuredInt getItemID()
        {
            return itemID;
        }

        public ObscuredLong getCount()
        {
            return count;
        }
    }
}
