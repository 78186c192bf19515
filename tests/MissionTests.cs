using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>J10, J11 and J12 (missions) through the program's scene builders.</summary>
public class MissionTests : EngineTest
{
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }
    static MissionListController MLC { get { return MissionListController.Instance(); } }
    static DataObject.UserMission M(int _id) { return StaticHelper.GetMission(_id); }

    /// <summary>Puts a building on a floor box in the profile and in the view.</summary>
    static void SetBuilding(int _fbID, int _buildingID, int _level)
    {
        DataObject.UserFloorBox ufb = StaticHelper.GetFloorBox(_fbID);
        ufb.floorID = 1;
        ufb.buildingID = _buildingID;
        ufb.level = _level;
        FloorController.Instance().UpdateFloorBox(_fbID);
    }

    static MissionListRowObj Row(string _name) { return UI.missionRows.Find(r => r.name == _name); }

    static Vector3 CameraAt() { RunTo(Time.time + 1f); return Camera.main.transform.position; }

    //---------------------------------------------------------------- J10
    [Fact]
    public void J10_LogAction_AdvancesThenFinishes_WithPopUpSoundAndSave()
    {
        StartGame();
        MLC.LogAction_WithAction(1, 2);                              // clean stone 30001, needs 3
        Assert.Equal(new List<long> { 2, 0, 0 }, M(1).progress);
        Assert.False(M(1).getFinish());
        MissionBoxObj box1 = UI.missionBar.missionBoxs.Find(b => b.missionID == 1);
        Assert.False(box1.imgNew.gameObject.activeSelf);
        Assert.False(UI.missionBar.tranPopUp.gameObject.activeSelf);

        MLC.LogAction_WithAction(1, 1);
        Assert.True(M(1).getFinish());
        Assert.True(M(6).getDisplay());                              // next mission shown
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, UI.missionBar.missionBoxs.ConvertAll(b => b.missionID));
        Assert.True(UI.missionBar.missionBoxs[0].imgFinish.gameObject.activeSelf);
        Assert.True(UI.missionBar.missionBoxs[5].imgNew.gameObject.activeSelf);
        Assert.True(UI.missionBar.tranPopUp.gameObject.activeSelf);
        Assert.Equal(1, UI.missionBar.popUpBox.missionID);
        Assert.Equal("CompleteTask", SoundController.Instance().soundSource.clip.name);
        string saved = File.ReadAllText(Path.Combine(Application.persistentDataPath, "UserProfile.json"));
        Assert.Contains("\"finish\":true", saved);
        Assert.Equal(new List<long> { 3, 0, 0 }, DataLoader.UserProfileLoader.Load().getUserMission()[1].progress);

        MLC.LogAction_WithAction(1, 5);                              // finished: no more counting
        Assert.Equal(3, M(1).progress[0]);
        RunTo(Time.time + 3.1f);
        Assert.False(UI.missionBar.tranPopUp.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void J10_LogAction_SlotsHiddenMissions_FirstPopUp_AndTestChecking()
    {
        StartGame();
        MLC.LogAction_WithItem(3, 5);                                // 6003 belongs to hidden mission 6
        MLC.LogAction_WithBuilding(1, 1);
        MLC.LogAction(1, 100);
        Assert.Equal(new List<long> { 0, 0, 0 }, M(6).progress);

        MLC.LogAction_WithAction(14002, 1);                          // finish work farm: slot 2 of mission 5
        Assert.Equal(new List<long> { 0, 1, 0 }, M(5).progress);
        Assert.False(M(5).getFinish());
        MLC.LogAction_WithAction(10002, 1);                          // start work farm: slot 1
        Assert.True(M(5).getFinish());
        Assert.Equal(5, UI.missionBar.popUpBox.missionID);

        SetBuilding(5, 2, 1);                                        // a second farm meets mission 3 (live count)
        MLC.LogAction_WithAction(1000, 2);                           // unlock layer: mission 2
        Assert.True(M(2).getFinish() && M(3).getFinish());
        Assert.Equal(2, UI.missionBar.popUpBox.missionID);           // the first of the two

        StaticHelper.GetFloorBox(2).level = 2;                      // upgrade farm: mission 4 met, nothing logged
        Assert.False(M(4).getFinish());
        MLC.Test_CallMissionChecking();
        Assert.True(M(4).getFinish());
        Assert.True(UI.missionBar.missionBoxs.Find(b => b.missionID == 4).imgFinish.gameObject.activeSelf);

        MLC.LogAction(36002, 1);                                     // a finished mission doesn't move
        Assert.Equal(0, M(4).progress[0]);
        NoExceptions();
    }

    //---------------------------------------------------------------- J11
    [Fact]
    public void J11_SearchButton_FindsFarm_AndClosesList()
    {
        StartGame();
        UI.ShowMissionListBox();
        MissionListRowObj row = Row("5_0");                          // start work on the farm
        row.ButtonClick(row.btnSearch);
        Assert.False(UI.tranMissionListBox.gameObject.activeSelf);
        Vector3 farm = FloorController.Instance().GetFloorBox(2).transform.position;
        Vector3 cam = CameraAt();
        Assert.Equal(new Vector2(farm.x, farm.y), new Vector2(cam.x, cam.y));
        NoExceptions();
    }

    [Fact]
    public void J11_SearchMissionTarget_EachBand()
    {
        StartGame();
        FloorController fc = FloorController.Instance();
        System.Func<int, Vector2> at = id => (Vector2)fc.GetFloorBox(id).transform.position;

        Assert.True(MLC.SearchMissionTarget(44003, 1));              // finish work lumber camp
        Assert.Equal(at(3), (Vector2)CameraAt());
        Assert.True(MLC.SearchMissionTarget(40002, 1));
        Assert.Equal(at(2), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(40005, 1));             // no warehouse
        Assert.False(MLC.SearchMissionTarget(36002, 2));             // farm is level 1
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
        Assert.True(MLC.SearchMissionTarget(6012, 2));               // monster den gives item 12
        Assert.Equal(at(4), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(6024, 1));
        Assert.True(MLC.SearchMissionTarget(1, 100));                // coins: the house
        Assert.Equal(at(1), (Vector2)CameraAt());
        Assert.False(MLC.SearchMissionTarget(2, 10));                // gems: no search

        Assert.True(MLC.SearchMissionTarget(2005, 1));               // building: opens the building box
        Assert.True(UI.mainBuildingBox.tranSelf.gameObject.activeSelf);
        Assert.Equal(new[] { Building.BuildingType.Warehouse }, UI.mainBuildingBox.buildingBoxObjs.ConvertAll(b => b.buildingType));

        UI.ShowMissionListBox();
        MissionListRowObj stone = Row("1_0");
        stone.ButtonClick(stone.btnSearch);                          // nothing found: the list stays
        Assert.True(UI.tranMissionListBox.gameObject.activeSelf);
        NoExceptions();
    }

    //---------------------------------------------------------------- J12
    [Fact]
    public void J12_MissionList_RowsPerBand_AndBoxes()
    {
        StartGame();
        MLC.LogAction_WithAction(1, 1);
        UI.ShowMissionListBox();
        string[] texts = UI.missionRows.ConvertAll(r => r.txtMsg.GetText()).ToArray();
        Assert.Equal(new[] { " Clean stones : 1/3", "Unlock layer 2", "Build Farm : 1/2", "Upgrade Farm to Lv.2 : 0/1",
            "Start work : Farm", "Finish work : Farm" }, texts);
        Assert.Equal(new[] { true, true, false, true, true, true }, UI.missionRows.ConvertAll(r => r.btnSearch.gameObject.activeSelf).ToArray());
        Assert.DoesNotContain(UI.missionRows, r => r.IsFinish() || r.imgFinish.gameObject.activeSelf);

        SetBuilding(5, 2, 2);                                        // a second farm at level 2: live counts
        MLC.LogAction_WithAction(1, 2);                              // mission 1 done, mission 6 shown
        Assert.True(UI.tranMissionListBox.gameObject.activeSelf);    // list refreshed with the bar
        MissionListRowObj build = Row("3_0");
        Assert.Equal("Build Farm : 2/2", build.txtMsg.GetText());
        Assert.True(build.IsFinish());
        Assert.False(build.btnSearch.gameObject.activeSelf);
        Assert.True(build.imgFinish.gameObject.activeSelf);
        Assert.Same(build.sprFinishBG, build.imgBG.sprite);
        Assert.Equal("Upgrade Farm to Lv.2 : 1/1", Row("4_0").txtMsg.GetText());
        Assert.Equal("Collect Apple : 0/5", Row("6_0").txtMsg.GetText());
        Assert.Equal("Collect Coins : 0/100", Row("6_1").txtMsg.GetText());
        Assert.Equal("Build House : 0/1", Row("6_2").txtMsg.GetText());

        List<MissionBoxObj> boxs = UI.missionBar.missionBoxs;
        Assert.Equal("30001", boxs[0].imgIcon.sprite.name);
        Assert.Equal(Vector3.one, boxs[0].imgIcon.transform.localScale);          // action icon
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), boxs[2].imgIcon.transform.localScale);   // building icon
        Assert.Equal(Vector3.one, boxs[5].imgIcon.transform.localScale);          // item icon
        PlayerLoop.Step();
        Assert.InRange(boxs[5].tranChild.localScale.x, 0f, 0.1f);                 // Show grows from 0
        RunTo(Time.time + 1.1f);
        Assert.Equal(Vector3.one, boxs[5].tranChild.localScale);                  // Show tween done
        NoExceptions();
    }

    [Fact]
    public void J12_MissionRequireBox_HeldAmount_AndClick()
    {
        StartGame();
        MissionRequireListBox2DUI list = UI.GetMissionRequireListBox();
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

        StaticHelper.UseResourceType(6000, 1);
        box.ClickButton(box.btnClick);                               // re-checked through the list box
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
    public void J12_RewardRows_OfMissionSetAndFloorUnlock()
    {
        StartGame();
        GameObject rowPrefab = RowPrefab();
        PMissionRowObj pm = null;
        PUnLockFBRowObj pu = null;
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

        pm.Init(7, 1);
        Assert.Equal("7-1", pm.txtName.text);
        Assert.Equal(new[] { 2002, 1, 6025 }, pm.rowObjs.ConvertAll(r => r.GetResType()));
        Assert.Equal(2, pm.tranList1.childCount);
        Assert.Equal("x50", pm.rowObjs[1].txtInfor.GetText());
        Assert.Equal(1, pm.tranList2.childCount);
        pm.Init(7, 3);                                               // unset building 2 and armor skipped
        Assert.Equal(new[] { 1 }, pm.rowObjs.ConvertAll(r => r.GetResType()));

        pu.Init(3);
        Assert.Equal("3", pu.txtLevel.text);
        Assert.Equal(new[] { 1, 6012, 2 }, pu.rowObjs.ConvertAll(r => r.GetResType()));
        Assert.Equal(new[] { "x300", "x2", "x2" }, pu.rowObjs.ConvertAll(r => r.txtInfor.GetText()));
        Assert.Equal(3, pu.tranList.childCount);
        NoExceptions();
    }

    static GameObject RowPrefab()
    {
        return UI.missionRequireListBox.missionRequireBoxObj.GetComponent<MissionRequireBoxObj>().reqItemObject.gameObject;
    }
}
