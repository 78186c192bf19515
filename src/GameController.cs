/*
 * Runs game startup as a persistent singleton. It collects the other controllers' singletons,
 * shows a loading mask and stamps first-run account times. A coroutine then builds the floor
 * boxes, waits up to about a minute for them, creates actors, reveals the main UI, saves the
 * profile, and may start the tutorial or a first gift box. worldArea is the shared state that
 * picks the floor and actor setup, the UI and camera mode that SetWorldArea applies, and the
 * controller that GetLayerValue reads.
 */
using UnityEngine;
using System.Collections;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Static singleton slot; Instance returns null until the first Awake fills it.
    /// </summary>
    public static GameController gameController = null;

    [Header("Controller")]
    public FloorController floorController;
    public AdventureFloorController advFloorController;
    public AdventureBattleController advBattleController;
    public ActorController actorController;
    public WorkerController workController;
    public MainGame2DUI mainGame2DUI;
    public MissionListController missionListController;
    public TutorialController tutorialController;

    [Header("Setting")]
    public WorldArea worldArea = WorldArea.MainWorld;
    public bool PlayTutorial = true;

    /// <summary>
    /// The first instance claims the slot and is kept across scene loads; any later copy destroys
    /// its whole GameObject, so only one controller drives startup.
    /// </summary>
    void Awake()
    {
        if (gameController == null)
        {
            gameController = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }
    }
    public static GameController Instance()
    {
        if (gameController != null)
        {
            return gameController;
        }
        else
        {
            return null;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Cached here because Init and IEnumInit use these fields, so they must be set before Init
        // runs.
        floorController = FloorController.Instance();
        advFloorController = AdventureFloorController.Instance();
        advBattleController = AdventureBattleController.Instance();

        actorController = ActorController.Instance();
        workController = WorkerController.Instance();
        mainGame2DUI = MainGame2DUI.Instance();
        missionListController = MissionListController.Instance();
        tutorialController = TutorialController.Instance();

        Init();
    }
    [ContextMenu("ReInit")]
    public void ReInit()
    {
        // Clears existing actors before the full init runs again; passing true makes the coroutine
        // refresh the main UI and never show the first gift box.
        actorController.ClearActor();
        Init(true);
    }

    [ContextMenu("Init")]
    public void Init(bool _reInit = false)
    {
        // The main UI stays hidden behind the mask until the coroutine succeeds; after a timeout
        // it remains this way.
        mainGame2DUI.SetLoadingBarMessage(GameText.getInstance().GetMessage(20));
        mainGame2DUI.ShowMainPageUI(false);
        mainGame2DUI.ShowMask(true);


        // A creation time of zero marks a profile that was never stamped, so the creation and
        // last-login times both get the current time once.
        if (StaticHelper.GetUserProfile().getUserCreateAccountTime() == 0)
        {
            StaticHelper.GetUserProfile().setUserCreateAccountTime(MonkeyTimer.GetTimeYMDHMSLong());
            StaticHelper.GetUserProfile().setUserLastLoginDays(MonkeyTimer.GetTimeYMDHMSLong());
        }
        
        // Returns at once; the rest of the startup runs over later frames in the coroutine.
        StartCoroutine(IEnumInit(_reInit));
    }

    IEnumerator IEnumInit(bool _reInit)
    {
        SoundController.Instance().PlayBGMusicWithClip(SoundController.BGClipIndex.Music_Tower_CoreBGM);
        InitFloorBox();
        int iLoop = 0;
        while (true)
        {
            yield return new WaitForSeconds(1f);
            // Checked only after the one-second wait, so even instant floor creation costs at
            // least one second.
            if (!floorController.IsCreating())
            {
                break;
            }
            iLoop++;
            // Gives up after the 61st check (iLoop 61); only then is the actor and UI step skipped.
            if (iLoop > 60)
            {
                Debug.Log("<color=red>Init FloorBox TimeOut!!!</color>");
                break;
            }
        }
        yield return new WaitForSeconds(0.25f);
        mainGame2DUI.SetLoadingBarMessage(GameText.getInstance().GetMessage(21));
        mainGame2DUI.GetGameMask().SetCloudSpeed(8);
        yield return new WaitForSeconds(0.25f);
        // Creation that ended by the 61st check (iLoop 60 or less) is a success.
        if (iLoop <= 60)
        {
            InitActor();
            yield return new WaitForSeconds(1f);
            mainGame2DUI.ShowMainPageUI(true);
            mainGame2DUI.ShowMask(false);
            // Saving happens only on a successful start, and the first-run stamps from Init are
            // included in this save.
            StaticHelper.SaveUserProfile_Locally(true);
            StaticHelper.SaveUserProfile_Locally_For_BackUp();

            if (_reInit)
            {
                mainGame2DUI.Init();
                mainGame2DUI.UpdateNewBuildingIcon();
                StaticHelper.CallUpdateResourceListeners();
            }
            if (PlayTutorial)
            {
                // The gift box shows only on a first init, and only when StartTutorial reports
                // that it did not start.
                bool tutorialStarted = tutorialController.StartTutorial(true);
                if (!tutorialStarted && !_reInit)
                {
                    mainGame2DUI.GetGiftPackageBox().CallShowFirstGiftPackageBox();
                }
            }
        }
        else
        {
            Debug.Log("ERROR START GAME!!!");
        }

        yield return null;
    }

    /// <summary>
    /// Only MainWorld and WarWorld start floor creation; other areas do nothing here.
    /// </summary>
    public void InitFloorBox()
    {
        switch (worldArea)
        {
            case WorldArea.MainWorld:
                floorController.InitFloorBox();
                break;
            case WorldArea.WarWorld:
                floorController.Test_InitWarFloorBox_IEnum();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirrors InitFloorBox: only MainWorld and WarWorld create actors.
    /// </summary>
    public void InitActor()
    {
        switch (worldArea)
        {
            case WorldArea.MainWorld:
                actorController.InitActor();
                break;
            case WorldArea.WarWorld:
                actorController.InitWarActor();
                break;
            default:
                break;
        }
    }
    #region SetWorldArea
    /// <summary>
    /// Stores the area first, so GetLayerValue and later init calls see it, then switches UI,
    /// controller visibility and camera mode; WarWorld only changes the stored area. The camera
    /// range check runs after every case.
    /// </summary>
    public void SetWorldArea(WorldArea _world)
    {
        worldArea = _world;
        switch (_world)
        {
            case WorldArea.MainWorld:

                Adventure2DUI.Instance().HoldALL();
                MainGame2DUI.Instance().ShowMainPageDefaultButtonUI(true);
                Adventure2DUI.Instance().ShowAdventureUI(false);

                AdventureFloorController.Instance().Show(false,true);
                FloorController.Instance().Show(true);
                AdventureBattleController.Instance().Show(false);

                // Each handled area resets the camera to the origin and picks its zoom; only
                // BattleRoom locks camera movement.
                CameraMove.Instance().SetLockCameraMove(false);
                CameraMove.Instance().SetCameraPosition(Vector3.zero);
                CameraMove.Instance().SetCameraSizeWithDefineOrthographicSize();
                AdventureBattleController.Instance().SetBGColor(1);
                break;
            case WorldArea.AdventureWorld:

                MainGame2DUI.Instance().HoldALL(false);
                MainGame2DUI.Instance().ShowMainPageDefaultButtonUI(false);
                Adventure2DUI.Instance().ShowAdventureUI(true);
                Adventure2DUI.Instance().ShowBattleRoomUI(false);

                FloorController.Instance().Show(false);
                AdventureFloorController.Instance().Show(true,true);
                AdventureBattleController.Instance().Show(false);

                CameraMove.Instance().SetLockCameraMove(false);
                CameraMove.Instance().SetCameraPosition(Vector3.zero);
                CameraMove.Instance().SetCameraSizeWithMaxSize();
                AdventureBattleController.Instance().SetBGColor(2);
                break;
            case WorldArea.BattleRoom:
                // BattleRoom leaves FloorController and the 2D UI as they were and only swaps the
                // adventure floors for the battle view.
                AdventureFloorController.Instance().Show(false, false);
                AdventureBattleController.Instance().Show(true);

                CameraMove.Instance().SetLockCameraMove(true);
                CameraMove.Instance().SetCameraPosition(Vector3.zero);
                CameraMove.Instance().SetCameraSizeWithDefineOrthographicSize();
                AdventureBattleController.Instance().SetBGColor(3);
                break;
            default:
                break;
        }
        CameraMove.Instance().CheckPositionInRange();
    }
    #endregion

    

    /// <summary>
    /// Returns the active floor controller's layer value minus one, clamped at zero, so 5 gives 4
    /// and 0 gives 0. WarWorld, BattleRoom and unknown areas return 0.
    /// </summary>
    public int GetLayerValue()
    {
        switch (worldArea)
        {
            case WorldArea.MainWorld:
                return Mathf.Max(0, FloorController.Instance().GetLayerValue() - 1);
                
            case WorldArea.WarWorld:
                break;
            case WorldArea.AdventureWorld:
                return Mathf.Max(0, AdventureFloorController.Instance().GetLayerValue() -1);
                
            default:
                break;
        }
        return 0;
    }

    public enum WorldArea
    {
        MainWorld,
        WarWorld,
        AdventureWorld,
        BattleRoom
    }
}
