/*
 * Starts the full game with StartGame, which runs the clock to 12 s, then drives missions through
 * MissionListController, the mission UI boxes and floor boxes. The tests check progress lists,
 * finish flags, the mission bar and popup, the completion sound, and the saved profile. They also
 * check where target searches move the camera, row texts and search buttons, requirement box
 * states, and reward rows. CameraAt advances the clock by a second each time it is called, so
 * later timings in a test count from there.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Mission progress, mission targets, mission rows and requirement boxes, through the program's scene builders.</summary>
public class MissionTests : EngineTest
{
    /// <summary>
    /// These shortcuts call the Instance accessors again on every use rather than caching a
    /// reference.
    /// </summary>
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }
    static MissionListController MLC { get { return MissionListController.Instance(); } }
    static DataObject.UserMission M(int _id) { return StaticHelper.GetMission(_id); }

    /// <summary>
    /// List.Find returns null when no row has that name.
    /// </summary>
    static MissionListRowObj Row(string _name) { return UI.missionRows.Find(r => r.name == _name); }

    /// <summary>
    /// Running a full second first gives a camera move time to finish before the position is read.
    /// </summary>
    static Vector3 CameraAt() { RunTo(Time.time + 1f); return Camera.main.transform.position; }

    //---------------------------------------------------------------- mission progress
    [Fact]
    public void MissionProgress_WorkJobRunsToItsEnd_FinishesMission_WithPopUpSoundAndSave()
    {
        StartGame();
        // Floor box 2 is selected first so the working box's start button acts on it.
        GameManager.Instance().SetSelectionActiveFloorBox(FloorController.Instance().GetFloorBox(2));
        UI.ShowFuncationBox_WorkingBox(true);
        UI.workingTimeBox.ButtonClick(UI.workingTimeBox.btnStart);  // start work on the farm (40002)
        // The progress list holds one count per slot of mission 5. Only the start slot has counted
        // so far.
        Assert.Equal(new List<long> { 1, 0, 0 }, M(5).progress);
        Assert.False(M(5).getFinish());
        Assert.False(UI.missionBar.missionBoxs.Find(b => b.missionID == 5).imgNew.gameObject.activeSelf);

        RunTo(16f);                                                  // workers arrived, timer runs
        // Setting UnbiasedTime.Away moves the clock the job sees 60 s ahead without running 60 s
        // of frames.
        UnbiasedTime.Away = System.TimeSpan.FromSeconds(60);        // the job's end passes: 44002
        RunTo(16.2f);
        Assert.Equal(new List<long> { 1, 1, 0 }, M(5).progress);
        Assert.True(M(5).getFinish());
        Assert.True(M(4).getDisplay());                              // next mission shown
        // The bar lists missions 1 to 5 in order, with mission 4 now shown as new.
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, UI.missionBar.missionBoxs.ConvertAll(b => b.missionID));
        Assert.True(UI.missionBar.missionBoxs[4].imgFinish.gameObject.activeSelf);
        Assert.True(UI.missionBar.missionBoxs[3].imgNew.gameObject.activeSelf);
        Assert.True(UI.missionBar.tranPopUp.gameObject.activeSelf);
        Assert.Equal(5, UI.missionBar.popUpBox.missionID);
        Assert.Equal("CompleteTask", SoundController.Instance().soundSource.clip.name);
        // persistentDataPath is a fresh folder for each test, so this file was written during this
        // run.
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserProfile.json"));
        Assert.Contains("\"finish\":true", saved);
        // Loading the profile again gives the same counts, so progress was saved along with the
        // finish flag.
        Assert.Equal(new List<long> { 1, 1, 0 }, DataLoader.UserProfileLoader.Load().getUserMission()[5].progress);

        MLC.LogAction_WithAction(14002, 5);                          // finished: no more counting
        Assert.Equal(1, M(5).progress[1]);
        // The popup closes by itself within 3.1 s.
        RunTo(Time.time + 3.1f);
        Assert.False(UI.missionBar.tranPopUp.gameObject.activeSelf);
        // Clearing finish reopens slot 2 to counting. After ReInit the slot is still 1, so loading
        // a finished job does not log it again.
        M(5).finish = false;                                         // slot 2 could count again
        GameController.Instance().ReInit();                          // the saved finished job is loaded: not logged again
        RunTo(Time.time + 3f);
        Assert.Equal(FloorBox.FloorState.FINISH, FloorController.Instance().GetFloorBox(2).GetFloorState());
        Assert.Equal(1, M(5).progress[1]);
        NoExceptions();
    }

    [Fact]
    public void LogAction_SlotsHiddenMissions_FirstPopUp_AndTestChecking()
    {
        StartGame();
        // One logged action finishes two missions. The popup shows the first of them.
        MLC.LogAction_WithAction(10003, 1);                          // start work lumber camp: mission 2
        Assert.True(M(2).getFinish() && M(3).getFinish());          // and mission 3's farm, counted live
        Assert.Equal(2, UI.missionBar.popUpBox.missionID);           // the first of the two
        MLC.LogAction(36002, 1);                                     // 36002 belongs to hidden mission 4
        Assert.Equal(new List<long> { 0, 0, 0 }, M(4).progress);

        // The finish slot is logged before the start slot: slots count in any order, and the
        // mission finishes once all its slots are met.
        MLC.LogAction_WithAction(14002, 1);                          // finish work farm: slot 2 of mission 5
        Assert.Equal(new List<long> { 0, 1, 0 }, M(5).progress);
        Assert.False(M(5).getFinish());
        MLC.LogAction_WithAction(10002, 1);                          // start work farm: slot 1
        Assert.True(M(5).getFinish());
        Assert.Equal(5, UI.missionBar.popUpBox.missionID);

        // Setting the level directly logs nothing, so the mission only finishes when
        // Test_CallMissionChecking re-evaluates it.
        StaticHelper.GetFloorBox(2).level = 2;                      // upgrade farm: mission 4 (shown) met, nothing logged
        Assert.False(M(4).getFinish());
        MLC.Test_CallMissionChecking();
        Assert.True(M(4).getFinish());
        Assert.True(UI.missionBar.missionBoxs.Find(b => b.missionID == 4).imgFinish.gameObject.activeSelf);

        MLC.LogAction(36002, 1);                                     // a finished mission doesn't move
        Assert.Equal(0, M(4).progress[0]);
        NoExceptions();
    }

    //---------------------------------------------------------------- finding a mission target
    [Fact]
    public void SearchButton_FindsFarm_AndClosesList()
    {
        StartGame();
        UI.ShowMissionListBox();
        MissionListRowObj row = Row("5_0");                          // start work on the farm
        // A search that finds its target closes the list, and the camera centres on the farm's x
        // and y.
        row.ButtonClick(row.btnSearch);
        Assert.False(UI.tranMissionListBox.gameObject.activeSelf);
        Vector3 farm = FloorController.Instance().GetFloorBox(2).transform.position;
        Vector3 cam = CameraAt();
        Assert.Equal(new Vector2(farm.x, farm.y), new Vector2(cam.x, cam.y));
        NoExceptions();
    }

    [Fact]
    public void SearchMissionTarget_EachBand()
    {
        StartGame();
        FloorController fc = FloorController.Instance();
        // Positions are cut to Vector2 so the camera's own z does not enter the comparison.
        System.Func<int, Vector2> at = id => (Vector2)fc.GetFloorBox(id).transform.position;

        // SearchMissionTarget returns whether it found a target. A false result leaves the camera
        // where it was.
        Assert.True(MLC.SearchMissionTarget(44003, 1));              // finish work lumber camp
        Assert.Equal(at(3), (Vector2)CameraAt());
        Assert.True(MLC.SearchMissionTarget(40002, 1));
        Assert.Equal(at(2), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(40005, 1));             // no warehouse
        Assert.False(MLC.SearchMissionTarget(36002, 2));             // farm is level 1
        // Raising the farm to level 3 changes which of the following searches succeed.
        fc.GetFloorBox(2).SetBuildingLevel(3);
        Assert.True(MLC.SearchMissionTarget(36002, 2));              // at or over the level
        Assert.False(MLC.SearchMissionTarget(44002, 1));             // work searches ask level 1 exactly
        Assert.False(MLC.SearchMissionTarget(32002, 1));             // building count: no search
        Assert.True(MLC.SearchMissionTarget(31000, 5));              // locked layer 5
        Assert.Equal(at(5), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(31000, 4));             // layer 4 is open
        Assert.True(MLC.SearchMissionTarget(30002, 1));              // trees: lumber camp
        Assert.Equal(at(3), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(30001, 1));             // no stone floor box
        // The den is found for item 12 but not for item 24.
        Assert.True(MLC.SearchMissionTarget(6012, 2));               // monster den gives item 12
        Assert.Equal(at(4), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(6024, 1));
        Assert.True(MLC.SearchMissionTarget(1, 100));                // coins: the house
        Assert.Equal(at(1), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(2, 10));                // gems: no search

        // A building search opens the building box filtered to the one type asked for.
        Assert.True(MLC.SearchMissionTarget(2005, 1));               // building: opens the building box
        Assert.True(UI.mainBuildingBox.tranSelf.gameObject.activeSelf);
        Assert.Equal(new[] { Building.BuildingType.Warehouse }, UI.mainBuildingBox.buildingBoxObjs.ConvertAll(b => b.buildingType));

        UI.ShowMissionListBox();
        MissionListRowObj farm = Row("5_0");
        farm.ButtonClick(farm.btnSearch);                            // farm past level 1: the list stays
        Assert.True(UI.tranMissionListBox.gameObject.activeSelf);
        NoExceptions();
    }

    //---------------------------------------------------------------- mission rows and requirement boxes
    [Fact]
    public void MissionList_RowsPerBand_AndBoxes()
    {
        StartGame();
        UI.ShowMissionListBox();
        // The row texts are read in list order, which follows the missions on the bar.
        string[] texts = UI.missionRows.ConvertAll(r => r.txtMsg.GetText()).ToArray();
        Assert.Equal(new[] { "Finish work : House", "Start work : Lumber Camp", "Build Farm : 1/1", "Start work : Farm", "Finish work : Farm" }, texts);
        Assert.Equal(new[] { true, true, false, true, true }, UI.missionRows.ConvertAll(r => r.btnSearch.gameObject.activeSelf).ToArray());
        // Only the Build Farm row counts as finished, because the farm already exists when the
        // game starts.
        Assert.Equal(new[] { false, false, true, false, false }, UI.missionRows.ConvertAll(r => r.IsFinish() && r.imgFinish.gameObject.activeSelf).ToArray());
        MissionListRowObj build = Row("3_0");                        // the farm owned, counted live
        Assert.Same(build.sprFinishBG, build.imgBG.sprite);

        // Mission 5's start and finish slots are logged while the list is open.
        MLC.LogAction_WithAction(10002, 1);
        MLC.LogAction_WithAction(14002, 1);                          // mission 5 done, mission 4 shown
        Assert.True(UI.tranMissionListBox.gameObject.activeSelf);    // list refreshed with the bar
        Assert.Equal("Upgrade Farm to Lv.2 : 0/1", Row("4_0").txtMsg.GetText());
        // One row is reused: each Init call gets the band together with 2 and 3, which appear as
        // the 2/3 counts in the text.
        MissionListRowObj row = Row("1_0");                          // bands the table doesn't ask
        Assert.Equal(new[] { " Clean stones : 2/3", "Unlock layer 3", "Collect Apple : 2/3", "Collect Coins : 2/3", "Build House : 2/3", "Build Farm : 1/3" },
            System.Array.ConvertAll(new[] { 30001, 31000, 6003, 1, 2001, 32002 }, b => { row.Init(b, 2, 3, -1); return row.txtMsg.GetText(); }));
        // The last Init was the building-count band, whose row hides its search button.
        Assert.False(row.btnSearch.gameObject.activeSelf);           // building count: no search

        List<MissionBoxObj> boxs = UI.missionBar.missionBoxs;
        Assert.Equal("1", boxs[0].imgIcon.sprite.name);
        Assert.Equal(Vector3.one, boxs[0].imgIcon.transform.localScale);          // coins icon
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), boxs[2].imgIcon.transform.localScale);   // building icon
        // One frame after the refresh, the newly shown fourth box starts its Show tween near zero
        // scale.
        PlayerLoop.Step();
        Assert.InRange(boxs[3].tranChild.localScale.x, 0f, 0.1f);                 // Show grows from 0
        RunTo(Time.time + 1.1f);
        Assert.Equal(Vector3.one, boxs[3].tranChild.localScale);                  // Show tween done
        NoExceptions();
    }

    [Fact]
    public void MissionRequireBox_HeldAmount_AndClick()
    {
        StartGame();
        MissionRequireListBox2DUI list = UI.GetMissionRequireListBox();
        // Floor box 1 is given mission set 3 so its box has nothing to ask and can submit.
        StaticHelper.GetFloorBox(1).missionID = 3;                   // a set that asks nothing
        list.Show();
        Assert.Equal(new[] { 1, 4 }, list.requireBoxs.ConvertAll(b => b.GetFloorBoxID()));
        Assert.True(list.requireBoxs[0].canSubmit);
        Assert.Same(list.requireBoxs[0].sprSuccess[0], list.requireBoxs[0].imgBG.sprite);
        MissionRequireBoxObj box = list.requireBoxs[1];               // floor box 4 asks 5 meat
        Assert.Equal("7", box.imgBuilding.sprite.name);
        Assert.Equal(35f, box.tranBuilding.localScale.x, 3);         // (160 - 20) / 4
        Assert.Equal("5/5", box.requireItem.txtInfor.GetText());
        Assert.True(box.canSubmit);
        Assert.Same(box.sprSuccess[0], box.imgBG.sprite);
        Assert.Same(box.sprSuccess[1], box.imgBarBG.sprite);
        Assert.True(box.txtFinish.gameObject.activeSelf);
        Assert.Equal("Ready!", box.txtFinish.GetText());

        // Using one of the five held items drops the count to 4/5 before the click re-checks the
        // box.
        StaticHelper.UseResourceType(6000, 1);
        box.ClickButton(box.btnClick);                               // re-checked through the list box
        // selectedBoxID is the clicked box's index in requireBoxs, and the click also moves the
        // camera to floor box 4.
        Assert.Equal(1, list.selectedBoxID);
        Assert.Equal("<color=white>4</color>/5", box.requireItem.txtInfor.GetText());
        Assert.False(box.canSubmit);
        Assert.Same(box.sprFail[0], box.imgBG.sprite);
        Assert.Same(box.sprFail[1], box.imgBarBG.sprite);
        Assert.False(box.txtFinish.gameObject.activeSelf);
        Assert.Equal((Vector2)FloorController.Instance().GetFloorBox(4).transform.position, (Vector2)CameraAt());
        NoExceptions();
    }

    [Fact]
    public void RewardRows_OfMissionSetAndFloorUnlock()
    {
        StartGame();
        // The reward rows reuse the require box's item prefab for each row they spawn.
        GameObject rowPrefab = RowPrefab();
        PMissionRowObj pm = null;
        PUnLockFBRowObj pu = null;
        // Inside Build, the row fields are in place before either component starts. pm.rowObjs is
        // left for Init to fill.
        Build(() =>
        {
            pm = AddUI<PMissionRowObj>("PMissionRow");
            pm.txtName = AddUI<TMPro.TextMeshProUGUI>("Name");
            pm.tranList1 = GameObject.CreateUI("List1").transform;
            pm.tranList2 = GameObject.CreateUI("List2").transform;
            pm.rowObj = rowPrefab;
            pu = AddUI<PUnLockFBRowObj>("PUnLockFBRow");
            pu.txtLevel = AddUI<TMPro.TextMeshProUGUI>("Level");
            pu.tranList = GameObject.CreateUI("List").transform;
            pu.rowObj = rowPrefab;
            pu.rowObjs = new List<ResTypeAndValueRowObj>();
        });

        // Init(7, 1) names the row "7-1" and spreads its three reward rows over two lists: two in
        // the first, one in the second.
        pm.Init(7, 1);
        Assert.Equal("7-1", pm.txtName.text);
        Assert.Equal(new[] { 2002, 1, 6025 }, pm.rowObjs.ConvertAll(r => r.GetResType()));
        Assert.Equal(2, pm.tranList1.childCount);
        Assert.Equal("x50", pm.rowObjs[1].txtInfor.GetText());
        Assert.Equal(1, pm.tranList2.childCount);
        // A second Init replaces the earlier rows: only one remains for set 3.
        pm.Init(7, 3);                                               // unset building 2 and armor skipped
        Assert.Equal(new[] { 1 }, pm.rowObjs.ConvertAll(r => r.GetResType()));

        // The floor unlock row for level 3 lists three rewards with their amounts.
        pu.Init(3);
        Assert.Equal("3", pu.txtLevel.text);
        Assert.Equal(new[] { 1, 6012, 2 }, pu.rowObjs.ConvertAll(r => r.GetResType()));
        Assert.Equal(new[] { "x300", "x2", "x2" }, pu.rowObjs.ConvertAll(r => r.txtInfor.GetText()));
        Assert.Equal(3, pu.tranList.childCount);
        NoExceptions();
    }

    /// <summary>
    /// The prefab is fetched through the mission require list box, so the game must already have
    /// been started.
    /// </summary>
    static GameObject RowPrefab()
    {
        return UI.missionRequireListBox.missionRequireBoxObj.GetComponent<MissionRequireBoxObj>().reqItemObject.gameObject;
    }
}
