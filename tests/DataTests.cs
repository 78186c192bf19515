/*
 * Checks profile and data rules and the rows that display them. Each row test creates a UI object
 * inside Build and wires every serialized field to a child made by Child or Font. It then calls
 * Init and steps time with RunTo to follow the slide-in animations, reading text back through
 * MainFont.GetText. The data tests call StaticHelper, SellListData, UIColor and the profile loader
 * directly, without StartGame, and rely on a new profile's values, such as its 20 diamonds.
 */
using System;
using System.IO;
using AssemblyCSharp;
using DataLoader;
using DataObject;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The profile and data rules, and the rows that show them (coin pack button, technology and rank rows, UIColor).</summary>
public class DataTests : EngineTest
{
    /// <summary>
    /// Gives a Text child with a MainFont on the same object, the pair that the rows write through.
    /// </summary>
    static MainFont Font(Transform parent)
    {
        return Child<Text>(parent).gameObject.AddComponent<MainFont>();
    }
    /// <summary>
    /// Parents with worldPositionStays false, so the child keeps its local position, rotation and
    /// scale as created.
    /// </summary>
    static T Child<T>(Transform parent) where T : Component
    {
        var c = GameObject.CreateUI(typeof(T).Name).AddComponent<T>();
        c.transform.SetParent(parent, false);
        return c;
    }

    [Fact]
    public void CoinPackButtonShowsCountAndPriceThenSlidesIn()
    {
        BuyCoinButtonObj btn = null;
        Build(() =>
        {
            btn = GameObject.CreateUI("coin").AddComponent<BuyCoinButtonObj>();
            btn.tranChild = Child<RectTransform>(btn.transform);
            btn.imgIcon = Child<Image>(btn.transform);
            btn.txtCount = Font(btn.transform);
            btn.txtDollar = Font(btn.transform);
        });
        // 1500 shows as "+1,500" with a thousands separator, and the price string is appended to
        // GetOther(2).
        btn.Init(3, ResourceType.Gems, 1500, "0.99");
        Assert.Equal("+1,500", btn.txtCount.GetText());
        Assert.Equal(GameText.getInstance().GetOther(2) + "0.99", btn.txtDollar.GetText());
        Assert.NotNull(btn.imgIcon.sprite);
        Assert.Equal(ResourceType.Gems, btn.GetResourceType());

        // PlayAnim moves the child to x = -20 at once; the asserts expect it partway at 0.16 s and
        // at rest at 0 by 0.3 s.
        btn.PlayAnim(0.1f);
        Assert.Equal(-20f, btn.tranChild.anchoredPosition3D.x);
        RunTo(0.16f);
        Assert.InRange(btn.tranChild.anchoredPosition3D.x, -19.9f, -0.1f);
        RunTo(0.3f);
        Assert.Equal(0f, btn.tranChild.anchoredPosition3D.x);
        NoExceptions();
    }

    [Fact]
    public void FloorTileShowsPriceAndTheNewBadgeForTenDays()
    {
        BuyFloorBoxObj tile = null;
        Build(() =>
        {
            tile = GameObject.CreateUI("floor").AddComponent<BuyFloorBoxObj>();
            tile.imgFloor = Child<Image>(tile.transform);
            tile.imgCoin = Child<Image>(tile.transform);
            tile.imgNew = Child<Image>(tile.transform);
            tile.txtCount = Font(tile.transform);
        });
        UnbiasedTime.StartTime = new DateTime(2018, 1, 11);
        var offer = new SellListData();
        // A four-field record, read as in the SellListData test: floor type 3, a resource type,
        // the count 1500 and the on-sale flag.
        offer.Init(4, "3,2,1500,1");
        tile.Init(offer);
        Assert.Equal(4, tile.GetBoxID());
        Assert.Equal("x1,500", tile.txtCount.GetText());
        Assert.NotNull(tile.imgFloor.sprite);
        Assert.True(tile.imgNew.gameObject.activeSelf);                 // created 2018-01-01, 10 days ago
        // One day later than the ten-day case, the badge is hidden.
        UnbiasedTime.StartTime = new DateTime(2018, 1, 12);
        tile.Init(5, Floor.FloorType.Floor3, ResourceType.Coins, 20);
        Assert.False(tile.imgNew.gameObject.activeSelf);
        tile.Init(6, Floor.FloorType.FloorNULL, ResourceType.Coins, 150);   // the random offer leaves the badge as it was
        Assert.False(tile.imgNew.gameObject.activeSelf);
        Assert.Equal("x150", tile.txtCount.GetText());
    }

