// The host's scene builders: Register() hands SceneManager the code that builds each scene's objects.
// The tests use the same builders, so jobs run through the objects as the program joins them.
// Builders only make objects and set the fields each component reads, as a saved Unity scene does;
// row and tile prefabs are made with PlayerLoop.MakePrefab so Instantiate gives live copies.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Static builder set with no state of its own: each method either wires a scene into SceneManager
/// or creates GameObjects, adds components and fills their public fields, so the components start
/// with their references already set. Prefab builders return detached objects; the other Build
/// methods attach live objects under the roots they are given.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The registration key and the load key for the start screen; Register and Start both read
    /// this constant, so the name LoadScene asks for is the name that was registered.
    /// </summary>
    public const string FIRST_SCENE = "FirstScene";

    /// <summary>Registers the scene builders.</summary>
    public static void Register()
    {
        // Each call pairs a scene name with the method that builds it; the main scene uses
        // GameConfig.MAIN_SCREEN, so code that loads the main scene by that constant reaches
        // BuildMainScene.
        SceneManager.RegisterScene(FIRST_SCENE, BuildFirstScene);
        SceneManager.RegisterScene(GameConfig.MAIN_SCREEN, BuildMainScene);
    }

    /// <summary>Registers the builders and loads the first scene (built on the next frame).</summary>
    public static void Start()
    {
        // Registration must come first: LoadScene looks the name up among the registered builders,
        // so loading before Register would find no builder for FIRST_SCENE.
        Register();
        SceneManager.LoadScene(FIRST_SCENE);
    }

    //---------------------------------------------------------------- first scene
    static void BuildFirstScene()
    {
        // CreateUI gives the root a RectTransform, which the Node-built children below need for
        // their UI layout.
        GameObject root = GameObject.CreateUI("FirstSceneView");
        // 750 by 1334 is the portrait layout size the canvas scales from; the main scene's canvas
        // uses the same value, so both screens scale alike.
        root.AddComponent<CanvasScaler>().referenceResolution = new Vector2(750f, 1334f);

        FirstSceneView view = root.AddComponent<FirstSceneView>();
        // The canvas group sits on the same root as the view, so fading it covers the whole start
        // screen.
        view.canvsGroup = root.AddComponent<CanvasGroup>();
        view.imgBG = Img("BG", root.transform);
        view.tranLogo = Node("Logo", root.transform);
        // MainPage starts inactive and the loading bar is its child, so the bar stays hidden until
        // MainPage is activated.
        view.tranMainPage = Node("MainPage", root.transform, false);
        view.imgLoadingBar = Img("LoadingBar", view.tranMainPage);
        // A fill of zero makes the bar start empty.
        view.imgLoadingBar.fillAmount = 0f;
        // Two colours, white first and a light blue second, held by the view as an array.
        view.bgColor = new[] { new Color(1f, 1f, 1f, 1f), new Color(0.35f, 0.7f, 0.95f, 1f) };
        view.gameDataChecker = root.AddComponent<GameData_Checker>();
        // The message text starts inactive directly under the root.
        view.txtMsg = Comp<TMPro.TextMeshProUGUI>("Msg", root.transform, false);
    }

    //---------------------------------------------------------------- main scene
    static void BuildMainScene()
    {
        // These two controllers each get their own root object rather than sitting on the
        // Controllers object built later.
        new GameObject("GameController").AddComponent<GameController>();
        new GameObject("MissionListController").AddComponent<MissionListController>();

        // The camera is made first because BuildWorld and BuildBackground take it as an argument
        // and BuildTestMessage takes its CameraMove component; building those earlier would leave
        // them without it.
        Camera camera = BuildCamera();
        BuildControllers();
        BuildWorld(camera);
        BuildBackground(camera);
        BuildBattleGround();

        // One canvas holds all main-scene UI; its scaler is passed on so the tip and icon builders
        // can store the same scaler.
        GameObject canvas = GameObject.CreateUI("Canvas");
        CanvasScaler scaler = canvas.AddComponent<CanvasScaler>();
        scaler.referenceResolution = new Vector2(750f, 1334f);

        // The HUD is added to the canvas first, so the adventure UI, tutorial and test message
        // come after it as siblings and draw above it in Unity's UI order.
        BuildMainGame2DUI(canvas.transform, scaler);
        BuildAdventure2DUI(canvas.transform);
        BuildTutorial(canvas.transform);
        BuildTestMessage(canvas.transform, camera.GetComponent<CameraMove>());
    }

    static Camera BuildCamera()
    {
        GameObject go = new GameObject("Main Camera");
        // The MainCamera tag is what Camera.main looks up, so code using Camera.main gets this
        // camera.
        go.tag = "MainCamera";
        // A z of -10 puts the camera in front of the world objects, which this builder leaves at z
        // 0.
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera camera = go.AddComponent<Camera>();
        // Half the visible height in world units when the camera is orthographic: 5 gives a view
        // 10 units tall.
        camera.orthographicSize = 5f;
        // CameraMove is handed the camera it works on directly instead of finding it.
        go.AddComponent<CameraMove>().mainCamera = camera;
        return camera;
    }

    static void BuildControllers()
    {
        GameObject go = new GameObject("Controllers");
        // These components share one GameObject, so a GetComponent on any of them reaches the
        // others.
        go.AddComponent<GameManager>();
        go.AddComponent<WorkerController>();
        go.AddComponent<GameStartUpManager>();
        go.AddComponent<GameData_LuckDrop>();

        // SoundController gets two separate AudioSources on child objects, one for music and one
        // for effects, so an effect can play while the music keeps its own source.
        SoundController sound = go.AddComponent<SoundController>();
        sound.bgMusicSource = new GameObject("BGMusic").AddComponent<AudioSource>();
        sound.bgMusicSource.transform.SetParent(go.transform);
        // Only the music source is set to loop; the effects source keeps the default of not
        // looping.
        sound.bgMusicSource.loop = true;
        sound.soundSource = new GameObject("Sound").AddComponent<AudioSource>();
        sound.soundSource.transform.SetParent(go.transform);
        // Enum.GetNames lists names in order of their values, so slot i holds the clip named after
        // the i-th enum value; with values 0, 1, 2 and so on, indexing by the enum value reaches
        // its own clip. A file missing from Resources leaves null in that slot.
        sound.bgClips = Clips("Sound/BG/", Enum.GetNames(typeof(SoundController.BGClipIndex)));
        sound.clips = Clips("Sound/", Enum.GetNames(typeof(SoundController.ClipIndex)));
    }

    //---------------------------------------------------------------- world
    static void BuildWorld(Camera _camera)
    {
        // World root; the four controllers sit on it and their layers are its children.
        GameObject world = new GameObject("World");

        FloorController floorController = world.AddComponent<FloorController>();
        // Two separate floor layers, one for normal floors and one for war floors, both direct
        // children of World.
        floorController.tranFloorBoxLayer = Child("FloorBoxLayer", world.transform);
        floorController.tranWarFloorBoxLayer = Child("WarFloorBoxLayer", world.transform);
        // The floor box prefab is detached from the scene, so its copies go under whichever layer
        // the controller picks.
        floorController.floorBoxObj = FloorBoxPrefab();

        ActorController actorController = world.AddComponent<ActorController>();
        actorController.tranActorLayer = Child("ActorLayer", world.transform);
        // The actor layer is offset by (-2, -1) from World, so anything placed at a local position
        // under it is shifted by that much in the world.
        actorController.tranActorLayer.position = new Vector3(-2f, -1f, 0f);
        actorController.tranWarActorLayer = Child("WarActorLayer", world.transform);
        actorController.actorObj = ActorPrefab("Actor");
        actorController.warActorObj = ActorPrefab("WarActor");

        AdventureFloorController advFloor = world.AddComponent<AdventureFloorController>();
        // The adventure content starts inactive, so its floor layer and the three floors under it
        // stay inactive in the hierarchy until tranContent is turned on.
        advFloor.tranContent = Child("AdventureWorld", world.transform, false);
        advFloor.tranFloorLayer = Child("FloorLayer", advFloor.tranContent);
        // Three floor slots named AdventureFloor_0 to AdventureFloor_2; no field holds them, so
        // they are reached as children of tranFloorLayer.
        for (int i = 0; i < 3; i++) Child("AdventureFloor_" + i, advFloor.tranFloorLayer);

        AdventureBattleController advBattle = world.AddComponent<AdventureBattleController>();
        // The battle room also starts inactive.
        advBattle.tranContent = Child("BattleRoom", world.transform, false);
        // Entry 0 copies the camera's background colour as it is at build time, so choosing index
        // 0 gives back the camera's starting colour; entries 1 to 3 are fixed colours.
        advBattle.bgColors = new[] { _camera.backgroundColor, new Color(0.55f, 0.8f, 1f, 1f), new Color(0.25f, 0.45f, 0.3f, 1f), new Color(0.3f, 0.15f, 0.15f, 1f) };
    }

    static GameObject FloorBoxPrefab()
    {
        GameObject go = new GameObject("FloorBox");
        // FloorBox holds a reference to each part made below; the floor and the building each get
        // their logic component and their SpriteRenderer on the same child.
        FloorBox floorBox = go.AddComponent<FloorBox>();

        GameObject floor = Child("Floor", go.transform).gameObject;
        floorBox.floor = floor.AddComponent<Floor>();
        floorBox.sprFloor = floor.AddComponent<SpriteRenderer>();

        GameObject building = Child("Building", go.transform).gameObject;
        floorBox.building = building.AddComponent<Building>();
        floorBox.sprBuilding = building.AddComponent<SpriteRenderer>();

        floorBox.txtLevel = Font("Level", go.transform);
        floorBox.tranSitPoint = Child("SitPoint", go.transform);
        // The sit point is half a unit below the box's origin.
        floorBox.tranSitPoint.localPosition = new Vector3(0f, -0.5f, 0f);
        // Both marks start inactive, so a fresh copy shows neither.
        floorBox.objLockMark = Child("LockMark", go.transform, false).gameObject;
        floorBox.objHoldMark = Child("HoldMark", go.transform, false).gameObject;
        // The prefab is made after every child is attached, so it carries the whole tree with its
        // fields wired.
        return PlayerLoop.MakePrefab(go);
    }

    static GameObject ActorPrefab(string _name)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<SpriteRenderer>();
        // ActorObject reaches the Animation through Actor3DAnimation: anim3D points at the
        // component on the same object, whose anim field points at the Animation beside it.
        Actor3DAnimation anim = go.AddComponent<Actor3DAnimation>();
        anim.anim = go.AddComponent<Animation>();
        go.AddComponent<ActorObject>().anim3D = anim;
        // One builder serves both the normal and the war actor, which differ only in name.
        return PlayerLoop.MakePrefab(go);
    }

    //---------------------------------------------------------------- battle ground
    /// <summary>The army (ArmyBG), the battle sounds and the battle ground: 20 land slots, the figure and
    /// tile prefabs, the army and enemy areas, the pulse effects and the smoke, star and throw effects.</summary>
    static void BuildBattleGround()
    {
        GameObject root = new GameObject("BattleGround");
        // ArmyBG, SoundForBattle and BattleGroundScript share the root, so each can reach the
        // others by GetComponent.
        root.AddComponent<ArmyBG>();
        SoundForBattle sound = root.AddComponent<SoundForBattle>();
        // Each battle sound gets its own child object with its own AudioSource, so the win sound
        // and the march can play at the same time.
        sound.BattleInWin_AS = Child("BattleInWin", root.transform).gameObject.AddComponent<AudioSource>();
        sound.March_AS = Child("March", root.transform).gameObject.AddComponent<AudioSource>();

        BattleGroundScript ground = root.AddComponent<BattleGroundScript>();
        // The dice, land, army, areas and effects are all put under Movable, so moving that one
        // transform shifts them together.
        Transform movable = Child("Movable", root.transform);
        ground.Movable = movable.gameObject;
        ground.diceThrower = Child("DiceThrower", movable).gameObject.AddComponent<DiceThrower>();
        // A one-element array holding the AudioSource on the dice thrower's own object.
        ground.DiceAudio = new[] { ground.diceThrower.gameObject.AddComponent<AudioSource>() };
        ground.Land = Child("Land", movable);
        // BattleFloorScript's FloorImage is the SpriteChooser on the same Land object.
        ground.Land.gameObject.AddComponent<BattleFloorScript>().FloorImage = ground.Land.gameObject.AddComponent<SpriteChooser>();
        // Twenty land slots, laid out below as a grid five wide and four high.
        ground.TheLand = new GameObject[20];
        for (int i = 0; i < ground.TheLand.Length; i++)
        {
            ground.TheLand[i] = Child("Land_" + i, ground.Land).gameObject;
            // The column is i % 5 shifted by -2 and the row is 2 minus the integer i / 5: slot 0
            // sits at (-2, 2), slot 7 at (0, 1), slot 19 at (2, -1). The division happens on
            // integers before the float subtraction, so rows step by whole units.
            ground.TheLand[i].transform.localPosition = new Vector3(i % 5 - 2f, 2f - i / 5, 0f);
        }
        // The tile prefab: FloorBoxP holds the floor SpriteRenderer on its own object and the
        // building SpriteRenderer on a child.
        GameObject tile = new GameObject("FloorBoxP");
        FloorBoxP floorBoxP = tile.AddComponent<FloorBoxP>();
        floorBoxP.floorRenderer = tile.AddComponent<SpriteRenderer>();
        floorBoxP.buildingRenderer = Child("Building", tile.transform).gameObject.AddComponent<SpriteRenderer>();
        ground.FloorBox_pf = PlayerLoop.MakePrefab(tile);

        // Two soldier models and three enemy models, each a detached prefab; the same arrays are
        // shared by the battle man prefab and both throw prefabs.
        GameObject[] men = { BattleModel("Man_0"), BattleModel("Man_1") };
        GameObject[] enemies = { BattleModel("Enemy_0"), BattleModel("Enemy_1"), BattleModel("Enemy_2") };
        ground.Army = Child("Army", movable);
        // The army area is centred at (-3, -1.5) and the enemy area at (3, 1.5), diamonds on
        // opposite sides of Movable's origin.
        ground.BattleMan_pf = BattleManPrefab("BattleMan", men, enemies, Area("ArmyArea", movable, -3f), Area("EnemyArea", movable, 3f));
        // Two MoMoMoMo objects directly under Movable.
        ground.TheMoMo = new[] { Child("MoMo_0", movable).gameObject.AddComponent<MoMoMoMo>(), Child("MoMo_1", movable).gameObject.AddComponent<MoMoMoMo>() };

        SmokeStarFlyer flyer = Child("SmokeStarFlyer", movable).gameObject.AddComponent<SmokeStarFlyer>();
        // Smoke and Star are made as children of the flyer without MakePrefab, so they sit in the
        // scene under it, each with only a SpriteRenderer.
        flyer.Smoke_pf = Child("Smoke", flyer.transform).gameObject;
        flyer.Smoke_pf.AddComponent<SpriteRenderer>();
        flyer.Star_pf = Child("Star", flyer.transform).gameObject;
        flyer.Star_pf.AddComponent<SpriteRenderer>();
        // With x 0 the DieSpwan diamond is centred on the flyer itself.
        flyer.DieSpwan = Area("DieSpwan", flyer.transform, 0f);
        // The thrown figure is picked with PickEnemy, so the army throw lists the army models there.
        flyer.Throw_army = BattleManPrefab("Throw_army", men, men, null, null);
        // Throw_enemy keeps the usual split, soldiers in TheMan and enemies in TheEnemy; both
        // throw prefabs leave their two area fields null.
        flyer.Throw_enemy = BattleManPrefab("Throw_enemy", men, enemies, null, null);
        ground.smokeStarFlyer = flyer;
    }

    /// <summary>A diamond-shaped area 4 wide and 2 high, centred at (x, x/2).</summary>
    static PolygonCollider2D Area(string _name, Transform _parent, float _x)
    {
        // The collider sits on its own child of the parent, so the position set next moves only
        // this area.
        PolygonCollider2D area = Child(_name, _parent).gameObject.AddComponent<PolygonCollider2D>();
        // The centre climbs half a unit for each unit of x: x -3 gives (-3, -1.5), x 3 gives (3,
        // 1.5) and x 0 gives the parent's origin.
        area.transform.localPosition = new Vector3(_x, _x / 2f, 0f);
        // The points are in the child's local space: left, bottom, right, top.
        area.points = new[] { new Vector2(-2f, 0f), new Vector2(0f, -1f), new Vector2(2f, 0f), new Vector2(0f, 1f) };
        return area;
    }

    static GameObject BattleManPrefab(string _name, GameObject[] _men, GameObject[] _enemies, PolygonCollider2D _armyArea, PolygonCollider2D _enemyArea)
    {
        // The script is the root of its own detached object; arrays are reference types, so
        // prefabs given the same array share the same model list.
        BattleManScript man = new GameObject(_name).AddComponent<BattleManScript>();
        man.TheMan = _men;
        man.TheEnemy = _enemies;
        man.PolyColl_army = _armyArea;
        man.PolyColl_enemy = _enemyArea;
        // The prefab wraps the script's own GameObject.
        return PlayerLoop.MakePrefab(man.gameObject);
    }

    /// <summary>A soldier or monster model with its animations.</summary>
    static GameObject BattleModel(string _name)
    {
        GameObject go = new GameObject(_name);
        go.AddComponent<SpriteRenderer>();
        // Actor3DAnimation gets the Animation on the same object, as in ActorPrefab, but no
        // ActorObject is added.
        go.AddComponent<Actor3DAnimation>().anim = go.AddComponent<Animation>();
        return PlayerLoop.MakePrefab(go);
    }

    //---------------------------------------------------------------- main HUD
    static void BuildMainGame2DUI(Transform _canvas, CanvasScaler _scaler)
    {
        // The HUD root is active; each box below sets its own starting visibility.
        Transform root = Node("MainGame2DUI", _canvas);
        MainGame2DUI ui = root.gameObject.AddComponent<MainGame2DUI>();

        ui.tranMainPage = Node("MainPage", root);
        // DefaultButton holds the shop, mission and store bars, so deactivating it hides all
        // three.
        ui.tranDefaultButton = Node("DefaultButton", ui.tranMainPage);
        ui.shopBar = BuildShopBar(ui.tranDefaultButton);
        ui.missionBar = BuildMissionBar(ui.tranDefaultButton);
        ui.storeBar = BuildStoreBar(ui.tranDefaultButton);
        ui.actorInforBox = BuildActorInforBox(ui.tranMainPage);
        // SubInforBox is made inline and kept by no field; only its Defence text is stored.
        ui.txtDefence = Font("Defence", Node("SubInforBox", ui.tranMainPage));

        // MainInforBox starts inactive.
        ui.tranMainInforBox = Node("MainInforBox", root, false);
        ui.mainBuildingBox = BuildMainBuildingBox(root);
        ui.missionRequireListBox = BuildMissionRequireListBox(root);
        ui.giftPackageBox = BuildGiftPackageBox(root);
        // These two fill several ui fields each, so they take ui instead of returning one
        // component.
        BuildMissionListBox(ui, root);
        BuildStoreList(ui, root);
        ui.workingTimeBox = BuildWorkingTimeBox(root);
        // No HUD field refers to the buy-floor, delete-building and show-actor boxes; they live
        // only as objects under the root.
        BuildBuyFloorBox(root);
        BuildDeleteBuildingBox(root);
        BuildShowActorBox(root);

        // The level-up and touch message boxes start hidden, with their texts and icon inside.
        ui.tranLevelUpBox = Node("LevelUpBox", root, false);
        ui.txtLevelUp = Font("Level", ui.tranLevelUpBox);
        ui.tranTouchMsgBox = Node("TouchMsgBox", root, false);
        ui.txtTouchMsg = Font("Msg", ui.tranTouchMsgBox);
        ui.imgTouchMsg = Img("Icon", ui.tranTouchMsgBox);

        ui.tranTilpLayer = Node("TilpLayer", root);
        // Two tip prefabs, the second with an extra Item image; both keep the canvas scaler.
        ui.tilpObj = TilpPrefab("TilpObj", _scaler, false);
        ui.tilpItemObj = TilpPrefab("TilpItemObj", _scaler, true);
        // One builder makes two prefabs that differ only in name.
        ui.subObjItem = SubObjItemPrefab("SubObjItem");
        ui.levelUpObj = SubObjItemPrefab("LevelUpObj");

        // Built after actorInforBox, storeBar and txtDefence are set, because BuildIconEmitter
        // reads their objects as targets; moving this call earlier would read unset fields.
        ui.iconEmitter = BuildIconEmitter(root, _scaler, ui);
        ui.errorMsgBox = BuildErrorMsgBox(root);
        ui.gameMask = BuildGameMask(root);
    }

    static ShopBar2DUI BuildShopBar(Transform _parent)
    {
        Transform self = Node("ShopBar", _parent);
        ShopBar2DUI bar = self.gameObject.AddComponent<ShopBar2DUI>();
        bar.btnShop = Btn("Shop", self);
        // NewMark is a hidden child of the shop button itself.
        bar.tranNewMark = Node("NewMark", bar.btnShop.transform, false);
        return bar;
    }

    static MissionBar2DUI BuildMissionBar(Transform _parent)
    {
        Transform self = Node("MissionBar", _parent);
        MissionBar2DUI bar = self.gameObject.AddComponent<MissionBar2DUI>();
        bar.tranContent = Node("Content", self);
        // MissionBox with a null parent makes a root object, which becomes the prefab; the pop-up
        // box below is a separate live box under PopUp.
        bar.missionBoxObj = PlayerLoop.MakePrefab(MissionBox("MissionBoxObj", null).gameObject);
        // PopUp starts hidden, so the pop-up box inside it is hidden with it.
        bar.tranPopUp = Node("PopUp", self, false);
        bar.popUpBox = MissionBox("PopUpMissionBox", bar.tranPopUp);
        return bar;
    }

    static MissionBoxObj MissionBox(string _name, Transform _parent)
    {
        Transform self = Node(_name, _parent);
        MissionBoxObj box = self.gameObject.AddComponent<MissionBoxObj>();
        // tranSelf and rectSize point at the same object; the casts to RectTransform hold because
        // Node builds UI objects.
        box.tranSelf = self;
        box.tranChild = (RectTransform)Node("Child", self);
        box.rectSize = (RectTransform)self;
        box.imgIcon = Img("Icon", box.tranChild);
        box.imgFinish = Img("Finish", box.tranChild, false);
        box.imgNew = Img("New", box.tranChild, false);
        // The icon, both marks and the button sit under Child, not under the box root.
        box.btnClick = Btn("Button", box.tranChild);
        return box;
    }

    static StoreBar2DUI BuildStoreBar(Transform _parent)
    {
        Transform self = Node("StoreBar", _parent);
        StoreBar2DUI bar = self.gameObject.AddComponent<StoreBar2DUI>();
        bar.tranMain = self;
        bar.tranPointX = (RectTransform)Node("PointX", self);
        // The anchor point sits 150 units left of the bar.
        bar.tranPointX.anchoredPosition3D = new Vector3(-150f, 0f, 0f);
        bar.tranIdel = Node("Idel", bar.tranPointX);
        bar.tranSelected = Node("Selected", bar.tranPointX);
        bar.btnStorage = Btn("Storage", bar.tranPointX);
        bar.imgBtnIcon = Img("Arrow", bar.btnStorage.transform);
        bar.boxBGs = new List<RectTransform>();
        // Four background rows stacked upward 110 apart: row 0 at y 0, row 3 at y 330.
        for (int i = 0; i < 4; i++)
        {
            RectTransform bg = (RectTransform)Node("BoxBG_" + i, bar.tranPointX);
            bg.anchoredPosition = new Vector2(0f, i * 110f);
            bar.boxBGs.Add(bg);
        }
        bar.storeBox = StoreBoxPrefab();

        // The select box starts hidden; its scroll view's content is the List node, so rows placed
        // under tranSelectList scroll inside it.
        bar.tranSelectBox = Node("SelectBox", self, false);
        bar.tranScrollView = Node("ScrollView", bar.tranSelectBox);
        bar.selectBoxScrollRect = bar.tranScrollView.gameObject.AddComponent<ScrollRect>();
        bar.tranSelectList = Node("List", bar.tranScrollView);
        bar.selectBoxScrollRect.content = (RectTransform)bar.tranSelectList;
        // The list starts empty; the row prefab beside it is built from a root ResRow.
        bar.itemObjs = new List<ResTypeAndValueRowObj>();
        bar.itemObj = PlayerLoop.MakePrefab(ResRow("ItemRow", null).gameObject);
        return bar;
    }

    static GameObject StoreBoxPrefab()
    {
        // A null parent leaves the box at the root until MakePrefab takes it.
        Transform self = Node("StoreBox", null);
        StoreBox2DUI box = self.gameObject.AddComponent<StoreBox2DUI>();
        box.btnClick = Btn("Button", self);
        box.imgIcon = Img("Icon", self);
        box.imgBGBox = Img("BGBox", self);
        box.txtValue = Font("Value", self);
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static ActorInforBox2DUI BuildActorInforBox(Transform _parent)
    {
        Transform self = Node("ActorInforBox", _parent);
        ActorInforBox2DUI box = self.gameObject.AddComponent<ActorInforBox2DUI>();
        box.txtCoin = Font("Coin", self);
        box.txtGem = Font("Gem", self);
        box.txtLevel = Font("Level", self);
        box.txtActor = Font("Actor", self);
        // The sell list starts hidden, sellButtons starts empty and buyCoinButtonObj is a detached
        // prefab.
        box.tranSellList = Node("SellList", self, false);
        box.tranSellContent = Node("Content", box.tranSellList);
        box.sellButtons = new List<BuyCoinButtonObj>();
        box.buyCoinButtonObj = BuyCoinButtonPrefab();
        return box;
    }

    static GameObject BuyCoinButtonPrefab()
    {
        Transform self = Node("BuyCoinButtonObj", null);
        BuyCoinButtonObj obj = self.gameObject.AddComponent<BuyCoinButtonObj>();
        obj.tranSelf = self;
        // The button, icon and both texts sit under Child rather than under the root.
        obj.tranChild = (RectTransform)Node("Child", self);
        obj.btnClick = Btn("Button", obj.tranChild);
        obj.imgIcon = Img("Icon", obj.tranChild);
        obj.txtCount = Font("Count", obj.tranChild);
        obj.txtDollar = Font("Dollar", obj.tranChild);
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static MainBuildingBox2DUI BuildMainBuildingBox(Transform _parent)
    {
        Transform holder = Node("MainBuildingBox", _parent);
        MainBuildingBox2DUI box = holder.gameObject.AddComponent<MainBuildingBox2DUI>();
        // tranSelf is the Panel child, not the holder that carries the component.
        box.tranSelf = Node("Panel", holder);
        box.scrollRect = Node("ScrollView", box.tranSelf).gameObject.AddComponent<ScrollRect>();
        box.tranContent = Node("Content", box.scrollRect.transform);
        // Content is set as the ScrollRect's content, so it is what scrolls.
        box.scrollRect.content = (RectTransform)box.tranContent;
        box.sellDatas = new List<SellListData>();
        box.buildingBoxObjs = new List<BuyBuildingBoxObj>();
        box.buyBuildingBoxObj = BuyBuildingBoxPrefab();
        return box;
    }

    static GameObject BuyBuildingBoxPrefab()
    {
        Transform self = Node("BuyBuildingBoxObj", null);
        BuyBuildingBoxObj obj = self.gameObject.AddComponent<BuyBuildingBoxObj>();
        obj.tranSelf = self;
        obj.imgBG = Img("BG", self);
        obj.tranMask = (RectTransform)Node("Mask", self);
        // The mask is 200 by 160 and frames the building image inside it.
        obj.tranMask.sizeDelta = new Vector2(200f, 160f);
        obj.imgBuilding = Img("Building", obj.tranMask);
        // tranBuilding is the same image's RectTransform, stored so it needs no GetComponent
        // later.
        obj.tranBuilding = obj.imgBuilding.rectTransform;
        obj.imgNew = Img("New", self, false);
        obj.txtName = Font("Name", self);
        obj.txtMaxCount = Font("MaxCount", self);
        // imgMask holds a Transform, the hidden CountMask node.
        obj.imgMask = Node("CountMask", self, false);
        obj.tranNewBuilding = Node("NewBuilding", self, false);

        obj.tranCoinVals = new List<Transform>();
        obj.imgCoins = new List<Image>();
        obj.txtCounts = new List<MainFont>();
        // Four coin slots, each with its own coin image and count text, kept in three parallel
        // lists so index i in each refers to slot i.
        for (int i = 0; i < 4; i++)
        {
            Transform slot = Node("CoinVal_" + i, self);
            obj.tranCoinVals.Add(slot);
            obj.imgCoins.Add(Img("Coin", slot));
            obj.txtCounts.Add(Font("Count", slot));
        }
        // The single-slot fields alias slot 0, so tranCoinVal1 and tranCoinVals[0] are the same
        // object.
        obj.tranCoinVal1 = obj.tranCoinVals[0];
        obj.imgCoin1 = obj.imgCoins[0];
        obj.txtCount1 = obj.txtCounts[0];

        obj.tranItemIcon = Node("ItemIcon", self, false);
        // The actor, storage, civil and defence markers each start hidden with a count text
        // inside.
        obj.tranActorIcon = Node("ActorIcon", self, false);
        obj.txtActorCount = Font("Count", obj.tranActorIcon);
        obj.tranStorageIcon = Node("StorageIcon", self, false);
        obj.txtStorageCount = Font("Count", obj.tranStorageIcon);
        obj.tranCivil = Node("Civil", self, false);
        obj.txtCivilCount = Font("Count", obj.tranCivil);
        obj.tranDefence = Node("Defence", self, false);
        obj.txtDefenceCount = Font("Count", obj.tranDefence);
        // bgSprite starts as an empty list.
        obj.bgSprite = new List<Sprite>();

        obj.btnBuy = Btn("Buy", self);
        obj.btnInfor = Btn("Infor", self);
        // The lock node starts hidden with the resource icon and count inside.
        obj.tranLock = Node("Lock", self, false);
        obj.imgLockResType = Img("ResType", obj.tranLock);
        obj.txtLockResCount = Font("Count", obj.tranLock);

        // The info box starts hidden; ItemBox, the item text and a close button are inside it.
        obj.tranInforBox = Node("InforBox", self, false);
        obj.tranItemBox = Node("ItemBox", obj.tranInforBox);
        obj.txtItem = Font("Item", obj.tranInforBox);
        obj.btnInforBox = Btn("Close", obj.tranInforBox);
        // The item row is turned into its own prefab before the box itself is.
        obj.itemRowObj = PlayerLoop.MakePrefab(ResRow("ItemRow", null).gameObject);
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static MissionRequireListBox2DUI BuildMissionRequireListBox(Transform _parent)
    {
        Transform holder = Node("MissionRequireListBox", _parent);
        MissionRequireListBox2DUI box = holder.gameObject.AddComponent<MissionRequireListBox2DUI>();
        // tranSelf is the Panel child, and the content rows go under Content inside it.
        box.tranSelf = Node("Panel", holder);
        box.tranContent = Node("Content", box.tranSelf);
        box.requireBoxs = new List<MissionRequireBoxObj>();
        box.missionRequireBoxObj = MissionRequireBoxPrefab();
        return box;
    }

    static GameObject MissionRequireBoxPrefab()
    {
        Transform self = Node("MissionRequireBoxObj", null);
        MissionRequireBoxObj obj = self.gameObject.AddComponent<MissionRequireBoxObj>();
        obj.tranSelf = self;
        obj.tranChild = (RectTransform)Node("Child", self);
        // The Null node starts hidden and holds the empty text; Child holds everything else.
        obj.tranNull = (RectTransform)Node("Null", self, false);
        obj.txtEmpty = Font("Empty", obj.tranNull);
        obj.btnClick = Btn("Button", obj.tranChild);
        obj.imgBG = Img("BG", obj.tranChild);
        obj.imgBarBG = Img("BarBG", obj.tranChild);
        obj.tranMask = (RectTransform)Node("Mask", obj.tranChild);
        // The same 200 by 160 mask as the buy box.
        obj.tranMask.sizeDelta = new Vector2(200f, 160f);
        obj.imgBuilding = Img("Building", obj.tranMask);
        obj.tranBuilding = obj.imgBuilding.rectTransform;
        obj.txtFinish = Font("Finish", obj.tranChild);
        obj.tranRequireLayer = (RectTransform)Node("RequireLayer", obj.tranChild);
        // requireItem is a live row under RequireLayer, while reqItemObject below is a detached
        // prefab row; resObjs starts empty.
        obj.requireItem = ResRow("RequireItem", obj.tranRequireLayer);
        obj.resObjs = new List<ResTypeAndValueRowObj>();
        // A green and a red colour, set beside the success and fail sprite arrays below.
        obj.colorSuccess = new Color(0.4f, 0.8f, 0.3f, 1f);
        obj.colorFail = new Color(0.9f, 0.3f, 0.3f, 1f);
        // Each array holds the BG sprite first and the BarBG sprite second, in the same order for
        // success and fail; a missing sprite loads as null.
        obj.sprSuccess = new[] { Icon("MissionRequire/BG_Success"), Icon("MissionRequire/BarBG_Success") };
        obj.sprFail = new[] { Icon("MissionRequire/BG_Fail"), Icon("MissionRequire/BarBG_Fail") };
        // The field holds the row component rather than its GameObject, taken from the prefab
        // after MakePrefab.
        obj.reqItemObject = PlayerLoop.MakePrefab(ResRow("ReqItemRow", null).gameObject).GetComponent<ResTypeAndValueRowObj>();
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static GiftPackageBox2DUI BuildGiftPackageBox(Transform _parent)
    {
        // The whole gift box starts hidden, and each of its three packages is hidden too, so a
        // package shows only when both it and the box are active.
        Transform self = Node("GiftPackageBox", _parent, false);
        GiftPackageBox2DUI box = self.gameObject.AddComponent<GiftPackageBox2DUI>();
        box.tranSelf = self;
        box.tranPackageBoxs = new List<Transform>();
        for (int i = 0; i < 3; i++) box.tranPackageBoxs.Add(Node("Package_" + i, self, false));
        return box;
    }

    static void BuildMissionListBox(MainGame2DUI _ui, Transform _parent)
    {
        // The list box starts hidden, missionRows starts empty and the row prefab is made below.
        _ui.tranMissionListBox = Node("MissionListBox", _parent, false);
        _ui.tranMissionList = Node("List", _ui.tranMissionListBox);
        _ui.missionRows = new List<MissionListRowObj>();

        // The row is built at the root and then made a prefab; its finish image starts hidden.
        Transform self = Node("MissionListRowObj", null);
        MissionListRowObj row = self.gameObject.AddComponent<MissionListRowObj>();
        row.txtMsg = Font("Msg", self);
        row.rectSize = (RectTransform)self;
        row.btnSearch = Btn("Search", self);
        row.imgFinish = Img("Finish", self, false);
        row.imgBG = Img("BG", self);
        // The three finish fields: a grey text colour, a light grey background colour and the
        // Mission/FinishBG sprite.
        row.colorFinishTxt = new Color(0.5f, 0.5f, 0.5f, 1f);
        row.colorFinishBG = new Color(0.8f, 0.8f, 0.8f, 1f);
        row.sprFinishBG = Icon("Mission/FinishBG");
        _ui.missionListRowObj = PlayerLoop.MakePrefab(self.gameObject);
    }

    static void BuildStoreList(MainGame2DUI _ui, Transform _parent)
    {
        // Unlike most boxes here, the store list starts active.
        _ui.tranStoreList = Node("StoreList", _parent);
        _ui.storeRows = new List<StoreRowObj>();

        Transform self = Node("StoreRowObj", null);
        StoreRowObj row = self.gameObject.AddComponent<StoreRowObj>();
        // A full ResRow is nested inside each store row as its main box.
        row.mainBox = ResRow("MainBox", self);
        row.btnSell = Btn("Sell", self);
        // The sell label is a child of the sell button.
        row.txtSell = Font("Text", row.btnSell.transform);
        _ui.storeRowObj = PlayerLoop.MakePrefab(self.gameObject);
    }

    static WorkingTimeBox BuildWorkingTimeBox(Transform _parent)
    {
        // The holder stays active while its Panel starts hidden.
        Transform holder = Node("WorkingTimeBox", _parent);
        WorkingTimeBox box = holder.gameObject.AddComponent<WorkingTimeBox>();
        box.tranSelf = Node("Panel", holder, false);
        box.rectChild = (RectTransform)Node("Child", box.tranSelf);
        // child is a shorthand for rectChild; every part below sits under it.
        Transform child = box.rectChild;
        box.tranItemLayer = Node("ItemLayer", child);
        box.tranItemLayer2 = Node("ItemLayer2", child);
        box.tranMakeIcon = Node("MakeIcon", child);
        box.tranMakeIcon2 = Node("MakeIcon2", child);
        box.tranTitle_Work = Node("Title_Work", child);
        // The work title is active and the battle title hidden at the start.
        box.tranTitle_Battle = Node("Title_Battle", child, false);
        box.txtTitle = Font("Title", child);
        box.txtStart = Font("Start", child);
        box.txtTime = Font("Time", child);
        box.txtPercent = Font("Percent", child);
        box.imgWorkBar = Img("WorkBar", child);
        // Beside the Image bar there is a RawImage bar on its own node.
        box.rawImgWorkBar = Comp<RawImage>("RawWorkBar", child);
        box.imgBG = Img("BG", child);
        box.btnStart = Btn("Start", child);
        // Scale3DUI sits on the start button and targets that button's own transform.
        box.animBtnStart = box.btnStart.gameObject.AddComponent<Scale3DUI>();
        box.animBtnStart.tranTarget = box.btnStart.transform;
        box.resVal = ResRow("ResVal", child);
        box.workerVal = ResRow("WorkerVal", child);
        // Green, orange and white for the working, warning and free fields.
        box.colorWorking = new Color(0.3f, 0.8f, 0.3f, 1f);
        box.colorWaring = new Color(0.95f, 0.6f, 0.2f, 1f);
        box.colorFree = new Color(1f, 1f, 1f, 1f);
        box.resObjs = new List<ResTypeAndValueRowObj>();
        // The info box starts hidden while its Infor button stays active.
        box.tranInforBox = Node("InforBox", child, false);
        box.txtInfor = Font("Infor", box.tranInforBox);
        box.btnInfor = Btn("Infor", child);
        // resObjs starts empty and the row prefab is detached.
        box.resRowObject = PlayerLoop.MakePrefab(ResRow("ResRow", null).gameObject);
        return box;
    }

    static void BuildBuyFloorBox(Transform _parent)
    {
        Transform holder = Node("BuyFloorBox", _parent);
        BuyFloorBox2DUI box = holder.gameObject.AddComponent<BuyFloorBox2DUI>();
        // Panel starts hidden under an active holder.
        box.tranSelf = Node("Panel", holder, false);
        box.scrollRect = Node("ScrollView", box.tranSelf).gameObject.AddComponent<ScrollRect>();
        box.tranContent = Node("Content", box.scrollRect.transform);
        box.scrollRect.content = (RectTransform)box.tranContent;
        // The sell list, filled as the editor's context menu did before the scene was saved.
        box.InitSellListData();
        box.floorBoxObjs = new List<BuyFloorBoxObj>();
        // Two prefabs from one builder, differing only in name.
        box.buyFloorBoxObj = BuyFloorBoxPrefab("BuyFloorBoxObj");
        box.buyRandomFBObj = BuyFloorBoxPrefab("BuyRandomFBObj");
        // The confirm box is a second hidden panel beside Panel, with its yes and no buttons and
        // their labels under Child.
        box.tranConfirmBox = Node("ConfirmBox", holder, false);
        box.tranChild = Node("Child", box.tranConfirmBox);
        box.tranFloorBox = Node("FloorBox", box.tranChild);
        box.btnYes = Btn("Yes", box.tranChild);
        box.btnNo = Btn("No", box.tranChild);
        box.txtTitle = Font("Title", box.tranChild);
        box.txtBtnYes = Font("Text", box.btnYes.transform);
        box.txtBtnNo = Font("Text", box.btnNo.transform);
    }

    static GameObject BuyFloorBoxPrefab(string _name)
    {
        Transform self = Node(_name, null);
        // tranSelf is the root; the info box and the New image start hidden.
        BuyFloorBoxObj obj = self.gameObject.AddComponent<BuyFloorBoxObj>();
        obj.tranSelf = self;
        obj.tranInforBox = Node("InforBox", self, false);
        obj.imgFloor = Img("Floor", self);
        obj.imgCoin = Img("Coin", self);
        obj.imgNew = Img("New", self, false);
        obj.txtCount = Font("Count", self);
        obj.btnBuy = Btn("Buy", self);
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static void BuildDeleteBuildingBox(Transform _parent)
    {
        // Show toggles only the child, so the holder stays active and the child (with its background) starts hidden.
        Transform self = Node("DeleteBuildingBox", _parent);
        DeleteBuildingBox box = self.gameObject.AddComponent<DeleteBuildingBox>();
        box.tranSelf = self;
        box.tranChild = (RectTransform)Node("Child", self, false);
        // The canvas group is on Child, so fading it covers everything the box shows and leaves
        // the holder untouched.
        box.canvasGroup = box.tranChild.gameObject.AddComponent<CanvasGroup>();
        box.imgBuilding = Img("Building", box.tranChild);
        box.txtTitle = Font("Title", box.tranChild);
        box.btnBG = Btn("BG", box.tranChild);
        box.btnClose = Btn("Close", box.tranChild);
        // Two button bars: the first is active with its coin, count and yes button; the confirm
        // bar starts hidden with its own coin, sell text, count and yes and no buttons.
        box.tranButtonBar = Node("ButtonBar", box.tranChild);
        box.imgCoin = Img("Coin", box.tranButtonBar);
        box.txtCount = Font("Count", box.tranButtonBar);
        box.btnYes = Btn("Yes", box.tranButtonBar);
        box.txtBtnYes = Font("Text", box.btnYes.transform);
        box.tranConfirmBtnBar = Node("ConfirmBtnBar", box.tranChild, false);
        box.imgConfirmCoin = Img("Coin", box.tranConfirmBtnBar);
        box.txtSell = Font("Sell", box.tranConfirmBtnBar);
        box.txtConfirmCount = Font("Count", box.tranConfirmBtnBar);
        box.btnConfirmYes = Btn("Yes", box.tranConfirmBtnBar);
        box.txtBtnConfirmYes = Font("Text", box.btnConfirmYes.transform);
        box.btnConfirmNo = Btn("No", box.tranConfirmBtnBar);
        box.txtBtnConfirmNo = Font("Text", box.btnConfirmNo.transform);
    }

    static void BuildShowActorBox(Transform _parent)
    {
        // The whole actor box starts hidden.
        Transform self = Node("ShowActorBox", _parent, false);
        ShowActorBox2DUI box = self.gameObject.AddComponent<ShowActorBox2DUI>();
        box.imgBG = Img("BG", self);
        box.txtActorCount = Font("ActorCount", self);
        box.scrollRect = Node("ScrollView", self).gameObject.AddComponent<ScrollRect>();
        // Content is cast once and used both as the ScrollRect's content and as tranContent.
        box.tranContent = (RectTransform)Node("Content", box.scrollRect.transform);
        box.scrollRect.content = box.tranContent;
        box.actorBoxObjs = new List<ActorBoxObj>();

        // The actor row is built at the root with name, time and building parts, then made a
        // prefab.
        Transform row = Node("ActorBoxObj", null);
        ActorBoxObj obj = row.gameObject.AddComponent<ActorBoxObj>();
        obj.txtName = Font("Name", row);
        obj.txtTime = Font("Time", row);
        obj.imgBuilding = Img("Building", row);
        box.actorBoxObj = PlayerLoop.MakePrefab(row.gameObject);
    }

    static GameObject TilpPrefab(string _name, CanvasScaler _scaler, bool _withItem)
    {
        Transform self = Node(_name, null);
        TilpObj tilp = self.gameObject.AddComponent<TilpObj>();
        // Each tip copy holds the canvas scaler passed in.
        tilp.canvasScaler = _scaler;
        tilp.tranTilpSelf = (RectTransform)self;
        tilp.tranTilpChild = (RectTransform)Node("Child", self);
        tilp.txtTilpMsg = Font("Msg", tilp.tranTilpChild);
        // Without _withItem, imgItem stays unset on the prefab.
        if (_withItem) tilp.imgItem = Img("Item", tilp.tranTilpChild);
        return PlayerLoop.MakePrefab(self.gameObject);
    }

    static GameObject SubObjItemPrefab(string _name)
    {
        // A world object, not UI: it uses plain transforms from Child and SpriteRenderers instead
        // of Node.
        GameObject go = new GameObject(_name);
        SubObjItem item = go.AddComponent<SubObjItem>();
        item.tranSelf = go.transform;
        item.tranChild = Child("Child", go.transform);
        item.spriteItem = item.tranChild.gameObject.AddComponent<SpriteRenderer>();
        // TextMeshPro is the world-space text component, matching the world object, while UI texts
        // elsewhere use TextMeshProUGUI or Text.
        item.txtCount = Child("Count", item.tranChild).gameObject.AddComponent<TMPro.TextMeshPro>();

        GameObject effect = Child("Effect", go.transform).gameObject;
        item.spriteAnim = effect.AddComponent<SpriteAnim3DUI>();
        item.spriteAnim.spriteRenderer = effect.AddComponent<SpriteRenderer>();
        // Three smoke frames in order, loaded from the icon path; a missing one loads as null.
        item.spriteAnim.sprites = new[] { Icon("Effect/Smoke_0"), Icon("Effect/Smoke_1"), Icon("Effect/Smoke_2") };
        return PlayerLoop.MakePrefab(go);
    }

    static IconEmitter2DUI BuildIconEmitter(Transform _parent, CanvasScaler _scaler, MainGame2DUI _ui)
    {
        Transform self = Node("IconEmitter", _parent);
        IconEmitter2DUI emitter = self.gameObject.AddComponent<IconEmitter2DUI>();
        emitter.canvasScaler = _scaler;
        emitter.PfParent = Node("Icons", self);
        emitter.Marker = (RectTransform)Node("Marker", self);
        // The pick effect is a ParticleSystem on its own node.
        emitter.PICK_PE = Node("PickEffect", self).gameObject.AddComponent<ParticleSystem>();

        // Counters by resource number: each plain resource flies to the counter that shows it.
        emitter.Target = new GameObject[(int)ResourceType.BuildingExp + 1];
        // The array covers each ResourceType value from 0 to BuildingExp. Coins, Gems, Star and
        // Defence point at their own counter texts, so Coins goes to the info box's coin text;
        // every other value in range goes to the storage button.
        for (int i = 0; i < emitter.Target.Length; i++)
        {
            switch ((ResourceType)i)
            {
                case ResourceType.Coins: emitter.Target[i] = _ui.actorInforBox.txtCoin.gameObject; break;
                case ResourceType.Gems: emitter.Target[i] = _ui.actorInforBox.txtGem.gameObject; break;
                case ResourceType.Star: emitter.Target[i] = _ui.actorInforBox.txtLevel.gameObject; break;
                case ResourceType.Defence: emitter.Target[i] = _ui.txtDefence.gameObject; break;
                default: emitter.Target[i] = _ui.storeBar.btnStorage.gameObject; break;
            }
        }
        // TargetIcon is an empty array.
        emitter.TargetIcon = new GameObject[0];

        // The flying icon: an Image with a SpriteChooser wired to it, and a Count child whose
        // legacy Text is wired into SelfCountingLabel_Text.
        Transform icon = Node("PickItem", null);
        Image image = icon.gameObject.AddComponent<Image>();
        icon.gameObject.AddComponent<SpriteChooser>().image = image;
        Transform count = Node("Count", icon);
        count.gameObject.AddComponent<Text>();
        count.gameObject.AddComponent<SelfCountingLabel_Text>().text = count.GetComponent<Text>();
        emitter.Icon_pf = PlayerLoop.MakePrefab(icon.gameObject);
        return emitter;
    }

    static ErrorMsgBox BuildErrorMsgBox(Transform _parent)
    {
        Transform holder = Node("ErrorMsgBox", _parent);
        ErrorMsgBox box = holder.gameObject.AddComponent<ErrorMsgBox>();
        // Panel starts hidden; the close button and tap text are Panel's direct children, while
        // the message, icon, list and yes button sit under Child with its canvas group.
        box.tranSelf = Node("Panel", holder, false);
        box.tranChild = Node("Child", box.tranSelf);
        box.canvasGroup = box.tranChild.gameObject.AddComponent<CanvasGroup>();
        box.txtMsg = Font("Msg", box.tranChild);
        box.btnYes = Btn("Yes", box.tranChild);
        box.txtBtnYes = Font("Text", box.btnYes.transform);
        box.btnClose = Btn("Close", box.tranSelf);
        box.imgIcon = Img("Icon", box.tranChild);
        box.txtTap = Font("Tap", box.tranSelf);
        box.tranMsgList = Node("MsgList", box.tranChild);

        // The message row is built at the root and made a prefab.
        Transform row = Node("MsgRowObj", null);
        MsgRowObj msgRow = row.gameObject.AddComponent<MsgRowObj>();
        msgRow.tranSelf = (RectTransform)row;
        msgRow.tranChild = (RectTransform)Node("Child", row);
        msgRow.txtMsg = Font("Msg", msgRow.tranChild);
        box.msgObj = PlayerLoop.MakePrefab(row.gameObject);
        return box;
    }

    static GameMask2DUI BuildGameMask(Transform _parent)
    {
        Transform self = Node("GameMask", _parent);
        GameMask2DUI mask = self.gameObject.AddComponent<GameMask2DUI>();
        mask.imgMask = Img("Mask", self);
        // The mask image and the loading bar start active.
        mask.tranLoadingBar = Node("LoadingBar", self);
        mask.txtLoading = Font("Loading", mask.tranLoadingBar);

        mask.tranCloud = Node("Cloud", self, false);
        CloudObjController clouds = mask.tranCloud.gameObject.AddComponent<CloudObjController>();
        clouds.clouds = new List<CloudObj>();
        // Four corners, 200 left or right and 300 up or down of the centre.
        Vector2[] points = { new Vector2(-200f, 300f), new Vector2(200f, 300f), new Vector2(-200f, -300f), new Vector2(200f, -300f) };
        for (int i = 0; i < points.Length; i++)
        {
            Transform cloudObj = Node("Cloud_" + i, mask.tranCloud);
            CloudObj cloud = cloudObj.gameObject.AddComponent<CloudObj>();
            cloud.tranSelf = (RectTransform)cloudObj;
            cloud.tranSelf.anchoredPosition = points[i];
            // prevPoint starts equal to the position just set, so each cloud's current and
            // previous points agree at the start.
            cloud.prevPoint = points[i];
            clouds.clouds.Add(cloud);
        }
        mask.cloudObjController = clouds;

        // The payment mask starts hidden with its message inside.
        mask.tranPaymentMask = Node("PaymentMask", self, false);
        mask.txtMsg = Font("Msg", mask.tranPaymentMask);
        return mask;
    }

    static void BuildAdventure2DUI(Transform _canvas)
    {
        Transform self = Node("Adventure2DUI", _canvas);
        Adventure2DUI ui = self.gameObject.AddComponent<Adventure2DUI>();
        // Both adventure panels start hidden under an active root.
        ui.tranAdventureUI = Node("AdventureUI", self, false);
        ui.tranBattleRoomUI = Node("BattleRoomUI", self, false);
    }

    static void BuildTutorial(Transform _canvas)
    {
        Transform self = Node("Tutorial", _canvas);
        TutorialController tutorial = self.gameObject.AddComponent<TutorialController>();
        tutorial.tranTutorial = Node("Panel", self, false);
        // Three step objects, each hidden, under a Panel that is itself hidden.
        tutorial.stepObjects = new GameObject[3];
        for (int i = 0; i < tutorial.stepObjects.Length; i++)
        {
            tutorial.stepObjects[i] = Node("Step_" + i, tutorial.tranTutorial, false).gameObject;
        }
    }

    //---------------------------------------------------------------- day-time background
    /// <summary>The background behind the world: its camera, the hour settings (morning, noon, two of
    /// night), the parallax layers with the sky, sea, hill, cloud and sun renderers, and the art of each time.</summary>
    static void BuildBackground(Camera _camera)
    {
        // Child with a null parent puts BGController at the scene root.
        Transform self = Child("BGController", null);
        BGController bg = self.gameObject.AddComponent<BGController>();
        // The world camera is passed in, while the background gets its own BGCamera on a child.
        bg.camera = _camera;
        bg.gameBG = Part<SpriteRenderer>("GameBG", self);
        bg.bgCamera = Part<Camera>("BGCamera", self);
        // Read as inclusive, the four hour ranges cover 0 to 23 once each; night needs two entries
        // because it wraps past midnight, so hour 2 falls in the last entry and hour 20 in the
        // third.
        bg.bgSettings = new List<BGSetting> {
            new BGSetting { timeState = BGSetting.Time.Morning, timeHead = 5, timeTail = 10, bgColor = new Color(0.6f, 0.85f, 1f, 1f) },
            new BGSetting { timeState = BGSetting.Time.Noon, timeHead = 11, timeTail = 16, bgColor = new Color(0.45f, 0.75f, 1f, 1f) },
            new BGSetting { timeState = BGSetting.Time.Night, timeHead = 17, timeTail = 23, bgColor = new Color(0.15f, 0.15f, 0.35f, 1f) },
            new BGSetting { timeState = BGSetting.Time.Night, timeHead = 0, timeTail = 4, bgColor = new Color(0.1f, 0.1f, 0.25f, 1f) },
        };
        bg.tranWBGSea = Child("Sea", self);
        bg.tranWBGFloor = Child("Floor", self);
        bg.tranWBGHill = Child("Hill", self);
        bg.tranWBGHill2 = Child("Hill2", self);
        bg.tranWBGCloud = Child("Cloud", self);
        bg.skyBGRenderer = Part<MeshRenderer>("Sky", self);
        bg.skyBGRenderer2 = Part<MeshRenderer>("Sky2", self);
        // Both sea renderers sit under the Sea transform.
        bg.seaBGRenderer = Part<MeshRenderer>("Sea", bg.tranWBGSea);
        bg.seaBGRenderer2 = Part<MeshRenderer>("Sea2", bg.tranWBGSea);
        // All three hill renderers are named Hill but live under Hill, Hill2 and Floor.
        bg.hillRenderer = Part<SpriteRenderer>("Hill", bg.tranWBGHill);
        bg.hillRenderer2 = Part<SpriteRenderer>("Hill", bg.tranWBGHill2);
        bg.hillRenderer3 = Part<SpriteRenderer>("Hill", bg.tranWBGFloor);
        // Two clouds in the first list and one in each of the other two, all under Cloud.
        bg.cloudRenderer = new List<SpriteRenderer> { Part<SpriteRenderer>("Cloud_0", bg.tranWBGCloud), Part<SpriteRenderer>("Cloud_1", bg.tranWBGCloud) };
        bg.cloudRenderer2 = new List<SpriteRenderer> { Part<SpriteRenderer>("Cloud2", bg.tranWBGCloud) };
        bg.cloudRenderer3 = new List<SpriteRenderer> { Part<SpriteRenderer>("Cloud3", bg.tranWBGCloud) };
        bg.sunRenderer = Part<SpriteRenderer>("Sun", self);
        bg.sunRenderer2 = Part<SpriteRenderer>("Sun2", self);

        // textures: sky, sky 2, sea 2, sea; sprites: hill, cloud, cloud 3, cloud 2, sun, sun 2
        string[] textures = { "Sky", "Sky2", "Sea2", "Sea" };
        // The order of each name array sets the order of the loaded lists.
        string[] sprites = { "Hill", "Cloud", "Cloud3", "Cloud2", "Sun", "Sun2" };
        // Each time of day loads the same names with its own prefix, so index i means the same
        // layer in the morning, noon and night lists.
        bg.morningTextures = BGArt<Texture>("Morning", textures);
        bg.noonTextures = BGArt<Texture>("Noon", textures);
        bg.nightTextures = BGArt<Texture>("Night", textures);
        bg.morningSprites = BGArt<Sprite>("Morning", sprites);
        bg.noonSprites = BGArt<Sprite>("Noon", sprites);
        bg.nightSprites = BGArt<Sprite>("Night", sprites);
    }

    static T Part<T>(string _name, Transform _parent) where T : Component
    {
        // Makes a world child and adds T to it, returning the component.
        return Child(_name, _parent).gameObject.AddComponent<T>();
    }

    static List<T> BGArt<T>(string _time, string[] _names) where T : UnityEngine.Object
    {
        // Loads BG/time_name for each name in order; ("Noon", "Sea2") loads BG/Noon_Sea2, and a
        // missing asset leaves null at that index.
        return new List<string>(_names).ConvertAll(n => Resources.Load<T>("BG/" + _time + "_" + n));
    }

    //---------------------------------------------------------------- debug log overlay
    static void BuildTestMessage(Transform _canvas, CameraMove _cameraMove)
    {
        Transform self = Node("TestMessage", _canvas);
        TestMessage2DUI test = self.gameObject.AddComponent<TestMessage2DUI>();
        // The panel starts hidden; the overlay keeps the CameraMove from the main camera.
        test.tranSelf = Node("Panel", self, false);
        test.txtMsg = Font("Msg", test.tranSelf);
        test.cameraMove = _cameraMove;
    }

    //---------------------------------------------------------------- shared rows
    static ResTypeAndValueRowObj ResRow(string _name, Transform _parent)
    {
        // The shared row layout; callers pass null to get a root row for MakePrefab, or a parent
        // to get a live row.
        Transform self = Node(_name, _parent);
        ResTypeAndValueRowObj row = self.gameObject.AddComponent<ResTypeAndValueRowObj>();
        row.tranSelf = self;
        row.imgBG = Img("BG", self);
        row.imgIcon = Img("Icon", self);
        row.txtInfor = Font("Infor", self);
        row.btnClick = Btn("Button", self);
        // NameBox starts hidden with the name text inside.
        row.tranNameBox = Node("NameBox", self, false);
        row.txtName = Font("Name", row.tranNameBox);
        return row;
    }

    //---------------------------------------------------------------- object helpers
    /// <summary>A UI object (RectTransform) under the parent.</summary>
    static Transform Node(string _name, Transform _parent, bool _active = true)
    {
        // CreateUI gives the object a RectTransform, which is why callers can cast Node results to
        // RectTransform.
        GameObject go = GameObject.CreateUI(_name);
        // With worldPositionStays false the new object keeps its local values, so it lands at its
        // parent's origin; with a null parent it stays at the root.
        if (_parent != null) go.transform.SetParent(_parent, false);
        // This sets the object's own active flag; under an inactive parent it stays hidden in the
        // hierarchy even when the flag is true.
        go.SetActive(_active);
        return go.transform;
    }

    static T Comp<T>(string _name, Transform _parent, bool _active = true) where T : Component
    {
        // Node plus one component; returns the component, not the transform.
        return Node(_name, _parent, _active).gameObject.AddComponent<T>();
    }

    static Image Img(string _name, Transform _parent, bool _active = true)
    {
        return Comp<Image>(_name, _parent, _active);
    }

    static Button Btn(string _name, Transform _parent)
    {
        Transform self = Node(_name, _parent);
        // The Image is added before the Button, so the button has a graphic on the same object.
        self.gameObject.AddComponent<Image>();
        return self.gameObject.AddComponent<Button>();
    }

    /// <summary>A UI Text with the game's MainFont on it.</summary>
    static MainFont Font(string _name, Transform _parent)
    {
        // MainFont sits beside the Text and holds it in its text field.
        Text text = Comp<Text>(_name, _parent);
        MainFont font = text.gameObject.AddComponent<MainFont>();
        font.text = text;
        return font;
    }

    /// <summary>A world object (plain Transform) under the parent.</summary>
    static Transform Child(string _name, Transform _parent, bool _active = true)
    {
        // A plain GameObject has a Transform, not a RectTransform, so Child results cannot be cast
        // to RectTransform.
        GameObject go = new GameObject(_name);
        // SetParent accepts null, which leaves the object at the scene root.
        go.transform.SetParent(_parent, false);
        go.SetActive(_active);
        return go.transform;
    }

    static Sprite Icon(string _path)
    {
        // The path is IconLoader.ICON_PATH joined directly to the given path, with no separator
        // added here.
        return Resources.Load<Sprite>(IconLoader.ICON_PATH + _path);
    }

    static AudioClip[] Clips(string _folder, string[] _names)
    {
        AudioClip[] clips = new AudioClip[_names.Length];
        // One clip per name, in name order; Resources.Load returns null for a missing clip, and
        // that null stays in its slot.
        for (int i = 0; i < _names.Length; i++) clips[i] = Resources.Load<AudioClip>(_folder + _names[i]);
        return clips;
    }
}
