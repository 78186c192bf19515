/*
 * Drives the main scene's storage UI end to end: each test calls StartGame to build the scene from
 * the default profile, taps buttons directly, and advances simulated time with RunTo, which takes
 * an absolute scene time, so animation checks are pinned to moments after start-up. The storage
 * bar's four slots, its item drawer and its slide are covered, along with the sell rows, the
 * reward icon emitter, the message box and the floating tips. They are checked through their
 * texts, parents and positions, and through the profile reloaded with UserProfileLoader.Load. Each
 * test ends with NoExceptions, so any logged exception fails it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using DataLoader;

/// <summary>Store bar, store row, reward emitter, message box and tips, through the
/// main scene that Scenes builds (default profile: slots hold items 0, 3, 11, 12 with 5, 2, 3, 0).</summary>
public class StoreTests : EngineTest
{
    /// <summary>
    /// Both properties look the singletons up on every use, so they follow whatever scene and
    /// profile StartGame created for the current test.
    /// </summary>
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }
    static DataObject.UserProfile Profile { get { return StaticHelper.GetUserProfile(); } }

    /// <summary>
    /// Reads the text of every font in order; the two helpers below feed it the slot labels and the
    /// drawer row labels.
    /// </summary>
    static string[] Texts(IEnumerable<MainFont> _fonts) { var l = new List<string>(); foreach (MainFont f in _fonts) l.Add(f.GetText()); return l.ToArray(); }
    /// <summary>
    /// The bar is read as exactly four slots, indices 0 to 3.
    /// </summary>
    static string[] SlotTexts(StoreBar2DUI _bar) { var l = new List<MainFont>(); for (int i = 0; i < 4; i++) l.Add(_bar.GetStoreBox(i).txtValue); return Texts(l); }
    static string[] RowTexts(StoreBar2DUI _bar) { return Texts(_bar.itemObjs.ConvertAll(r => r.txtInfor)); }

    [Fact]
    public void StoreBar_SlotsDrawerPickAndSlide()
    {
        StartGame();
        StoreBar2DUI bar = UI.storeBar;
        // Slot labels are the profile counts prefixed with x, in slot order.
        Assert.Equal(new[] { "x5", "x2", "x3", "x0" }, SlotTexts(bar));
        Assert.Equal(Item.ItemType._OBJECT_GOLD_12, bar.GetStoreBox(3).GetItemType());

        StoreBox2DUI slot = bar.GetStoreBox(1);
        // These three panels are opened first so the drawer's opening can be seen to hide them.
        UI.tranMainInforBox.gameObject.SetActive(true);
        UI.ShowMissionListBox();
        UI.actorInforBox.tranSellList.gameObject.SetActive(true);
        bar.ButtonClick(slot);
        Assert.True(bar.IsShowSelectBox());
        // The selected index is the slot's position in the bar; it returns to -1 when the drawer
        // closes.
        Assert.Equal(1, bar.selectedBoxID);
        // The drawer lists eight ids in ascending order, and the slot items 0, 3, 11 and 12 appear
        // among them as 6000, 6003, 6011 and 6012.
        Assert.Equal(new[] { 6000, 6001, 6002, 6003, 6011, 6012, 6014, 6022 }, bar.itemObjs.ConvertAll(r => r.GetResType()));
        // Counts follow the profile: the four slot items keep their 5, 2, 3 and 0, and every other
        // listed id reads x0.
        Assert.Equal(new[] { "x5", "x0", "x0", "x2", "x3", "x0", "x0", "x0" }, RowTexts(bar));
        // The chosen slot moves under tranSelected and hides its own background while the others
        // keep theirs; of the four boxBGs only the one at the slot's index lights up.
        Assert.Equal(bar.tranSelected, slot.transform.parent);
        Assert.False(slot.imgBGBox.gameObject.activeSelf);
        Assert.True(bar.GetStoreBox(0).imgBGBox.gameObject.activeSelf);
        Assert.Equal(new[] { false, true, false, false }, bar.boxBGs.ConvertAll(b => b.gameObject.activeSelf));
        Assert.Equal(110f, bar.tranScrollView.localPosition.y);      // lifted to the slot's row
        Assert.False(UI.tranMainInforBox.gameObject.activeSelf || UI.tranMissionListBox.gameObject.activeSelf);
        Assert.False(UI.actorInforBox.tranSellList.gameObject.activeSelf);

        // Row 4 is 6011, the wheat row; tapping it writes that item into the selected slot.
        ResTypeAndValueRowObj wheat = bar.itemObjs[4];
        wheat.ButtonClick(wheat.btnClick);
        Assert.Equal(Item.ItemType._FOOD_WHEAT_11, slot.GetItemType());
        Assert.Equal("x3", slot.txtValue.GetText());
        // Reloading the saved profile shows the change was stored, and slot 1 now repeats slot 2's
        // wheat, so one item may sit in two slots.
        Assert.Equal(new[] { 0, 11, 11, 12 }, UserProfileLoader.Load().storeBoxItem);

        bar.ButtonClick(slot);                                       // same slot: closes
        Assert.False(bar.IsShowSelectBox());
        Assert.Equal(-1, bar.selectedBoxID);
        // Closing puts the slot back under tranIdel.
        Assert.Equal(bar.tranIdel, slot.transform.parent);
        // The drawer rows are destroyed rather than hidden, and Unity completes a Destroy only
        // after the frame, so time must advance before the check.
        RunTo(12.1f);
        Assert.Empty(bar.tranSelectList.GetComponentsInChildren<ResTypeAndValueRowObj>());

        bar.ShowStorageBar();                                        // rests hidden at -150: opens
        // The button icon is mirrored through its x scale: 1 while open, -1 while closed.
        Assert.Equal(1f, bar.imgBtnIcon.transform.localScale.x);
        RunTo(12.3f);
        // Midway through the slide the bar is between its hidden -150 and open 0 positions; by
        // 12.7 it has settled at 0.
        Assert.InRange(bar.tranPointX.anchoredPosition3D.x, -100f, -1f);
        RunTo(12.7f);
        Assert.Equal(0f, bar.tranPointX.anchoredPosition3D.x);
        // The slot tap reopens the drawer so the following ShowStorageBar can be seen closing
        // both.
        bar.ButtonClick(slot);
        bar.ShowStorageBar();                                        // closes bar and drawer
        Assert.False(bar.IsShowSelectBox());
        Assert.Equal(-1f, bar.imgBtnIcon.transform.localScale.x);
        RunTo(13.3f);
        Assert.Equal(-150f, bar.tranPointX.anchoredPosition3D.x);
        NoExceptions();
    }

    [Fact]
    public void StoreBar_StateBlocksTaps_SlotSwitch_RefreshOpenDrawer()
    {
        StartGame();
        StoreBar2DUI bar = UI.storeBar;
        // While the game is in the BUYING_FLOOR state slot taps do nothing; setting state NULL
        // restores them.
        GameManager.Instance().SetState(GameManager.State.BUYING_FLOOR);
        bar.ButtonClick(bar.GetStoreBox(0));
        Assert.False(bar.IsShowSelectBox());
        GameManager.Instance().SetState(GameManager.State.NULL);

        bar.ButtonClick(bar.GetStoreBox(0));
        bar.ButtonClick(bar.GetStoreBox(2));                         // other slot: drawer moves to it
        Assert.True(bar.IsShowSelectBox());
        Assert.Equal(2, bar.selectedBoxID);
        // One tap on another slot sends the previous slot back to tranIdel and takes the new one
        // to tranSelected.
        Assert.Equal(bar.tranIdel, bar.GetStoreBox(0).transform.parent);
        Assert.Equal(bar.tranSelected, bar.GetStoreBox(2).transform.parent);

        // Wheat goes from 3 to 7; the refresh rewrites slot 2 and the open drawer's row 4 in
        // place, leaving eight rows.
        StaticHelper.addUserProfileValue_Item((int)Item.ItemType._FOOD_WHEAT_11, 4);
        UI.UpdateALLStoreUICountValue(false);
        Assert.Equal(new[] { "x5", "x2", "x7", "x0" }, SlotTexts(bar));
        Assert.Equal("x7", bar.itemObjs[4].txtInfor.GetText());
        Assert.Equal(8, bar.itemObjs.Count);

        // HoldSelectBox leaves no slot selected, which is why the following write is dropped and
        // the profile keeps its defaults.
        bar.HoldSelectBox();
        bar.SetItemToStoreBox(6022);                                 // no slot selected: ignored
        Assert.Equal(new[] { 0, 3, 11, 12 }, Profile.storeBoxItem);

        // The old slot reference is kept to show that Init destroys the boxes and builds new ones.
        StoreBox2DUI old = bar.GetStoreBox(0);
        StaticHelper.SetStoreBoxItem(0, 22);
        bar.Init();                                                  // rebuilt from the profile
        RunTo(12.1f);
        // Unity's equality treats a destroyed object as null, so this checks destruction rather
        // than a cleared variable.
        Assert.True(old == null);
        Assert.Equal(4, bar.tranIdel.GetComponentsInChildren<StoreBox2DUI>().Length);
        Assert.Equal(Item.ItemType._FOOD_CAKE_22, bar.GetStoreBox(0).GetItemType());
        // Slot 0 now holds cake at x0, while slot 2 keeps the wheat count of 7 set earlier.
        Assert.Equal(new[] { "x0", "x2", "x7", "x0" }, SlotTexts(bar));
        NoExceptions();
    }

    [Fact]
    public void StoreRow_SellsOneUnitForOneCoin_NothingWhenNoneHeld()
    {
        StartGame();
        Assert.Equal(8, UI.storeRows.Count);                         // one per item the drawer lists
        // Row 3 is the apple, id 6003, held twice in the default profile.
        StoreRowObj row = UI.storeRows[3];
        Assert.Equal(6003, row.mainBox.GetResType());
        Assert.True(row.btnSell.gameObject.activeSelf);
        Assert.Equal("Sell 1", row.txtSell.GetText());
        Assert.Equal("x2", row.mainBox.txtInfor.GetText());
        // A row the player holds can be searched and keeps a white background.
        Assert.True(row.mainBox.CanSearch());
        Assert.Equal(Color.white, row.mainBox.imgBG.color);

        // The sell tip appears at the mouse: measured from the centre that (375, 667) maps to in
        // the tip test, 500 and 1000 land 125 and 333 away.
        Input.mousePosition = new Vector3(500f, 1000f, 0f);
        row.ButtonClick(row.btnSell);
        // One apple sells for one coin: 500 becomes 501 and the apple count 2 becomes 1, and the
        // save and slot 1's label follow at once.
        Assert.Equal(501d, Profile.userCoins);
        Assert.Equal(1d, (double)StaticHelper.GetUserItem(Item.ItemType._FOOD_APPLE_3));
        Assert.Equal(501d, UserProfileLoader.Load().userCoins);
        Assert.Equal("x1", UI.storeBar.GetStoreBox(1).txtValue.GetText());
        Assert.Equal("x1", row.mainBox.txtInfor.GetText());
        // The tip reports the sale as x1 with the coin icon.
        TilpObj tip = UI.tranTilpLayer.GetComponentInChildren<TilpObj>();
        Assert.Equal("x1", tip.txtTilpMsg.GetText());
        Assert.Equal(IconLoader.GetResourceTypeIcon(1), tip.imgItem.sprite);
        Assert.Equal(new Vector3(125f, 333f, 0f), tip.tranTilpSelf.anchoredPosition3D);

        // The second sale takes the last apple, and the third finds none, so coins stop at 502 and
        // only two tips exist.
        row.ButtonClick(row.btnSell);
        row.ButtonClick(row.btnSell);                                // none left: nothing changes
        Assert.Equal(502d, Profile.userCoins);
        Assert.Equal(0d, (double)StaticHelper.GetUserItem(Item.ItemType._FOOD_APPLE_3));
        Assert.Equal(2, UI.tranTilpLayer.GetComponentsInChildren<TilpObj>().Length);
        // Reinitialising the row with a count of 0 hides its sell button.
        row.Init(6003, 0, false);
        Assert.False(row.btnSell.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void Emitter_CoinsCreditedOnce_IconsLandInTurn()
    {
        StartGame();
        IconEmitter2DUI emitter = UI.iconEmitter;
        var heard = new List<string>();
        // The listener records each resource notice as type and value, so the test can see when
        // notices fire.
        GameStartUpManager.GetInstance().resourceListeners += (t, v) => heard.Add(t + " " + v);
        GameObject from = new GameObject("From");
        from.transform.position = new Vector3(1f, 2f, 0f);

        // Four icons share the 100 coins, 25 each; the profile is credited in full at once, but
        // the on-screen counter and the listener wait for each icon to land.
        emitter.Edmit_Coin(from, 100, 4);
        Assert.Equal(600d, Profile.userCoins);
        Assert.Equal(4, emitter.ItemList.Count);
        foreach (GameObject icon in emitter.ItemList)
        {
            Assert.Equal("x25", icon.GetComponentInChildren<Text>().text);
            Assert.Equal(IconLoader.GetResourceTypeIcon(1), icon.GetComponent<Image>().sprite);
        }
        // Just before the first landing the counter still shows the old 500 and no notice has been
        // heard.
        RunTo(13.05f);
        Assert.Equal("500", UI.actorInforBox.txtCoin.GetText());
        Assert.Empty(heard);
        RunTo(13.15f);                                               // first icon: 0.3 s up, 0.8 s down
        Assert.Equal("600", UI.actorInforBox.txtCoin.GetText());
        // The notice carries the profile total, 600, rather than the 25 the icon brings.
        Assert.Equal(new[] { "Coins 600" }, heard);
        // A landed icon sits on the coin counter and plays the coin sound.
        Assert.Equal(UI.actorInforBox.txtCoin.transform.position, emitter.ItemList[0].transform.position);
        Assert.Equal(SoundController.Instance().clips[(int)SoundController.ClipIndex.GetCoin], SoundController.Instance().soundSource.clip);
        RunTo(13.3f);
        // Landed icons turn inactive while later ones are still flying.
        Assert.False(emitter.ItemList[0].activeSelf);
        Assert.True(emitter.ItemList[3].activeSelf);
        RunTo(16.2f);                                                // one landing per second
        Assert.Equal(4, heard.Count);
        // Four landings leave the profile at 600, so the coins were credited only once.
        Assert.Equal(600d, Profile.userCoins);
        NoExceptions();
    }

    [Fact]
    public void Emitter_LevelUp_Items_Defence_Gems_CountPunch_Pool()
    {
        StartGame();
        IconEmitter2DUI emitter = UI.iconEmitter;
        GameObject from = new GameObject("From");

        // 150 experience at level 1 gives level 2 with 50 left over and shows the level-up box.
        emitter.Edmit_Star(from, 150, 1);                            // level 1 needs 100
        Assert.Equal(2, Profile.islandLevel);
        Assert.Equal(50d, Profile.islandExp);
        Assert.True(UI.tranLevelUpBox.gameObject.activeSelf);
        Assert.Equal("Level 2", UI.txtLevelUp.GetText());
        // Ten more leaves 60, still short of the next level.
        emitter.Edmit_Star(from, 10, 1);
        Assert.Equal(2, Profile.islandLevel);

        // Item, defence and gem rewards reach the profile at once; the slot, defence and gem
        // labels change only when their icons land, by 13.2.
        emitter.Edmit_Item(from, 3, 1, UI.storeBar.btnStorage.gameObject, 6012);
        emitter.Edmit_Status(from, 7, 1, (int)ResourceType.Defence);
        emitter.Edmit_Diamond_2D(UI.storeBar.tranPointX, 5, 1, 0.4f, 0f, true);
        Assert.Equal(3d, (double)StaticHelper.GetUserItem(Item.ItemType._OBJECT_GOLD_12));
        Assert.Equal(7d, Profile.defencePower);
        // Gems go from the default 20 to 25.
        Assert.Equal(25d, Profile.userDiamond);
        // Index 4 is the gem icon, the fifth emitted; its label counts up from x0 to x5 while it
        // flies.
        Assert.Equal("x0", emitter.ItemList[4].GetComponentInChildren<Text>().text);
        Assert.Equal("x0", UI.storeBar.GetStoreBox(3).txtValue.GetText());
        Assert.Equal("0", UI.txtDefence.GetText());
        RunTo(12.6f);
        Assert.Equal("x5", emitter.ItemList[4].GetComponentInChildren<Text>().text);
        RunTo(13.2f);
        Assert.Equal("Level 2", UI.actorInforBox.txtLevel.GetText());
        Assert.Equal("x3", UI.storeBar.GetStoreBox(3).txtValue.GetText());
        Assert.Equal("7", UI.txtDefence.GetText());
        Assert.Equal("25", UI.actorInforBox.txtGem.GetText());

        // 45 coins go out as 45 icons, x1 each.
        emitter.Edmit_Coin_ToObj(from, 45, 45);
        Assert.Equal(40, emitter.ItemList.Count);                   // pool capped; landed icons reused
        Assert.Equal("x1", emitter.ItemList[0].GetComponentInChildren<Text>().text);
        Assert.Equal(545d, Profile.userCoins);
        // DeleteALL empties the list at once, while the pooled objects are gone only after later
        // frames.
        emitter.DeleteALL();
        Assert.Empty(emitter.ItemList);
        RunTo(15f);
        Assert.Empty(emitter.PfParent.GetComponentsInChildren<SpriteChooser>());
        NoExceptions();
    }

    [Fact]
    public void ErrorMsgBox_RowsIcon_YesAndClose()
    {
        StartGame();
        ErrorMsgBox box = UI.errorMsgBox;
        int yes = 0, exit = 0;
        Sprite icon = IconLoader.GetResourceTypeIcon(2);
        // The message is split on the [NEWLINE] marker, \n and \r\n, with one row per line.
        UI.ShowErrorMsgBox("One[NEWLINE]Two\nThree\r\nFour", icon, () => yes++, null, () => exit++);
        List<MsgRowObj> rows = new List<MsgRowObj>(box.tranMsgList.GetComponentsInChildren<MsgRowObj>());
        Assert.Equal(new[] { "One", "Two", "Three", "Four" }, Texts(rows.ConvertAll(r => r.txtMsg)));
        // The box opens with the icon shown and the note sound playing.
        Assert.True(box.tranSelf.gameObject.activeSelf);
        Assert.True(box.imgIcon.enabled);
        Assert.Equal(icon, box.imgIcon.sprite);
        Assert.Equal(SoundController.Instance().clips[(int)SoundController.ClipIndex.Note], SoundController.Instance().soundSource.clip);
        // Each row starts 10 below its place and rises in turn; by 13.3 the last has arrived and
        // the close hint shows.
        Assert.Equal(-10f, rows[2].tranChild.anchoredPosition3D.y);
        RunTo(12.65f);                                               // row 2 starts rising at 0.6 s
        Assert.Equal(0f, rows[1].tranChild.anchoredPosition3D.y);
        Assert.InRange(rows[2].tranChild.anchoredPosition3D.y, -9.99f, -1f);
        RunTo(13.3f);
        Assert.Equal(0f, rows[3].tranChild.anchoredPosition3D.y);
        Assert.Equal("Tap to close", box.txtTap.GetText());

        // Yes runs its callback once, but the box stays active until its fade ends, then hides
        // with alpha 0.
        box.ClickButton(box.btnYes);
        Assert.Equal(1, yes);
        Assert.True(box.tranSelf.gameObject.activeSelf);
        RunTo(13.55f);
        Assert.False(box.tranSelf.gameObject.activeSelf);
        Assert.Equal(0f, box.canvasGroup.alpha);

        box.ShowNoCoin();                                            // old rows gone, callbacks cleared
        RunTo(13.6f);
        Assert.Equal(new[] { "Not enough coins!" }, Texts(System.Array.ConvertAll(box.tranMsgList.GetComponentsInChildren<MsgRowObj>(), r => r.txtMsg)));
        Assert.Equal(IconLoader.GetResourceTypeIcon_Big(ResourceType.Coins), box.imgIcon.sprite);
        // This yes tap leaves the counter at 1, so the earlier callback is not run again.
        box.ClickButton(box.btnYes);
        Assert.Equal(1, yes);

        // A null icon disables the image, and the close button runs the exit callback.
        UI.ShowErrorMsgBox("Plain", null, null, null, () => exit++);
        Assert.False(box.imgIcon.enabled);
        box.ClickButton(box.btnClose);
        Assert.Equal(1, exit);
        RunTo(14f);
        Assert.False(box.tranSelf.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void Tips_AtMouseOrPoint_NullText_RiseAndDestroy()
    {
        StartGame();
        // (375, 667) is the mouse point that maps to the tip layer's origin.
        Input.mousePosition = new Vector3(375f, 667f, 0f);
        // A null message is displayed as the text null.
        UI.AddTilpBox(null, "");
        GameObject point = new GameObject("Point");
        // The point sits 2.5 units right of the camera and 10 in front, so it projects off centre.
        point.transform.position = Camera.main.transform.position + new Vector3(2.5f, 0f, 10f);
        UI.AddTilpItemBox(point.transform, "A[NEWLINE]B", 6003);
        TilpObj[] tips = UI.tranTilpLayer.GetComponentsInChildren<TilpObj>();
        Assert.Equal("null", tips[0].txtTilpMsg.GetText());
        Assert.Equal(Vector3.zero, tips[0].tranTilpSelf.anchoredPosition3D);
        // The item tip turns the [NEWLINE] marker into \r\n and uses the item's icon.
        Assert.Equal("A\r\nB", tips[1].txtTilpMsg.GetText());
        Assert.Equal(IconLoader.GetItemIcon(Item.ItemType._FOOD_APPLE_3), tips[1].imgItem.sprite);
        Vector3 screen = Camera.main.WorldToScreenPoint(point.transform.position);
        // Screen x is scaled to a 750-wide layer and shifted by half of it, so the screen centre
        // maps to 0.
        Assert.Equal(screen.x / Screen.width * 750f - 375f, tips[1].tranTilpSelf.anchoredPosition3D.x, 3);
        Assert.NotEqual(0f, tips[1].tranTilpSelf.anchoredPosition3D.x);
        RunTo(12.5f);
        // Tips rise; half a second in, the mouse tip is between 50 and 99 up.
        Assert.InRange(tips[0].tranTilpChild.anchoredPosition3D.y, 50f, 99f);
        RunTo(13.1f);
        // By 13.1 both tips have been destroyed.
        Assert.True(tips[0] == null && tips[1] == null);
        NoExceptions();
    }
}
