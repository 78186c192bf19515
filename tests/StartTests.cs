/*
 * Runs the program from its start screen and checks start-up end to end. This covers the logo and
 * loading screen, the failure path when static game data does not parse, the first build and save
 * of the island, the first-gift prompt when the tutorial is skipped, switching between world
 * areas, and the shared mask, loading and cloud overlays. Scenes.Start and StartGame launch the
 * program, and RunTo advances scene time to fixed seconds. Many assertions therefore depend on the
 * timings the program uses: the start screen loads the main scene near 7 s, and the main start-up
 * finishes before 12 s.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Start screen, main start-up, world areas and overlays, through the program's scene builders.</summary>
public class StartTests : EngineTest
{
    static MainGame2DUI UI { get { return MainGame2DUI.Instance(); } }

    [Fact]
    public void StartScreen_LoadsMainScene_AndDestroysItself()
    {
        // Launches from the start screen; the main scene is loaded by the start screen itself.
        Scenes.Start();
        RunTo(5f);
        FirstSceneView view = FirstSceneView.firstScene;
        Assert.False(view.tranLogo.gameObject.activeSelf);
        Assert.True(view.tranMainPage.gameObject.activeSelf);
        Assert.Equal(view.bgColor[1], view.imgBG.color);
        // Expects a fill of 0.5 to 0.7 at 5 s, about 3 s into a 5 s loading bar.
        Assert.InRange(view.imgLoadingBar.fillAmount, 0.5f, 0.7f);   // ~3 s of 5 s

        RunTo(7.2f);
        Assert.Equal(1f, view.imgLoadingBar.fillAmount);
        // By 7.2 s the bar is full and the main scene's controller exists, while the start view is
        // still alive so it can fade out.
        Assert.NotNull(GameController.Instance());
        Assert.True(view != null);                                   // kept over the load to fade out

        RunTo(11f);
        // By 11 s the start view has been destroyed, and the island has its six floor boxes.
        Assert.True(view == null);
        Assert.Equal(0f, view.canvsGroup.alpha);
        Assert.Equal(6, FloorController.Instance().GetFloorBoxs().Count);
        NoExceptions();
    }

    [Fact]
    public void BadGameData_ShowsRedText_AndStays()
    {
        // The game data is a static string, so it is saved here and put back in the finally block.
        // Without that, later tests would start with broken data.
        string good = GameData_Building.BuildingList;
        GameData_Building.BuildingList = "0,9,1|x";
        try
        {
            Scenes.Start();
            RunTo(12f);
            FirstSceneView view = FirstSceneView.firstScene;
            Assert.True(view != null);
            Assert.True(view.txtMsg.gameObject.activeSelf);
            // Bad data keeps the start screen showing the red failure text and the logo, and the
            // main scene is never loaded.
            Assert.Equal("<color=red>Fail : Can't Load GameData...</color>", view.txtMsg.text);
            Assert.True(view.tranLogo.gameObject.activeSelf);
            Assert.Null(GameController.Instance());
            GameData_Building.BuildingList = good.Replace("0,9,1,0", "0,x,1,0");   // a field that is no number fails too
            // The data checker can be called directly; it returns false when it fails.
            Assert.False(view.gameDataChecker.LoadAllStaticClassData(false));
        }
        finally { GameData_Building.BuildingList = good; }
        NoExceptions();
    }

    [Fact]
    public void MainStartUp_BuildsIslandSavesAndStartsTutorial()
    {
        Scenes.Start();
        // At 8 s the main scene is still loading behind the mask, with the background music
        // already playing.
        RunTo(8f);                                                   // main scene loading
        Assert.True(UI.gameMask.IsShowMask());
        Assert.False(UI.tranMainPage.gameObject.activeSelf);
        Assert.StartsWith("Loading", UI.gameMask.txtLoading.GetText());
        Assert.True(SoundController.Instance().bgMusicSource.isPlaying);

        RunTo(12f);
        DataObject.UserProfile profile = StaticHelper.GetUserProfile();
        // The creation time is stored as a yyyyMMddHHmmss number and parsed back to compare it
        // with the clock.
        System.DateTime created = System.DateTime.ParseExact(profile.getUserCreateAccountTime().ToString(), "yyyyMMddHHmmss", null);
        Assert.InRange((created - UnbiasedTime.StartTime).TotalSeconds, 6, 8);   // stamped as the main scene starts (~7.05 s)
        // On a fresh profile, the last login value equals the creation stamp.
        Assert.Equal(profile.getUserCreateAccountTime(), profile.userLastLoginDays);

        List<FloorBox> floorBoxs = FloorController.Instance().GetFloorBoxs();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, floorBoxs.ConvertAll(f => f.GetID()));
        Assert.Equal(Building.BuildingType.House, floorBoxs[1].GetBuilding().GetBuildingType());
        // Box 1 holds the starting House, and box 5 starts locked.
        Assert.False(floorBoxs[5].IsUnLock());
        Assert.Equal(2, ActorController.Instance().GetActorCount());  // one House brings 2 actors

        Assert.True(UI.tranMainPage.gameObject.activeSelf);
        Assert.False(UI.gameMask.IsShowMask());
        // Start-up writes the profile and a backup copy under persistentDataPath.
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "UserProfile.json")));
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "UserProfile_BackUp.json")));
        // A fresh start runs the tutorial, so the gift box stays hidden.
        Assert.True(TutorialController.Instance().playing);
        Assert.False(UI.giftPackageBox.tranSelf.gameObject.activeSelf);
        Assert.Equal("500", UI.actorInforBox.txtCoin.GetText());
        Assert.Equal(4, UI.storeBar.storeBoxs.Count);

        // ReInit clears the actors at once and builds them again
        ActorObject old = ActorController.Instance().GetActor(0);
        // ReInit empties the actor list at once. The old actor objects are only destroyed, and new
        // ones built, over later frames.
        GameController.Instance().ReInit();
        Assert.Equal(0, ActorController.Instance().GetActorCount());
        RunTo(16f);
        Assert.True(old == null);
        Assert.Equal(2, ActorController.Instance().GetActorCount());
        Assert.False(UI.giftPackageBox.tranSelf.gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void FreshStartWithoutTutorial_ShowsFirstGiftBox()
    {
        // Storing tutorial step 3 keeps the tutorial from playing on this start.
        PlayerPrefs.SetInt(TutorialController.PREFS_TUTORIAL_STEP, 3);
        Scenes.Start();
        RunTo(8f);
        // Keeps floor creation flagged as busy until 67.5 s. The gift box waits while creation is
        // busy and shows once the flag is cleared.
        while (Time.time < 67.5f) { FloorController.Instance().isCreating = true; PlayerLoop.Step(); }
        FloorController.Instance().isCreating = false;               // creation ends just before the 61st check
        RunTo(72f);
        Assert.False(TutorialController.Instance().playing);
        Assert.True(UI.giftPackageBox.tranSelf.gameObject.activeSelf);
        Assert.Equal(0, UI.giftPackageBox.showedIndex);
        Assert.True(UI.giftPackageBox.tranPackageBoxs[0].gameObject.activeSelf);
        NoExceptions();
    }

    [Fact]
    public void SetWorldArea_TogglesAreas_AndLayerValue()
    {
        StartGame();
        GameController gc = GameController.Instance();
        Camera cam = Camera.main;
        Adventure2DUI adv = Adventure2DUI.Instance();
        Color[] bg = AdventureBattleController.Instance().bgColors;
        // The layer value is the floor count minus one.
        Assert.Equal(4, gc.GetLayerValue());                         // 5 floors − 1

        cam.transform.position = new Vector3(3f, 7f, -10f);
        // The adventure area hides the main UI and floor layer. It moves the camera to (0, 0)
        // while keeping z at −10, and sets size 8 with background colour 2.
        gc.SetWorldArea(GameController.WorldArea.AdventureWorld);
        Assert.True(adv.tranAdventureUI.gameObject.activeSelf);
        Assert.False(adv.tranBattleRoomUI.gameObject.activeSelf);
        Assert.False(UI.tranDefaultButton.gameObject.activeSelf);
        Assert.False(FloorController.Instance().tranFloorBoxLayer.gameObject.activeSelf);
        Assert.True(AdventureFloorController.Instance().tranContent.gameObject.activeSelf);
        Assert.Equal(new Vector3(0f, 0f, -10f), cam.transform.position);
        Assert.Equal(8f, cam.orthographicSize);
        Assert.Equal(bg[2], cam.backgroundColor);
        Assert.Equal(2, gc.GetLayerValue());                         // 3 adventure floors − 1

        gc.SetWorldArea(GameController.WorldArea.BattleRoom);
        Assert.True(AdventureBattleController.Instance().tranContent.gameObject.activeSelf);
        Assert.False(AdventureFloorController.Instance().tranContent.gameObject.activeSelf);
        // The battle room locks camera movement, uses size 5 and colour 3, and has a layer value
        // of 0.
        Assert.True(CameraMove.Instance().lockCameraMove);
        Assert.Equal(5f, cam.orthographicSize);
        Assert.Equal(bg[3], cam.backgroundColor);
        Assert.Equal(0, gc.GetLayerValue());

        // Returning to the main world restores the main UI, unlocks the camera and sets colour 1.
        gc.SetWorldArea(GameController.WorldArea.MainWorld);
        Assert.False(adv.tranAdventureUI.gameObject.activeSelf);
        Assert.True(UI.tranDefaultButton.gameObject.activeSelf);
        Assert.True(FloorController.Instance().tranFloorBoxLayer.gameObject.activeSelf);
        Assert.False(AdventureBattleController.Instance().tranContent.gameObject.activeSelf);
        Assert.False(CameraMove.Instance().lockCameraMove);
        Assert.Equal(bg[1], cam.backgroundColor);

        // SetWorldArea only records the war area. Init then builds the war map, which here has a
        // single floor box with ID 5.
        gc.SetWorldArea(GameController.WorldArea.WarWorld);          // records the area; Init builds the explore map
        gc.InitFloorBox();
        RunTo(13f);
        Assert.Equal(5, Assert.Single(FloorController.Instance().warFloorBoxs).GetID());

        // The area field is set directly, and every adventure floor is destroyed. One frame is
        // needed for the destruction to take effect, and then the value is clamped at 0.
        gc.worldArea = GameController.WorldArea.AdventureWorld;      // no floors: min 0
        foreach (Transform t in AdventureFloorController.Instance().tranFloorLayer) Object.Destroy(t.gameObject);
        PlayerLoop.Step();
        Assert.Equal(0, gc.GetLayerValue());
        NoExceptions();
    }

    [Fact]
    public void Overlays_MaskLoadingCloudsAndPayment()
    {
        // StartGame(16f) runs to 16 s, by which time the start-up mask has faded and the clouds
        // are gone.
        StartGame(16f);                                              // start-up mask faded, clouds cleared
        GameMask2DUI mask = UI.gameMask;
        Assert.False(mask.IsShowMask());
        Assert.False(mask.tranCloud.gameObject.activeSelf);

        mask.Show(true);
        // The mask animation fades: its alpha is near 0.05 at 16.5 s, and the mask is gone by 17.1
        // s.
        mask.PlayMaskAnim();
        RunTo(16.5f);
        Assert.InRange(mask.imgMask.color.a, 0.03f, 0.07f);
        Assert.True(mask.IsShowMask());
        RunTo(17.1f);
        Assert.False(mask.IsShowMask());

        mask.SetLoadingBarMessage("Wait");
        mask.StartLoadingBar();
        var texts = new List<string>();
        // Takes four samples of the loading text, 0.5 s apart.
        for (float t = 17.1f; t < 19.1f; t += 0.5f) { texts.Add(mask.txtLoading.GetText()); RunTo(t + 0.5f); }
        // The dot count is the text length minus the four letters of "Wait". Each sample adds one
        // dot, wrapping at 4: starting from 2 dots, the samples read 2, 3, 0 and 1.
        int dots = texts[0].Length - 4;
        for (int i = 0; i < 4; i++) Assert.Equal("Wait" + new string('.', (dots + i) % 4), texts[i]);

        CloudObj cloud = mask.cloudObjController.clouds[0];
        mask.ShowCloud(true);
        // ShowCloud starts each cloud from its saved point and moves it one step at speed 8 right
        // away.
        Assert.Equal(8f, (cloud.prevPoint - cloud.tranSelf.anchoredPosition).magnitude, 3); // from its saved point, one step at speed 8
        RunTo(20f);
        Vector2 p = cloud.tranSelf.anchoredPosition;
        // By 20 s, cloud 0 has moved left past −200 and up past 300.
        Assert.True(p.x < -200f && p.y > 300f);                      // drifts outward
        mask.ShowCloud(false);
        // After ShowCloud(false) the cloud layer stays active until between 24.8 and 25.2 s, and
        // after that the clouds stop moving.
        RunTo(24.8f);
        Assert.True(mask.tranCloud.gameObject.activeSelf);
        RunTo(25.2f);
        Assert.False(mask.tranCloud.gameObject.activeSelf);
        Vector2 stopped = cloud.tranSelf.anchoredPosition;
        RunTo(26f);
        Assert.Equal(stopped, cloud.tranSelf.anchoredPosition);

        // The payment mask is a separate overlay, shown and hidden on request.
        mask.ShowPaymentMask(true);
        Assert.True(mask.tranPaymentMask.gameObject.activeSelf);
        mask.ShowPaymentMask(false);
        Assert.False(mask.tranPaymentMask.gameObject.activeSelf);
        NoExceptions();
    }
}