    [Fact]
    public void TechnologyRowsLockByLevelOrResourceAndRankRowSlidesIn()
    {
        TechnologyBuildingRowObj row = null;
        TechnologyLevelRowObj level = null;
        RankBoxObj rank = null;
        Build(() =>
        {
            row = GameObject.CreateUI("tech").AddComponent<TechnologyBuildingRowObj>();
            row.imgBuilding = Child<Image>(row.transform);
            row.tranBG = Child<RectTransform>(row.transform);
            row.tranLock = Child<RectTransform>(row.transform);
            row.imgLockResType = Child<Image>(row.transform);
            row.txtName = Font(row.transform);
            row.txtLockResCount = Font(row.transform);
            row.txtXCount = Font(row.transform);
            level = GameObject.CreateUI("level").AddComponent<TechnologyLevelRowObj>();
            level.txtLevel = Font(level.transform);
            rank = GameObject.CreateUI("rank").AddComponent<RankBoxObj>();
            rank.tranChild = Child<RectTransform>(rank.transform);
            rank.imgIcon = Child<Image>(rank.transform);
            rank.imgBG = Child<Image>(rank.transform);
            rank.txtRank = Font(rank.transform);
            rank.txtName = Font(rank.transform);
            rank.txtLevel = Font(rank.transform);
            rank.txtScore = Font(rank.transform);
        });
        // Locked rows tint the building image this grey; unlocked rows leave it white.
        Color grey = new Color(0.5f, 0.5f, 0.5f, 1);

        // Level not reached, no build resource: locked with no cost shown.
        row.Init((int)Building.BuildingType.House, false, 3);
        Assert.True(row.tranLock.gameObject.activeSelf);
        Assert.False(row.imgLockResType.gameObject.activeSelf);
        Assert.Equal(grey, row.imgBuilding.color);
        Assert.Equal(GameText.getInstance().GetBuilding(1), row.txtName.GetText());

        // The Warehouse needs 50 Wood that the player lacks: the cost shows.
        row.Init((int)Building.BuildingType.Warehouse, true, 3);
        Assert.True(row.imgLockResType.gameObject.activeSelf);
        Assert.Equal("x50", row.txtLockResCount.GetText());
        Assert.Equal(grey, row.imgBuilding.color);

        // Level reached and no build resource: unlocked with its count.
        row.Init((int)Building.BuildingType.House, true, 3);
        Assert.False(row.tranLock.gameObject.activeSelf);
        Assert.True(row.txtXCount.gameObject.activeSelf);
        Assert.Equal("x3", row.txtXCount.GetText());
        Assert.Equal(Color.white, row.imgBuilding.color);

        // The level text is GetOther(3), a space and the number.
        level.Init(4);
        Assert.Equal(GameText.getInstance().GetOther(3) + " 4", level.txtLevel.GetText());

        // The record splits on '>', with rank 2 and uid "uid9" first. The filtered word in the
        // name is masked with one asterisk per letter, and the name is cut to its first 15
        // characters plus "...".
        rank.Init(1, "2>uid9>7>123.5>a bitch island with a long name");
        Assert.Equal(2, rank.rankId);
        Assert.Equal("uid9", rank.uid);
        Assert.Equal("a ***** island ...", rank.txtName.GetText());
        Assert.True(rank.imgIcon.gameObject.activeSelf);
        Assert.Equal(new Color(200f / 255, 200f / 255, 200f / 255, 1), rank.imgBG.color);
        // The row starts 100 to the right and slides to rest: it is between 1 and 99 at 0.5 s and
        // at zero by 1.2 s.
        Assert.Equal(100f, rank.tranChild.localPosition.x);
        RunTo(0.5f);
        Assert.InRange(rank.tranChild.localPosition.x, 1f, 99f);
        RunTo(1.2f);
        Assert.Equal(Vector3.zero, rank.tranChild.localPosition);
        NoExceptions();
    }

    [Fact]
    public void ColoursFollowResourceAndFloorBoxType()
    {
        Assert.Equal(new Color(53f / 255, 180f / 255, 106f / 255), UIColor.GetResTypeColor((int)ResourceType.Coins));
        // A type past the last one, SporeRes + 1, falls back to white.
        Assert.Equal(Color.white, UIColor.GetResTypeColor((int)ResourceType.SporeRes + 1));
        // House, Farm and Market pick entries 1, 3 and 6 of ColorBGBox.
        Assert.Equal(UIBuildingBoxColor.ColorBGBox[1], UIBuildingBoxColor.GetBuildingBoxBGColor(Building.BuildingType.House));
        Assert.Equal(UIBuildingBoxColor.ColorBGBox[3], UIBuildingBoxColor.GetBuildingBoxBGColor(Building.BuildingType.Farm));
        Assert.Equal(UIBuildingBoxColor.ColorBGBox[6], UIBuildingBoxColor.GetBuildingBoxBGColor(Building.BuildingType.Market));
    }

    [Fact]
    public void SpendingFailsWhenShortAndChangesNothing()
    {
        Assert.False(StaticHelper.addUserProfileValue_Gem(-25, false));     // 20 held
        Assert.Equal(20, StaticHelper.GetUserProfile().getUserDiamond());
        // Type -1 is refused even for an amount of 0, and also in the count check below.
        Assert.False(StaticHelper.UseResourceType(-1, 0));
        Assert.False(StaticHelper.IsRescoureTypeCountMoreThat(-1, 1));
        Assert.False(StaticHelper.addUserProfileValue_BuildingExp(5, 500)); // no building there
    }

