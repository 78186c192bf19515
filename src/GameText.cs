/*
 * GameText keeps fixed id-to-text dictionaries for messages, labels, buttons, and building,
 * resource, item and action names, reached through one lazily created shared instance. The tables
 * are static and readonly, so every instance reads the same data and the instance holds no state
 * of its own. Each Get method indexes its table directly, so an id that is not a key throws
 * KeyNotFoundException instead of giving a fallback text.
 */
using System.Collections.Generic;

/// <summary>
/// Text tables of the game, by id. "[NEWLINE]" in a text marks a line break
/// (GetStringNewLineFormat); texts with {0}/{1} are format strings for their callers.
/// </summary>
public class GameText
{
    /// <summary>
    /// Stays null until the first getInstance call creates it.
    /// </summary>
    static GameText instance = null;

    public static GameText getInstance()
    {
        // Created on first use; every later call returns that same object.
        if (instance == null)
        {
            instance = new GameText();
        }
        return instance;
    }

    #region Tables
    /// <summary>
    /// Ids are sparse, so GetMessage(3) throws while GetMessage(2) works. Two ids may share a text
    /// (10 and 14 both read "Rewards"). A repeated key in an initializer makes Add throw while the
    /// class is initialized, so no table can be used at all.
    /// </summary>
    static readonly Dictionary<int, string> messageTable = new Dictionary<int, string>
    {
        { 0, "Choose a new floor" },
        { 1, "Sell [BUILDINGNAME]?[NEWLINE]You will get" },
        { 2, "Sell for" },
        { 7, "Not enough " },
        { 8, "Cost" },
        { 10, "Rewards" },
        { 14, "Rewards" },
        { 19, "Tip : tap a building to put your workers to work.[NEWLINE]Finished jobs pay items and building experience." },
        { 20, "Loading" },
        { 21, "Building the island" },
        { 28, "Not enough resources to start this job" },
        { 41, "Tap to close" },
        { 43, "Not enough gems!" },
        { 44, "Not enough coins!" },
    };

    /// <summary>
    /// Id 3 ("Level") is put in front of level numbers by the HUD's level-up box and its floating
    /// level marks.
    /// </summary>
    static readonly Dictionary<int, string> otherTable = new Dictionary<int, string>
    {
        { 1, "Actors" },
        { 2, "US$ " },
        { 3, "Level" },
        { 5, "Time" },
        { 6, "Workers" },
        { 17, "Score" },
        { 20, "Build" },
        { 21, "Collect" },
        { 24, "Work" },
        { 25, "Battle" },
        { 36, "Sell 1" },
        { 40, "No mission" },
        { 41, "Ready!" },
    };

    /// <summary>
    /// Button ids start at 11, so ids 0 to 10 are not keys.
    /// </summary>
    static readonly Dictionary<int, string> buttonTable = new Dictionary<int, string>
    {
        { 11, "Yes" },
        { 12, "No" },
        { 14, "Start" },
        { 15, "Speed up" },
        { 16, "Collect" },
    };

    /// <summary>
    /// By Building.BuildingType value.
    /// </summary>
    static readonly Dictionary<int, string> buildingTable = new Dictionary<int, string>
    {
        { 0, "Castle" },
        { 1, "House" },
        { 2, "Farm" },
        { 3, "Lumber Camp" },
        { 4, "Kitchen" },
        { 5, "Warehouse" },
        { 6, "Market" },
        { 7, "Monster Den" },
        { 8, "Watchtower" },
        { 9, "War Camp" },
        { 10, "Lucky Tree" },
        { 11, "Workshop" },
    };

