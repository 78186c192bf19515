/*
 * Exercises the box that runs a floor box's job. StartAtMidnight fixes the device clock one minute
 * before midnight and builds the scene; Open selects a floor box and shows its box as a tap would;
 * Click presses the single start button, which starts, speeds up or collects depending on state.
 * Time moves two ways: RunTo advances scene frames, and UnbiasedTime.Away pushes the device clock
 * ahead so a saved end time passes without frames. Results come from the profile, its saved copy,
 * the box texts and the active scene objects that All finds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using DataObject;
using TMPro;
using UnityEngine.UI;

/// <summary>Work job, worker timer, floating "-count" and resource row, through the scene builders.</summary>
public class WorkTests : EngineTest
{
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }
    static WorkingTimeBox Box { get { return UI.workingTimeBox; } }
    static UserProfile P { get { return StaticHelper.GetUserProfile(); } }
    static double Has(int _resType) { return StaticHelper.GetResourceTypeCount(_resType); }
    static FloorBox FB(int _id) { return FloorController.Instance().GetFloorBoxs()[_id]; }

    /// <summary>Starts the game, device clock at 2024-01-31 23:59:00, past the start-up.</summary>
    static void StartAtMidnight()
    {
        UnbiasedTime.StartTime = new DateTime(2024, 1, 31, 23, 59, 0);
        StartGame();
    }

    /// <summary>Opens the working box as a tap on the floor box does.</summary>
    static FloorBox Open(int _id)
    {
        GameManager.Instance().SetSelectionActiveFloorBox(FB(_id));
        UI.ShowFuncationBox_WorkingBox(true);
        return FB(_id);
    }

    static void Click() { Box.ButtonClick(Box.btnStart); }

    static List<T> All<T>() where T : Component
    {
        var list = new List<T>();
        // Only objects active in the hierarchy are collected, so hidden or destroyed messages and
        // tips drop out; order follows AllSceneObjects.
        foreach (GameObject go in PlayerLoop.AllSceneObjects()) if (go.activeInHierarchy && go.GetComponent<T>() != null) list.Add(go.GetComponent<T>());
        return list;
    }

    static List<string> Texts<T>(Converter<T, string> _f) where T : Component { return All<T>().ConvertAll(_f); }

    /// <summary>
    /// Gives a fresh row from the box's own prefab, standing apart from the box's resObjs.
    /// </summary>
    static ResTypeAndValueRowObj NewRow() { return ((GameObject)UnityEngine.Object.Instantiate(Box.resRowObject)).GetComponent<ResTypeAndValueRowObj>(); }

    static List<string> Rows() { return Box.resObjs.ConvertAll(r => r.txtInfor.GetText()); }

    [Fact]
    public void WorkJob_StartCountdownCollect_AcrossMidnight()
    {
        StartAtMidnight();
        FloorBox farm = Open(2);
        Assert.Equal("Start", Box.txtStart.GetText());
        Assert.Equal("Time : 00:01:00", Box.txtTime.GetText());
        // Rows list the cost, then the rewards: 20 coins and wheat as held over needed, 3/2, then
        // apple 3, egg 2, 100 building experience and 5 coins.
        Assert.Equal(new[] { "x20", "3/2", "x3", "x2", "x100", "x5" }, Rows());
        Assert.Equal("Cost \r\nCoins x20, Wheat x2\r\nRewards \r\nApple x3, Egg x2, Building EXP x100, \r\nCoins x5", Box.txtInfor.GetText());
        // The farm needs two workers.
        Assert.Equal("x2", Box.workerVal.txtInfor.GetText());
        Assert.True(Box.animBtnStart.playing);
        RunTo(12.3f);
        Assert.True(Box.btnStart.transform.localScale.x > 1.05f); // start button pulses

        // Starting spends the cost at once, coins 500 to 480 and wheat 3 to 1, each floated as a
        // minus count.
        Click();
        Assert.False(Box.IsShow());
        Assert.Equal(480, (double)P.userCoins);
        Assert.Equal(1, Has(6011));
        Assert.Equal(new[] { "-20", "-2" }, Texts<SubObjItem>(s => s.txtCount.text));
        UserFloorBox saved = DataLoader.UserProfileLoader.Load().getUserFloorBox()[2];
        Assert.True(saved.isWorking);
        // The end time packs year down to second as digits, so passing midnight changes the day
        // and month fields together.
        Assert.Equal(20240201000012L, saved.endWorkTime); // 23:59:12 + 60 s
        Assert.Equal(2, saved.getUserWorker().Count);
        Assert.Equal(1, StaticHelper.GetMission(5).progress[0]); // mission 40002: start work at the farm

        Open(2); // workers still walking
        Assert.Equal("Speed up", Box.txtStart.GetText());
        Assert.Equal("x1", Box.resVal.txtInfor.GetText()); // 60 s left at 60 s a gem
        RunTo(22f);
        // Ten seconds into the 60 s timer, 50 remain, and 10/60 rounds to 17%.
        Assert.Equal("Time : 00:00:50|17%", Box.txtTime.GetText() + "|" + Box.txtPercent.GetText());
        UnbiasedTime.Away = TimeSpan.FromSeconds(50); // device clock past 00:00:12
        RunTo(22.2f); // the countdown closes the box
        Assert.False(Box.IsShow());
        Assert.Equal(FloorBox.FloorState.FINISH, farm.GetFloorState());

        Open(2);
        // A finished job turns the button into Collect at 100%.
        Assert.Equal("Collect|100%", Box.txtStart.GetText() + "|" + Box.txtPercent.GetText());
        Click();
        // Collecting pays coins 480 + 5 and apples 2 + 3, and 100 building experience lifts the
        // farm from level 1 to 2 and frees both workers.
        Assert.Equal(485, (double)P.userCoins);
        Assert.Equal(5, Has(6003));
        Assert.Equal(2, (int)StaticHelper.GetFloorBox(2).getLevel()); // 100 exp: level 1 -> 2
        Assert.Equal("Level 2", farm.txtLevel.GetText());
        Assert.Equal(2, ActorController.Instance().GetFreeActorCount());
        // The rewards float as plus counts and the new level as plain text.
        Assert.Equal(new[] { "+3", "+2", "+5", "Level 2" }, Texts<SubObjItem>(s => s.txtCount.text));
        Assert.Contains("UserLevelUpBuildingData : Farm_LEVEL_2", UnityAnalyticsManager.SentEvents);
        Assert.True(StaticHelper.GetMission(4).getFinish()); // upgrade the farm to level 2
        saved = DataLoader.UserProfileLoader.Load().getUserFloorBox()[2];
        Assert.False(saved.isWorking);
        // The saved floor box is idle with no workers left on it.
        Assert.Empty(saved.getUserWorker());
        NoExceptions();
    }

    [Fact]
    public void WorkJob_StartRules_Workers_Resources_NoWorkerJob_AndRefreshOnlyInWait()
    {
        StartAtMidnight();
        Open(3); // lumber camp: 1 worker, 5 food
        Click();
        // Food 20 becomes 15, and one of the two free workers leaves.
        Assert.Equal(15, Has((int)ResourceType.Food));
        Assert.Equal(1, ActorController.Instance().GetFreeActorCount());

        Open(2); // farm needs 2 workers
        Click();
        // With one free worker the farm refuses: the message shows the free count in red over the
        // need, with the workers icon, nothing is spent or started, and the box stays open.
        Assert.Equal(new[] { "Not enough Workers : <color=red>1</color>/2" }, Texts<MsgRowObj>(r => r.txtMsg.GetText()));
        Assert.Same(IconLoader.GetResourceTypeIcon_Big(ResourceType.MaxPeople), UI.errorMsgBox.imgIcon.sprite);
        Assert.True(Box.IsShow());
        Assert.Empty(Texts<TilpObj>(t => t.txtTilpMsg.GetText()));
        Assert.Equal(500, (double)P.userCoins);
        Assert.False(StaticHelper.GetFloorBox(2).isWorking);

        StaticHelper.UseResourceType(6011, 2); // 1 wheat left of 2 needed
        Box.UpdateUIValue(6011);
        ResTypeAndValueRowObj wheat = Box.resObjs[1];
        // A short resource shows in red as held over needed, which also stops the start button's
        // pulse and resets its scale.
        Assert.Equal("<color=red>1</color>/2", wheat.txtInfor.GetText());
        Assert.False(Box.canWorking);
        Assert.False(Box.animBtnStart.playing);
        Assert.Equal(Vector3.one, Box.btnStart.transform.localScale);
        // Tapping while short shows a tip instead of the message box and pulses only the short
        // rows.
        Click();
        Assert.Equal(new[] { "Not enough resources to start this job" }, Texts<TilpObj>(t => t.txtTilpMsg.GetText()));
        RunTo(Time.time + 0.2f);
        Assert.True(wheat.transform.localScale.x > 1.2f); // the short row pulses
        Assert.Equal(1f, Box.resObjs[0].transform.localScale.x); // the coin row doesn't
        Assert.Equal(1, Has(6011));

        Open(1); // house: no cost, no workers
        Assert.Equal("Rewards \r\nCoins x10", Box.txtInfor.GetText());
        // With no cost rows the content block sits at 45 and the second make icon hides.
        Assert.Equal(new Vector2(0f, 45f), Box.rectChild.anchoredPosition);
        Assert.False(Box.tranMakeIcon2.gameObject.activeSelf);
        Click();
        // With no workers to walk over, the house's timer starts right away, and the free worker
        // count stays at 1.
        RunTo(Time.time + 0.1f);
        Assert.True(FB(1).StartedWorkingTimer());
        Assert.Equal(1, ActorController.Instance().GetFreeActorCount());

        Open(3); // running: no refresh
        List<ResTypeAndValueRowObj> rows = Box.resObjs;
        string time = Box.txtTime.GetText();
        Box.UpdateUIValue(1);
        // The same list instance and time text show UpdateUIValue left a running job untouched.
        Assert.Same(rows, Box.resObjs);
        Assert.Equal(time, Box.txtTime.GetText());
        NoExceptions();
    }

    [Fact]
    public void WorkJob_SpeedUp_ShortGems_AndCollectWhileTimerRuns()
    {
        StartAtMidnight();
        FloorBox farm = Open(2);
        Click();
        RunTo(16f); // workers arrived, timer runs
        // Spending 20 gems empties the default balance, so the speed-up fails and the end time
        // stays as it was.
        StaticHelper.UserProfileValue_UseGem(20);
        Open(2);
        Click();
        Assert.Equal(new[] { "Not enough gems!" }, Texts<MsgRowObj>(r => r.txtMsg.GetText()));
        Assert.Same(IconLoader.GetResourceTypeIcon_Big(ResourceType.Gems), UI.errorMsgBox.imgIcon.sprite);
        Assert.Equal(20240201000012L, StaticHelper.GetFloorBox(2).endWorkTime);
        // Collecting during a running job pays nothing and leaves apples at 2.
        Assert.False(Box.CallGetResItem()); // collect while running pays nothing
        Assert.Equal(2, Has(6003));

        StaticHelper.addUserProfileValue_Gem(5);
        Click(); // 56 s left: 1 gem
        // 5 gems minus 1 leaves 4, and the end time is set to now, which finishes the farm.
        Assert.Equal(4, (double)P.userDiamond);
        Assert.Equal("4", UI.actorInforBox.txtGem.GetText()); // the main page's counter follows
        Assert.Equal(MonkeyTimer.GetTimeYMDHMSLong(), StaticHelper.GetFloorBox(2).endWorkTime);
        Assert.Equal(FloorBox.FloorState.FINISH, farm.GetFloorState());
        Assert.True(StaticHelper.GetMission(5).getFinish()); // finish work logged on the speed-up
        Assert.Contains("UserBuyData : SpeedUp_Work", UnityAnalyticsManager.SentEvents);
        Open(2);
        Click();
        // Collecting after the speed-up pays the apples, 2 + 3.
        Assert.Equal(5, Has(6003));

        FloorBox camp = Open(3); // lumber camp, 45 s
        Click();
        RunTo(19f);
        UnbiasedTime.Away = TimeSpan.FromSeconds(60); // the end passed, the floor hasn't looked yet
        Open(3);
        // The box already reports FINISH from the clock while the floor box's timer still runs.
        Assert.Equal(WorkingTimeBox.TimerState.FINISH, Box.GetWorkTimerState());
        Assert.True(camp.StartedWorkingTimer());
        // The first tap only lets the floor box catch up and pays nothing; a second tap 0.2 s
        // later collects 10 wood and 20 building experience.
        Click();
        Assert.Equal(0, Has((int)ResourceType.Wood));
        RunTo(19.2f);
        Click();
        Assert.Equal(10, Has((int)ResourceType.Wood));
        Assert.Equal(20, StaticHelper.GetFloorBox(3).exp);
        NoExceptions();
    }

    [Fact]
    public void WorkerTestTimer_CountsDownAcrossMidnight()
    {
        UnbiasedTime.StartTime = new DateTime(2024, 1, 31, 23, 59, 52, 500); // ticks fall mid-second
        WorkerBoxObj w = null;
        // Only the four fields the timer uses are wired, without the main scene.
        Build(() =>
        {
            w = AddUI<WorkerBoxObj>("WorkerBox");
            w.imgTimer = AddUI<Image>("Timer");
            w.txtTimer = AddUI<TextMeshProUGUI>("Time");
            w.txtPercent = AddUI<TextMeshProUGUI>("Percent");
        });
        w.StartWorkTimer();
        // The last two characters of the time text are the seconds left.
        int left = int.Parse(w.txtTimer.text.Substring(w.txtTimer.text.Length - 2));
        Assert.InRange(left, 9, 18); // 10..19 s from 1 s ago
        // Percent is 100 divided by left + 1; for example, 9 seconds left gives 10%.
        Assert.Equal(string.Format("{0:0}%", 100f / (left + 1)), w.txtPercent.text);
        // Half a second before the end the text shows one second and the timer runs; half a second
        // after, it has finished and shows 0.
        RunTo(left - 0.5f);
        Assert.Equal("Time : 00:00:01", w.txtTimer.text);
        Assert.Equal(WorkerBoxObj.TimerState.RUNNING, w.workTimerState);
        RunTo(left + 0.5f);
        Assert.Equal(WorkerBoxObj.TimerState.FINISH, w.workTimerState);
        Assert.Equal("Time : 0|100%", w.txtTimer.text + "|" + w.txtPercent.text);
        NoExceptions();
    }

    [Fact]
    public void FloatingCount_SinksAndFades_OrRisesWithSmoke()
    {
        StartAtMidnight();
        // Coins 20 sink after 0.7 s, and apples 3 rise with smoke after 0.2 s.
        UI.AddSubObjInScreen(FB(2), 1, 20, false, 0.7f);
        UI.AddSubObjInScreen(FB(2), 6003, 3, true, 0.2f);
        SubObjItem down = All<SubObjItem>()[0], up = All<SubObjItem>()[1];
        // Both counts are drawn with a minus sign.
        Assert.Equal(new[] { "-20", "-3" }, new[] { down.txtCount.text, up.txtCount.text });
        Assert.Same(IconLoader.GetResourceTypeIcon(1), down.spriteItem.sprite);
        Assert.Same(IconLoader.GetResourceTypeIcon(6003), up.spriteItem.sprite);
        Assert.Equal(FB(2).GetSitPoint().position, down.transform.position);
        Assert.Same(up.spriteAnim.sprites[0], up.spriteAnim.spriteRenderer.sprite); // smoke plays once

        // At 12.65 the rising count is visible between 0.5 and 1 up at full alpha with its smoke
        // ended, while the sinking one is still hidden.
        RunTo(12.65f);
        Assert.True(up.tranChild.gameObject.activeSelf);
        Assert.InRange(up.tranChild.localPosition.y, 0.5f, 1f);
        Assert.Null(up.spriteAnim.spriteRenderer.sprite);
        Assert.Equal(1f, up.spriteItem.color.a);
        Assert.False(down.tranChild.gameObject.activeSelf);
        RunTo(13.25f);
        Assert.True(up == null); // destroyed after 0.2 + 1 s
        // The sinking count has gone down between 0.5 and 1 and faded to about half alpha.
        Assert.InRange(down.tranChild.localPosition.y, -1f, -0.5f);
        Assert.InRange(down.spriteItem.color.a, 0.4f, 0.6f);
        RunTo(13.8f);
        Assert.True(down == null); // destroyed after 0.7 + 1 s
        NoExceptions();
    }

    [Fact]
    public void ResourceRow_ShortRowClick_FindsFloorBox_MovesCamera_OpensItsBox()
    {
        StartAtMidnight();
        GameManager gm = GameManager.Instance();
        Transform cam = Camera.main.transform;
        // Spending 490 coins leaves 10 of the 20 needed, so the coin row turns red.
        StaticHelper.UserProfileValue_UseCoin(490);
        Open(2);
        ResTypeAndValueRowObj row = Box.resObjs[0];
        Assert.Equal("<color=red>x20</color>", row.txtInfor.GetText());
        row.ButtonClick(row.btnClick); // locked: an idle coin maker first
        // The search selects the house, remembers the farm as the previous selection and saves the
        // camera state before closing the box.
        Assert.Same(FB(1), gm.selectActiveFloorBox);
        Assert.Same(FB(2), gm.prevSelectionActiveFloorBox);
        Assert.True(CameraMove.Instance().hasSaveState);
        Assert.False(Box.IsShow());
        RunTo(12.25f);
        // The camera stops 1.5 off the target's x, on either side, and the house's box opens only
        // once it has arrived.
        Assert.Equal(1.5f, Mathf.Abs(cam.position.x - FB(1).transform.position.x), 3); // left or right
        Assert.False(Box.IsShow());
        RunTo(12.35f);
        Assert.True(Box.IsShow());
        Assert.Same(FB(1), Box.floorBox);

        Click(); // the house works
        row = NewRow();
        // This new row asks for 10 coins; with search off, a tap keeps the lumber camp selected.
        row.Init(1, 10);
        gm.SetSelectionActiveFloorBox(FB(3));
        row.ButtonClick(row.btnClick); // not searchable, not locked
        Assert.Same(FB(3), gm.selectActiveFloorBox);
        row.SetCanSearch(true);
        row.ButtonClick(row.btnClick); // a working coin maker first
        Assert.Same(FB(1), gm.selectActiveFloorBox);
        RunTo(12.7f);
        Assert.Equal(1.5f, Mathf.Abs(cam.position.x - FB(1).transform.position.x), 3);
        // Pushing the clock 60 s ahead finishes the house's job, so the next search centres the
        // camera on it instead of stopping off to the side.
        UnbiasedTime.Away = TimeSpan.FromSeconds(60);
        RunTo(12.9f);
        row.ButtonClick(row.btnClick); // finished: centred
        RunTo(13.3f);
        Assert.Equal(FB(1).transform.position.x, cam.position.x, 3);
        Assert.Equal(WorkingTimeBox.TimerState.FINISH, Box.GetWorkTimerState());

        row.SetFloorBoxID(3); // only floor box 3: no coins there
        gm.SetSelectionActiveFloorBox(FB(2));
        row.ButtonClick(row.btnClick);
        Assert.Same(FB(2), gm.selectActiveFloorBox);

        UserFloorBox lucky = StaticHelper.GetFloorBox(5); // a lucky tree gives pearls
        // Floor box 5 becomes a lucky tree on floor 1 and is refreshed so the search can find it.
        lucky.floorID = 1;
        lucky.buildingID = (int)Building.BuildingType.LuckyTree;
        FloorController.Instance().UpdateFloorBox(5);
        row.SetFloorBoxID(-1);
        // With no floor box limit, row 6024 finds the lucky tree, and the camera centres on its y.
        row.Init(6024, 1);
        row.ButtonClick(row.btnClick);
        Assert.Same(FB(5), gm.selectActiveFloorBox);
        RunTo(13.8f);
        Assert.Equal(FB(5).transform.position.y, cam.position.y, 3);
        Assert.False(Box.IsShow()); // LUCKDROP opens no working box
        NoExceptions();
    }

    [Fact]
    public void ResourceRow_Init_LongPress_TouchMessage_AndStoreBarCallback()
    {
        StartAtMidnight();
        ResTypeAndValueRowObj row = NewRow();
        // Inits the row and returns its value and name texts joined by a bar; the third argument
        // is the held count.
        Func<int, long, long, string> init = (t, n, have) => { row.Init(t, n, have); return row.txtInfor.GetText() + "|" + row.txtName.GetText(); };
        Assert.Equal("x5|Apple", init(6003, 5, -1));
        // Wheat with 3 held shows held over needed.
        Assert.Equal("3/2|Wheat", init(6011, 2, 3));
        Assert.Equal("x1|Farm", init(2002, 1, 0));
        Assert.Same(IconLoader.GetBuildingIcon(Building.BuildingType.Farm), row.imgIcon.sprite);
        Assert.Equal(2002, row.GetResType());
        // Type 20 formats 90 as hours, minutes and seconds.
        Assert.Equal("00:01:30 |Time", init(20, 90, -1));
        Assert.Equal("x20|Coins", init(1, 20, 30));
        Assert.Equal("x5|Civil", init(30, 5, 1)); // uncounted types ignore the held count

        GameManager gm = GameManager.Instance();
        gm.SetSelectionActiveFloorBox(FB(3));
        row.Init(6003, 5);
        row.SetCanSearch(true);
        // Pressing shows the touch box with the row's name and icon, and releasing hides it.
        row.PointerDown();
        Assert.True(UI.tranTouchMsgBox.gameObject.activeSelf);
        Assert.Equal("Apple", UI.txtTouchMsg.GetText());
        Assert.Same(row.imgIcon.sprite, UI.imgTouchMsg.sprite);
        RunTo(12.6f);
        row.PointerUp();
        Assert.False(UI.tranTouchMsgBox.gameObject.activeSelf);
        row.ButtonClick(row.btnClick); // held 0.6 s: no search
        Assert.Same(FB(3), gm.selectActiveFloorBox);
        row.PointerDown();
        RunTo(12.8f);
        row.PointerUp();
        row.ButtonClick(row.btnClick); // short press searches: the farm
        Assert.Same(FB(2), gm.selectActiveFloorBox);

        int called = 0;
        // In SET_TO_STORE_BAR mode a tap runs the callback and leaves the selection alone.
        row.SetType(ResTypeAndValueRowObj.ActionType.SET_TO_STORE_BAR);
        row.SetCallBackFuncation(() => called++);
        gm.SetSelectionActiveFloorBox(FB(3));
        row.ButtonClick(row.btnClick);
        Assert.Equal(1, called);
        Assert.Same(FB(3), gm.selectActiveFloorBox);
        NoExceptions();
    }
}