    [Fact]
    public void ResourceNumbersDecodeByRange()
    {
        Assert.Equal((int)ResourceType.Action, StaticHelper.GetResourceType(30001));
        Assert.Equal((int)ResourceType.Item, StaticHelper.GetResourceType(6003));
        Assert.Equal((int)ResourceType.Building, StaticHelper.GetResourceType(2002));
        Assert.Equal((int)ResourceType.Coins, StaticHelper.GetResourceType(1));
        // The ids are offsets into each range: 6011 - 6000 = 11, 2005 - 2000 = 5, and 44002 -
        // 30000 = 14002 for the action.
        Assert.Equal(11, StaticHelper.GetResourceType_ItemID(6011));
        Assert.Equal(5, StaticHelper.GetResourceType_BuildingID(2005));
        Assert.Equal(14002, StaticHelper.GetResourceType_ActionID(44002));
        // For a building-work mission action, 44002 gives building 2, or 2002 when the last
        // argument is true.
        Assert.Equal(2, StaticHelper.GetBuildingIDWithMissionActionID(44002, MissionListController.MissionActionType.FinishBuildingWork));
        Assert.Equal(2002, StaticHelper.GetBuildingIDWithMissionActionID(44002, MissionListController.MissionActionType.FinishBuildingWork, true));
        Assert.Equal(GameText.getInstance().GetBuilding(2), StaticHelper.GetResTypeName(2002));
        Assert.Equal(GameText.getInstance().GetItem(3), StaticHelper.GetResTypeName(6003));
        Assert.Equal(5, StaticHelper.GetResourceTypeCount(6000));
    }

    [Fact]
    public void MonkeyTimerShowsDaysAndNoNegativeTime()
    {
        // 93784 s is 1 day (86400 s) plus 7384 s, which is 2 h, 3 min and 4 s.
        Assert.Equal("1d 02:03:04", MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(93784, true));
        // Negative seconds show as zero time.
        Assert.Equal("00:00:00", MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(-5, true));
    }

    [Fact]
    public void ProfileSavedThenLoadedKeepsItsValuesAndFallsBackToTheBackup()
    {
        StaticHelper.UseResourceType((int)ResourceType.Coins, 123); // no scene here to refresh
        StaticHelper.addUserProfileValue_Item(11, 4);
        StaticHelper.SaveFloorBox_Floor(5, Floor.FloorType.Floor3);
        StaticHelper.UpdateMission(5, 1, 1);
        StaticHelper.GetUserProfile().getUserSettingMap()[1000].setCount(9);
        StaticHelper.SaveUserProfile_Locally(true);
        StaticHelper.SaveUserProfile_Locally_For_BackUp();

        // Deleting the main file makes Load fall back on the backup written just before, so every
        // value checked comes from there.
        File.Delete(Path.Combine(Application.persistentDataPath, UserProfileLoader.MAIN_FILE_NAME));
        UserProfile loaded = UserProfileLoader.Load();
        // 377 coins after spending 123 means 500 were held, and 7 of item 11 after adding 4 means
        // 3 were held.
        Assert.Equal(377, loaded.getUserCoins());
        Assert.Equal(7, loaded.userItem["11"].count);
        Assert.Equal((int)Floor.FloorType.Floor3, loaded.getUserFloorBox()[5].floorID);
        Assert.Equal(1, loaded.getUserMission()[5].progress[1]);
        Assert.Equal(9, (long)loaded.getUserSettingMap()[1000].getCount());
    }

    [Fact]
    public void SellListDataReadsFourAndElevenFieldRecords()
    {
        var floor = new SellListData();
        // Four fields read as floor type, resource type, count and on-sale flag: 3, 1, 500, 1 give
        // Floor3, Coins, 500 and true.
        Assert.True(floor.Init(0, "3,1,500,1"));
        Assert.Equal(Floor.FloorType.Floor3, floor.GetFloorType());
        Assert.Equal(ResourceType.Coins, floor.resType);
        Assert.Equal(500, (int)floor.count);
        Assert.True((bool)floor.onSell);

        var building = new SellListData();
        // Eleven fields start with the building type, where 2 gives Farm. The fourth and fifth
        // fields are a second resource and its count, 6011 and 2; the sixth is a third resource,
        // -1; the last is the sort id, 7.
        building.Init(1, "2,1,150,6011,2,-1,0,-1,0,1,7");
        Assert.Equal(Building.BuildingType.Farm, building.GetBuildingType());
        Assert.Equal(6011, (int)building.resType2);
        Assert.Equal(2, (int)building.count2);
        Assert.Equal(-1, (int)building.resType3);
        Assert.Equal(7, (int)building.sortID);

        var wrong = new SellListData();
        // A record of three fields still returns true but leaves resType NULL and onSell false,
        // and logs the id in brackets with the raw text.
        Assert.True(wrong.Init(2, "1,2,3"));
        Assert.Equal(ResourceType.NULL, wrong.resType);
        Assert.False((bool)wrong.onSell);
        Assert.Contains(Log, l => l.Contains("Wrong Format With SellListData") && l.Contains("(2) 1,2,3"));
    }
}