    /// <summary>
    /// By ResourceType value.
    /// </summary>
    static readonly Dictionary<int, string> resTypeTable = new Dictionary<int, string>
    {
        { 0, "Stars" },
        { 1, "Coins" },
        { 2, "Gems" },
        { 3, "Friend Points" },
        { 4, "Food" },
        { 5, "Wood" },
        { 6, "Iron" },
        { 10, "Population" },
        { 11, "Food Storage" },
        { 12, "Wood Storage" },
        { 13, "Iron Storage" },
        { 20, "Time" },
        { 30, "Civil" },
        { 31, "Defence" },
        { 101, "Island EXP" },
        { 102, "Building EXP" },
        { 1000, "Spores" },
        { 1500, "Advanced Spores" },
        { 1900, "Floor" },
    };

    /// <summary>
    /// By Item.ItemType value.
    /// </summary>
    static readonly Dictionary<int, string> itemTable = new Dictionary<int, string>
    {
        { 0, "Meat" },
        { 1, "Egg" },
        { 2, "Carrot" },
        { 3, "Apple" },
        { 4, "Banana" },
        { 5, "Grape" },
        { 6, "Rice" },
        { 7, "Milk" },
        { 8, "Water" },
        { 9, "Hot Water" },
        { 10, "Eggplant" },
        { 11, "Wheat" },
        { 12, "Gold" },
        { 13, "Gold Bullion" },
        { 14, "Iron Ore" },
        { 15, "Iron Bullion" },
        { 16, "Wood Bullion" },
        { 17, "Tomato Juice" },
        { 18, "Carrot Juice" },
        { 19, "Banana Juice" },
        { 20, "Grape Juice" },
        { 21, "Towel" },
        { 22, "Cake" },
        { 23, "Ice Cream" },
        { 24, "Pearl" },
        { 25, "Sword" },
        { 26, "Shield" },
        { 27, "Armor" },
        { 28, "Arrow" },
        { 29, "Mushroom" },
        { 30, "Fruit Punch" },
        { 31, "Adventure Box" },
    };

    /// <summary>
    /// By mission action id (a resource number less 30000). The band texts are format strings:
    /// unlock layer {0} = layer, building count {0} = building, upgrade {0} = building and
    /// {1} = level.
    /// </summary>
    static readonly Dictionary<int, string> actionTable = new Dictionary<int, string>
    {
        { 1, "Clean stones" },
        { 2, "Clear trees" },
        { 1000, "Unlock layer {0}" },
        { 2000, "Build {0}" },
        { 6000, "Upgrade {0} to Lv.{1}" },
        { 10000, "Start work" },
        { 14000, "Finish work" },
    };
    #endregion

    //---------------------------
    public string GetMessage(int _id)
    {
        // The indexer throws for a missing id rather than returning null, so callers must pass
        // only ids listed above.
        return messageTable[_id];
    }
    //---------------------------
    public string GetOther(int _id)
    {
        return otherTable[_id];
    }
    //---------------------------
    public string GetButton(int _id)
    {
        return buttonTable[_id];
    }
    //---------------------------
    public string GetBuilding(int _id)
    {
        // Keys follow Building.BuildingType values, so a new building type needs its own row here
        // before its name is asked for.
        return buildingTable[_id];
    }
    //---------------------------
    public string GetResType(int _id)
    {
        // Only plain resource types are keys. A building or item resource number (2000 and above)
        // throws, so callers must turn it into its building or item id first.
        return resTypeTable[_id];
    }
    //---------------------------
    public string GetItem(int _id)
    {
        return itemTable[_id];
    }
    //---------------------------
    public string GetAction(int _id)
    {
        // Only exact keys match. For example, 1003 is not a key even though it lies in the 1000
        // band, so it throws unless the caller passes the band's base id.
        return actionTable[_id];
    }
    //---------------------------
    /// <summary>
    /// Expands the [NEWLINE] marker into a Windows line break.
    /// </summary>
    public string GetStringNewLineFormat(string _msg)
    {
        // Every marker is replaced, and other markers such as [BUILDINGNAME] are left as they are.
        // Message 1 becomes "Sell [BUILDINGNAME]?" and "You will get" on two lines. A null message
        // throws.
        return _msg.Replace("[NEWLINE]", "\r\n");
    }
}
