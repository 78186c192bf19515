/// <summary>
/// Resource numbers. Plain resources stay below 2000 and are also indices into per-resource
/// arrays (Star, Coins, Gems and FriendPoints come first). Building, Item and Action are the
/// categories StaticHelper.GetResourceType gives for the ranges 2000 + building id, 6000 + item id
/// and 30000 + action id, so each equals the start of its range. -1 (NULL) marks an unused slot.
/// </summary>
public enum ResourceType
{
    NULL = -1,

    //---------------------------
    // Counted on the main screen
    Star = 0,
    Coins = 1,
    Gems = 2,
    FriendPoints = 3,

    //---------------------------
    // Stock
    Food = 4,
    Wood = 5,
    Iron = 6,

    //---------------------------
    // Capacities
    MaxPeople = 10,
    MaxFood = 11,
    MaxWood = 12,
    MaxIron = 13,

    //---------------------------
    // A duration in seconds
    Time = 20,

    //---------------------------
    // Island values
    Civil = 30,
    Defence = 31,

    //---------------------------
    // Experience; 102 is paid to the working building
    IslandExp = 101,
    BuildingExp = 102,

    //---------------------------
    // Spore range: numbers from SporeRes up have no colour of their own
    SporeRes = 1000,
    AdvanceSporeRes = 1500,

    //---------------------------
    // Categories. FloorBoxType has no number range: no resource number decodes to it.
    FloorBoxType = 1900,
    Building = 2000,
    Item = 6000,
    Action = 30000,
}
