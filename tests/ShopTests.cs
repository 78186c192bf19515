/*
 * Exercises the purchase flows on the main scene. It covers choosing and paying for a new floor
 * tile, the building shop tiles with their price colours and locks, and the sell box that turns a
 * building back into coins. Each test starts the game with the default profile of 500 coins and,
 * in the floor tests, then drives the shop the way a player would: pick a tile, click a floor box,
 * confirm. Results are checked in three places: the live profile, the UI text, and the profile
 * saved by DataLoader. Floor purchases move GameManager into BUYING_FLOOR and must return it to
 * NULL when done.
 */
using UnityEngine;
using Xunit;

/// <summary>Floor shop, building shop tile and selling a building, through the scene builders.</summary>
public class ShopTests : EngineTest
{
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }
    /// <summary>
    /// The live profile the game spends from. Setting its fields directly sets up shortages and
    /// funds.
    /// </summary>
    static DataObject.UserProfile Profile { get { return StaticHelper.GetUserProfile(); } }
    static FloorBox Box(int _id) { return FloorController.Instance().GetFloorBox(_id); }
    /// <summary>
    /// Reloads the saved profile and indexes userFloorBox by the box ID as a string. It shows what
    /// a purchase wrote to storage, not just what is in memory.
    /// </summary>
    static DataObject.UserFloorBox Saved(int _id) { return DataLoader.UserProfileLoader.Load().userFloorBox[_id.ToString()]; }

    /// <summary>
    /// Each call starts a fresh game. A filter of −1 lists every tile on sale; a floor type number
    /// lists only that tile.
    /// </summary>
    static BuyFloorBox2DUI OpenFloorShop(int _filter = -1)
    {
        // StartGame has to run first, because the shop's Init looks up a component in the started
        // scene.
        StartGame();
        BuyFloorBox2DUI shop = Object.FindObjectOfType<BuyFloorBox2DUI>();
        shop.Init(_filter);
        return shop;
    }

    //---------------------------------------------------------------- floor shop
    [Fact]
    public void BuyFloor_WithCoins_SetsFloorSavesAndLeavesShopState()
    {
        BuyFloorBox2DUI shop = OpenFloorShop();
        // on sale: Floor1 100 coins, Floor2 250 coins, Floor3 5 gems, random 150 coins (Floor4 is off sale)
        Assert.Equal(new[] { 1, 2, 3, 0 }, shop.floorBoxObjs.ConvertAll(b => (int)b.floorType));
        Assert.Equal("x100", shop.floorBoxObjs[0].txtCount.GetText());
        Assert.NotNull(shop.floorBoxObjs[0].imgFloor.sprite);
        Assert.Null(shop.floorBoxObjs[3].imgFloor.sprite);                  // the random tile has no floor icon
        Assert.Equal("Choose a new floor", shop.txtTitle.GetText());

        // Picking a tile enters BUYING_FLOOR, hides the shop button and the building box, and
        // holds every floor box that already has the picked floor.
        shop.ClickBoxObj(shop.floorBoxObjs[0]);
        Assert.Equal(GameManager.State.BUYING_FLOOR, GameManager.Instance().GetState());
        Assert.False(UI.shopBar.btnShop.gameObject.activeSelf);
        Assert.False(UI.mainBuildingBox.tranSelf.gameObject.activeSelf);
        Assert.True(Box(0).isHold && Box(3).isHold);                       // boxes 0..3 already have Floor1
        Assert.False(Box(4).isHold);

        // A held box ignores clicks, so no confirm panel opens for box 0.
        Box(0).OnMouseUpAsButton();                                          // a held box can't be picked
        Assert.False(shop.tranConfirmBox.gameObject.activeSelf);
        // Clicking a free box selects it and opens the confirm panel for the picked tile.
        Box(4).OnMouseUpAsButton();
        Assert.Same(Box(4), GameManager.Instance().GetSelectionActiveFloorBox());
        Assert.True(shop.tranConfirmBox.gameObject.activeSelf);
        Assert.Equal(Floor.FloorType.Floor1, shop.confirmFloorBoxObj.floorType);
        // By 12.5 s the confirm panel has finished sliding into place.
        RunTo(12.5f);
        Assert.Equal(Vector3.zero, shop.tranChild.localPosition);

        double heard = 0;
        // Captures the value passed to resourceListeners when the purchase spends coins.
        GameStartUpManager.GetInstance().resourceListeners += (t, v) => heard = v;
        shop.ClickButton(shop.btnYes);
        // 500 − 100 = 400 coins. The same value shows in the coin text and reaches the listener.
        Assert.Equal(400, Profile.getUserCoins());
        Assert.Equal("400", UI.actorInforBox.txtCoin.GetText());
        Assert.Equal(400, heard);
        Assert.Equal(Floor.FloorType.Floor1, Box(4).GetFloorType());
        // The bought floor is saved with its type number, 1 for Floor1.
        Assert.Equal(1, Saved(4).floorID);
        Assert.Contains(Log, l => l.Contains("UserBuyData : Floor1"));
        Assert.False(shop.tranConfirmBox.gameObject.activeSelf);
        // After the purchase the panel closes, the state goes back to NULL, the holds are lifted
        // and the shop button comes back.
        Assert.Equal(GameManager.State.NULL, GameManager.Instance().GetState());
        Assert.False(Box(0).isHold);
        Assert.True(UI.shopBar.btnShop.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void FloorShop_ShortFunds_OpenSellLists_NoCloses_GemsAndRandomFloorPay()
    {
        BuyFloorBox2DUI shop = OpenFloorShop();
        // 2 gems against a price of 5 makes the purchase fail.
        Profile.userDiamond = 2;
        shop.ClickBoxObj(shop.floorBoxObjs[2]);                              // Floor3 for 5 gems
        Box(5).OnMouseUpAsButton();
        // CanBuy posts the shortage message to the error box.
        Assert.False(shop.CanBuy());
        Assert.Equal("Not enough gems!", LastMessage());
        // Yes on a shortage opens the gem sell list with three offers instead of buying. The
        // panel, the state and the gem count stay unchanged.
        shop.ClickButton(shop.btnYes);
        Assert.Equal(ResourceType.Gems, UI.actorInforBox.sellListType);
        Assert.Equal(3, UI.actorInforBox.sellButtons.Count);
        Assert.True(shop.tranConfirmBox.gameObject.activeSelf);             // stays open on a shortage
        Assert.Equal(GameManager.State.BUYING_FLOOR, GameManager.Instance().GetState());
        Assert.Equal(2, Profile.getUserDiamond());
        Assert.False(Box(5).IsUnLock());

        // 20 − 5 = 15 gems after the purchase.
        Profile.userDiamond = 20;
        Assert.True(shop.CanBuy());
        shop.ClickButton(shop.btnYes);
        Assert.Equal(15, Profile.getUserDiamond());
        Assert.Equal("15", UI.actorInforBox.txtGem.GetText());
        Assert.Equal(Floor.FloorType.Floor3, Box(5).GetFloorType());
        // Box 5 starts locked; buying a floor for it hides its lock mark.
        Assert.False(Box(5).objLockMark.activeSelf);                         // the locked layer now has a floor
        Assert.Equal(3, Saved(5).floorID);

        // 50 coins against the 100-coin Floor1 gives a coin shortage, and Yes opens the coin sell
        // list.
        Profile.userCoins = 50;
        shop.ClickBoxObj(shop.floorBoxObjs[0]);                              // Floor1 for 100 coins
        Box(4).OnMouseUpAsButton();
        Assert.False(shop.CanBuy());
        Assert.Equal("Not enough coins!", LastMessage());
        shop.ClickButton(shop.btnYes);
        Assert.Equal(ResourceType.Coins, UI.actorInforBox.sellListType);
        // No cancels the whole purchase: the panel closes, the state resets, and box 4 keeps the
        // Floor2 it started with.
        shop.ClickButton(shop.btnNo);
        Assert.False(shop.tranConfirmBox.gameObject.activeSelf);
        Assert.Equal(GameManager.State.NULL, GameManager.Instance().GetState());
        Assert.Equal(50, Profile.getUserCoins());
        Assert.Equal(Floor.FloorType.Floor2, Box(4).GetFloorType());

        // The random tile costs 150 coins (500 − 150 = 350) and gives one of the three real
        // floors. The saved floorID matches whichever was drawn.
        Profile.userCoins = 500;                                             // the random tile draws another offer
        shop.ClickBoxObj(shop.floorBoxObjs[3]);
        Box(4).OnMouseUpAsButton();
        shop.ClickButton(shop.btnYes);
        Assert.Equal(350, Profile.getUserCoins());
        Assert.Contains(Box(4).GetFloorType(), new[] { Floor.FloorType.Floor1, Floor.FloorType.Floor2, Floor.FloorType.Floor3 });
        Assert.Equal((int)Box(4).GetFloorType(), Saved(4).floorID);
        NoExceptions();
    }

    [Fact]
    public void FloorShop_FilteredList_ConfirmsTheChosenTile()
    {
        BuyFloorBox2DUI shop = OpenFloorShop(2);
        // Filter 2 leaves only the Floor2 tile.
        Assert.Single(shop.floorBoxObjs);
        shop.ClickBoxObj(shop.floorBoxObjs[0]);
        Box(5).OnMouseUpAsButton();
        Assert.Equal(Floor.FloorType.Floor2, shop.confirmFloorBoxObj.floorType);
        shop.ClickButton(shop.btnYes);
        // 500 − 250 = 250 coins.
        Assert.Equal(250, Profile.getUserCoins());
        Assert.Equal(Floor.FloorType.Floor2, Box(5).GetFloorType());
        NoExceptions();
    }

    static string LastMessage()
    {
        // Takes the last row in the error box's message list, which is the message posted most
        // recently.
        MsgRowObj[] rows = UI.errorMsgBox.tranMsgList.GetComponentsInChildren<MsgRowObj>();
        return rows[rows.Length - 1].txtMsg.GetText();
    }

    //---------------------------------------------------------------- building shop tile
    static BuyBuildingBoxObj Tile(Building.BuildingType _type)
    {
        // Returns null when no tile of that type is listed.
        return UI.mainBuildingBox.buildingBoxObjs.Find(b => b.buildingType == _type);
    }

    /// <summary>
    /// The price text colour for an affordable cost; a locked tile shows it at half alpha.
    /// </summary>
    static readonly Color Brown = new Color(96f / 255f, 56f / 255f, 19f / 255f);

    [Fact]
    public void BuildingBox_OpensOnTheBuildingsTile()
    {
        // The clock date matters here. "New" badges depend on each building's creation date
        // compared with this date, and the House (2017-01-01) gets none while the Watchtower
        // (2017-06-01) does.
        UnbiasedTime.StartTime = new System.DateTime(2017, 6, 5, 10, 0, 0);
        StartGame();
        // Passing a building ID shows only that building's tile.
        UI.ShowMainBuildingBox_WithBuidlingID(1);
        Assert.True(UI.mainBuildingBox.tranSelf.gameObject.activeSelf);
        BuyBuildingBoxObj house = Assert.Single(UI.mainBuildingBox.buildingBoxObjs);
        Assert.Equal("House", house.txtName.GetText());
        Assert.Equal(35f, house.tranBuilding.localScale.x, 4);              // 4x4 icon in a 200x160 mask: min(190/4, 140/4)
        Assert.Equal("x100", house.txtCounts[0].GetText());
        Assert.False(house.tranCoinVals[1].gameObject.activeSelf);
        // The owned count is shown red once it has reached the limit for the island level: one
        // House at level 1, and it is owned.
        Assert.Equal("<color=red>1</color>/1", house.txtMaxCount.GetText());   // island level 1: one House, owned
        Assert.True(house.IsLocked() && house.imgMask.gameObject.activeSelf);
        Assert.Equal(new Color(Brown.r, Brown.g, Brown.b, 0.5f), house.txtCounts[0].GetColor());
        // The House is locked by its count, not by a resource, so no lock icon or resource amount
        // is shown.
        Assert.False(house.IsShowLockIcon());
        Assert.Equal("+2", house.txtActorCount.GetText());
        Assert.Equal("+2", house.txtCivilCount.GetText());
        Assert.False(house.tranItemIcon.gameObject.activeSelf || house.tranStorageIcon.gameObject.activeSelf);
        Assert.False(house.imgNew.gameObject.activeSelf);                    // created 2017-01-01
        Assert.False(house.tranNewBuilding.gameObject.activeSelf);

        // Even at the count limit, the info button opens the reward list.
        house.ClickButton(house.btnInfor);                                   // count lock still opens the rewards
        Assert.True(house.IsShowedInforBox());
        Assert.Single(house.items);                                          // 10 coins
        // The reward box closes by itself between 16.9 and 17.1 s.
        RunTo(16.9f);
        Assert.True(house.IsShowedInforBox());
        RunTo(17.1f);
        Assert.False(house.IsShowedInforBox());
        NoExceptions();
    }

    [Fact]
    public void BuildingTiles_ColourPricesLockByResourceAndMarkNewBuildings()
    {
        UnbiasedTime.StartTime = new System.DateTime(2017, 6, 5, 10, 0, 0);
        StartGame();
        // −1 lists every building, eight tiles.
        UI.ShowMainBuildingBox_WithBuidlingID(-1);
        Assert.Equal(8, UI.mainBuildingBox.buildingBoxObjs.Count);

        BuyBuildingBoxObj kitchen = Tile(Building.BuildingType.Kitchen);     // 200 coins + 10 wood, no limit
        // Each price line is coloured on its own: coins are affordable (brown), while wood is
        // short (red) because the profile has none.
        Assert.Equal(Brown, kitchen.txtCounts[0].GetColor());
        Assert.Equal(Color.red, kitchen.txtCounts[1].GetColor());
        Assert.False(kitchen.IsLocked() || kitchen.txtMaxCount.gameObject.activeSelf);
        Assert.True(kitchen.tranItemIcon.gameObject.activeSelf && !kitchen.tranActorIcon.gameObject.activeSelf);
        // A buyable building that is not yet owned shows the "new building" marker, and the shop
        // bar shows its own mark.
        Assert.True(kitchen.tranNewBuilding.gameObject.activeSelf);          // can be bought, none owned
        Assert.True(UI.shopBar.tranNewMark.gameObject.activeSelf);

        BuyBuildingBoxObj warehouse = Tile(Building.BuildingType.Warehouse); // needs 50 wood
        // A building that needs a resource the player lacks shows the lock icon with the amount
        // needed (50 wood).
        Assert.True(warehouse.IsShowLockIcon() && warehouse.IsLocked());
        Assert.Equal("x50", warehouse.txtLockResCount.GetText());
        Assert.Equal("0/1", warehouse.txtMaxCount.GetText());
        Assert.Equal("+100", warehouse.txtStorageCount.GetText());
        warehouse.ClickButton(warehouse.btnInfor);
        // While the tile is locked by a resource, the info button does nothing.
        Assert.False(warehouse.IsShowedInforBox());                         // ignored while locked

        BuyBuildingBoxObj tower = Tile(Building.BuildingType.Watchtower);    // created 2017-06-01
        Assert.True(tower.imgNew.gameObject.activeSelf);
        // A limit of 0 at level 1 makes even a count of 0 show red.
        Assert.Equal("<color=red>0</color>/0", tower.txtMaxCount.GetText());
        Assert.Equal("+20", tower.txtDefenceCount.GetText());

        kitchen.ClickButton(kitchen.btnInfor);
        Assert.Equal(3, kitchen.items.Count);
        // The info button toggles the reward box: the first press opens it, the second closes it.
        kitchen.ClickButton(kitchen.btnInfor);                               // a second press closes it
        Assert.False(kitchen.IsShowedInforBox());

        // At island level 3 the House limit becomes 2. With one owned, the tile unlocks and the
        // count is no longer red.
        Profile.islandLevel = 3;                                             // House tiers: +1 at level 1 and 3
        UI.ShowMainBuildingBox_WithBuidlingID(1);
        Assert.Equal("1/2", UI.mainBuildingBox.buildingBoxObjs[0].txtMaxCount.GetText());
        Assert.False(UI.mainBuildingBox.buildingBoxObjs[0].IsLocked());

        // The list is rebuilt, so the tile has to be found again.
        UI.ShowMainBuildingBox_WithBuidlingID(-1);
        kitchen = Tile(Building.BuildingType.Kitchen);
        // Setting buildingID directly and calling UpdateNewBuildingIcon counts the kitchen as
        // owned, which clears its "new" marker.
        StaticHelper.GetFloorBox(5).buildingID = (int)Building.BuildingType.Kitchen;
        UI.UpdateNewBuildingIcon();
        Assert.False(kitchen.tranNewBuilding.gameObject.activeSelf);
        NoExceptions();
    }

    //---------------------------------------------------------------- selling a building
    static DeleteBuildingBox OpenSellBox(int _floorBoxID)
    {
        // The floor box is selected before Init and Show. The title and price checked in these
        // tests refer to the selected box's building.
        GameManager.Instance().SetSelectionActiveFloorBox(Box(_floorBoxID));
        DeleteBuildingBox box = Object.FindObjectOfType<DeleteBuildingBox>();
        box.Init();
        box.Show(true);
        return box;
    }

    [Fact]
    public void SellBuilding_PaysByLevelRemovesItAndSaves()
    {
        StartGame();
        // At level 3 and 50 coins a level, the House sells for 150.
        StaticHelper.GetFloorBox(1).level = 3;
        DeleteBuildingBox box = OpenSellBox(1);                              // House: 50 coins a level
        Assert.Equal("Sell House?\r\nYou will get", box.txtTitle.GetText());
        Assert.Equal("x150", box.txtCount.GetText());
        Assert.True(box.tranChild.gameObject.activeInHierarchy);
        Assert.True(box.tranButtonBar.gameObject.activeSelf && !box.tranConfirmBtnBar.gameObject.activeSelf);

        // 500 + 150 = 650 coins. The box is saved with buildingID −999 and its building object is
        // hidden.
        box.ClickButton(box.btnYes);
        Assert.Equal(650, Profile.getUserCoins());
        Assert.Equal(-999, Saved(1).buildingID);
        Assert.False(Box(1).HasBuilding() || Box(1).building.gameObject.activeSelf);
        Assert.Equal("0/0", UI.actorInforBox.txtActor.GetText());
        // The House was the only source of actors, so selling it removes both, and the actor
        // display reads 0/0.
        Assert.Equal(0, ActorController.Instance().GetActorCount());         // the House brought both actors
        Assert.False(box.tranChild.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void SellBox_CloseOnlyHides_ConfirmSellsAWorkingFarmAndFreesItsWorkers()
    {
        StartGame();
        // Puts both actors to work at the Farm on box 2, so none are free.
        ActorController.Instance().CallActorWorkInBuilding(Box(2), 2, true, true);
        // The saved state marks box 2 as working with a job ending 60 s from now. UpdateFloorBox
        // then applies that saved state to the live box.
        StaticHelper.SaveFloorBox_Working(2, true, MonkeyTimer.NextTimeYMDHMSLong(60, MonkeyTimer.GetTimeYMDHMSLong()), 0);
        FloorController.Instance().UpdateFloorBox(2);
        Assert.Equal(0, ActorController.Instance().GetFreeActorCount());

        DeleteBuildingBox box = OpenSellBox(2);
        // Close and a background click only hide the box; the building and the coins are
        // untouched.
        box.ClickButton(box.btnClose);
        box.Show(true);
        box.ClickButton(box.btnBG);
        Assert.False(box.tranChild.gameObject.activeSelf);
        Assert.True(Box(2).HasBuilding());
        Assert.Equal(500, Profile.getUserCoins());

        // The confirm bar is a second path to the same sale, through btnConfirmYes.
        box.ShowConfirmButtonBar(true);
        box.ClickButton(box.btnConfirmYes);
        // 500 + 100 = 600 coins.
        Assert.Equal(600, Profile.getUserCoins());                           // Farm: 100 coins at level 1
        DataObject.UserFloorBox saved = Saved(2);
        // Selling a working Farm clears its saved working flag and workers, returns the box to
        // IDLE and frees both actors.
        Assert.False(saved.isWorking);
        Assert.Empty(saved.userWorker);
        Assert.Equal(FloorBox.FloorState.IDLE, Box(2).GetFloorState());
        Assert.Equal(2, ActorController.Instance().GetFreeActorCount());
        NoExceptions();
    }
}
