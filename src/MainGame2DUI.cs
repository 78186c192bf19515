using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Main HUD of the island: the main page, its panels and the shared boxes (message box, tips,
/// floating icons, emitter, store bar, working box, mask). Other scripts reach them through here.
/// </summary>
public class MainGame2DUI : MonoBehaviour
{
    static MainGame2DUI mainGame2DUI = null;

    [Header("MainPage")]
    public Transform tranMainPage = null;
    public Transform tranDefaultButton = null;
    public Transform tranMainInforBox = null;

    [Header("SubInforBox")]
    public MainFont txtDefence = null;

    [Header("Panels")]
    public ShopBar2DUI shopBar = null;
    public MainBuildingBox2DUI mainBuildingBox = null;
    public ActorInforBox2DUI actorInforBox = null;
    public MissionBar2DUI missionBar = null;
    public MissionRequireListBox2DUI missionRequireListBox = null;
    public GiftPackageBox2DUI giftPackageBox = null;

    [Header("Boxes")]
    public ErrorMsgBox errorMsgBox = null;
    public GameMask2DUI gameMask = null;
    public IconEmitter2DUI iconEmitter = null;
    public StoreBar2DUI storeBar = null;
    public WorkingTimeBox workingTimeBox = null;

    [Header("LevelUpBox")]
    public Transform tranLevelUpBox = null;
    public MainFont txtLevelUp = null;

    [Header("TouchMsgBox")]
    public Transform tranTouchMsgBox = null;
    public MainFont txtTouchMsg = null;
    public Image imgTouchMsg = null;

    [Header("MissionListBox")]
    public Transform tranMissionListBox = null;
    public Transform tranMissionList = null;
    public GameObject missionListRowObj = null;
    public List<MissionListRowObj> missionRows = null;

    [Header("StoreList")]
    public Transform tranStoreList = null;
    public GameObject storeRowObj = null;
    public List<StoreRowObj> storeRows = null;

    [Header("Tilp")]
    public Transform tranTilpLayer = null;
    public GameObject tilpObj = null;
    public GameObject tilpItemObj = null;

    [Header("ScreenObj")]
    public GameObject subObjItem = null;
    public GameObject levelUpObj = null;

    [Header("Setting")]
    public int maxEmitIcon = 5;

    void Awake()
    {
        mainGame2DUI = this;
    }

    public static MainGame2DUI Instance()
    {
        return mainGame2DUI;
    }

    void Start()
    {
        Init();
    }

    //---------------------------
    /// <summary>
    /// Fills every panel from the profile and the data tables, and closes the pop-up boxes.
    /// </summary>
    public void Init()
    {
        errorMsgBox.Init();
        gameMask.Init();
        storeBar.Init();
        shopBar.Init();
        mainBuildingBox.Init();
        actorInforBox.Init();
        missionBar.Init();
        missionRequireListBox.Init();
        CreateStoreRows();

        UpdateSubInforBox(false);
        UpdateNewBuildingIcon();
        HoldALL(false);
    }

    #region MainPage
    //---------------------------
    public void ShowMainPageUI(bool _show)
    {
        tranMainPage.gameObject.SetActive(_show);
    }

    public void ShowMainPageDefaultButtonUI(bool _show)
    {
        tranDefaultButton.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Closes every pop-up panel of the main page; the page and its buttons stay. The flag has no
    /// effect.
    /// </summary>
    public void HoldALL(bool _flag)
    {
        HoldCoinGoldBar();
        HoldFuncationBox();
        HoldMainInforBox();
        HoldMainBuildingBox();
        HoldMissionListBox();
        HoldSelectStoreBox();
        missionRequireListBox.Hold();
        ShowLevelUpBox(false);
        ShowTouchMsgBox(false, string.Empty, null);
    }

    /// <summary>
    /// The coin and gem sell list of the actor info box.
    /// </summary>
    public void HoldCoinGoldBar()
    {
        actorInforBox.HoldSellList();
    }

    public void HoldMainInforBox()
    {
        tranMainInforBox.gameObject.SetActive(false);
    }
    #endregion

    #region Panels
    //---------------------------
    public ShopBar2DUI GetShopBar()
    {
        return shopBar;
    }

    public MainBuildingBox2DUI GetMainBuildingBox()
    {
        return mainBuildingBox;
    }

    public ActorInforBox2DUI GetActorInforBox()
    {
        return actorInforBox;
    }

    public MissionBar2DUI GetMissionBar()
    {
        return missionBar;
    }

    public MissionRequireListBox2DUI GetMissionRequireListBox()
    {
        return missionRequireListBox;
    }

    public GiftPackageBox2DUI GetGiftPackageBox()
    {
        return giftPackageBox;
    }

    public GameMask2DUI GetGameMask()
    {
        return gameMask;
    }

    public void HoldMainBuildingBox()
    {
        mainBuildingBox.Hold();
    }

    /// <summary>
    /// Opens the building box listing only the offers of this building id.
    /// </summary>
    public void ShowMainBuildingBox_WithBuidlingID(int _buildingID)
    {
        HoldALL(false);
        mainBuildingBox.Show(_buildingID);
    }

    /// <summary>
    /// The "new" marks of the building tiles, and the shop button's mark when any tile has one.
    /// </summary>
    public void UpdateNewBuildingIcon()
    {
        mainBuildingBox.UpdateNewBuildingIcon();
        shopBar.ShowNewMark(mainBuildingBox.HadNewBuilding());
    }

    /// <summary>
    /// Refreshes the coin, gem, level and actor counters. The flag has no effect.
    /// </summary>
    public void UpdateActorInforBox(bool _flag)
    {
        actorInforBox.UpdateValue();
    }

    /// <summary>
    /// Refreshes the defence counter. The flag has no effect.
    /// </summary>
    public void UpdateSubInforBox(bool _flag)
    {
        txtDefence.SetText(StaticHelper.GetUserProfile().defencePower.ToString("0"));
    }

    public void UpdateMissionBar()
    {
        missionBar.UpdateMissionBox();
        if (tranMissionListBox.gameObject.activeSelf)
        {
            ShowMissionListBox();
        }
    }
    #endregion

    #region MissionList
    //---------------------------
    /// <summary>
    /// Lists one row per requirement of every displayed mission, with the progress kept in the
    /// profile.
    /// </summary>
    public void ShowMissionListBox()
    {
        CleanMissionList();
        tranMissionListBox.gameObject.SetActive(true);

        foreach (var item in StaticHelper.GetUserProfile().getUserMission())
        {
            if (item.Value.getDisplay() == false) continue;

            int missionID = item.Key;
            for (int slot = 0; slot < 3; slot++)
            {
                int baseIndex = (int)GameData_MissionListData.MissionListDataEnum.Requirement1 + slot * 3;
                int resType = GameData_MissionListData.GetMissionListValue(missionID, (GameData_MissionListData.MissionListDataEnum)baseIndex);
                if (resType == -1) continue;

                long reqCount = GameData_MissionListData.GetMissionListValue(missionID, (GameData_MissionListData.MissionListDataEnum)(baseIndex + 1));
                long subValue = GameData_MissionListData.GetMissionListValue(missionID, (GameData_MissionListData.MissionListDataEnum)(baseIndex + 2));
                long selfCount = item.Value.progress[slot];

                GameObject gObj = Instantiate(missionListRowObj, Vector3.zero, Quaternion.identity) as GameObject;
                gObj.name = string.Format("{0}_{1}", missionID, slot);
                gObj.transform.SetParent(tranMissionList);
                gObj.transform.localPosition = Vector3.zero;
                gObj.transform.localScale = Vector3.one;
                gObj.SetActive(true);

                MissionListRowObj row = gObj.GetComponent<MissionListRowObj>();
                row.Init(resType, selfCount, reqCount, subValue);
                missionRows.Add(row);
            }
        }
    }

    public void HoldMissionListBox()
    {
        tranMissionListBox.gameObject.SetActive(false);
        CleanMissionList();
    }

    void CleanMissionList()
    {
        if (missionRows != null)
        {
            for (int i = 0; i < missionRows.Count; i++)
            {
                if (missionRows[i] != null) Destroy(missionRows[i].gameObject);
            }
        }
        missionRows = new List<MissionListRowObj>();
    }
    #endregion

    #region StoreList
    //---------------------------
    /// <summary>
    /// One sell row per item the store shows (GameData_Item Display, as the store bar's drawer
    /// lists them), with the count held.
    /// </summary>
    void CreateStoreRows()
    {
        foreach (StoreRowObj row in storeRows) Destroy(row.gameObject);
        storeRows = new List<StoreRowObj>();

        int itemEnumCount = System.Enum.GetNames(typeof(Item.ItemType)).Length;
        for (int i = 0; i < itemEnumCount; i++)
        {
            if (GameData_Item.GetItemValue(i, GameData_Item.ItemDataEnum.Display) == -1) continue;

            GameObject gObj = Instantiate(storeRowObj, Vector3.zero, Quaternion.identity) as GameObject;
            gObj.transform.SetParent(tranStoreList);
            gObj.transform.localScale = Vector3.one;
            gObj.SetActive(true);

            StoreRowObj row = gObj.GetComponent<StoreRowObj>();
            row.Init((int)ResourceType.Item + i, (long)StaticHelper.GetResourceTypeCount((int)ResourceType.Item + i), true);
            storeRows.Add(row);
        }
    }
    #endregion

    #region Boxes
    //---------------------------
    public void ShowErrorMsgBox(string _msg, Sprite _sprite = null, ErrorMsgBox.OnActionEvent _yes = null, ErrorMsgBox.OnActionEvent _no = null, ErrorMsgBox.OnActionEvent _exit = null)
    {
        errorMsgBox.Show(true, _msg, _sprite, _yes, _no, _exit);
    }

    public void SetLoadingBarMessage(string _msg)
    {
        gameMask.SetLoadingBarMessage(_msg);
    }

    /// <summary>
    /// Showing covers the screen with the mask, the cycling loading text and the clouds; hiding
    /// fades the mask out and lets the clouds clear.
    /// </summary>
    public void ShowMask(bool _show)
    {
        if (_show)
        {
            gameMask.Show(true);
            gameMask.SetColorOfMask(1f);
            gameMask.StartLoadingBar();
            gameMask.ShowCloud(true);
        }
        else
        {
            gameMask.StopLoadingBar();
            gameMask.ShowLoadingBar(false);
            gameMask.PlayMaskAnim();
            gameMask.ShowCloud(false);
        }
    }

    /// <summary>
    /// Refreshes the store bar and every store row's count from the profile. The flag has no effect.
    /// </summary>
    public void UpdateALLStoreUICountValue(bool _flag)
    {
        storeBar.UpdateStoreCountValue();
        foreach (StoreRowObj row in storeRows)
        {
            row.Init(row.mainBox.GetResType(), (long)StaticHelper.GetResourceTypeCount(row.mainBox.GetResType()), true);
        }
    }

    public void HoldSelectStoreBox()
    {
        storeBar.CallHoldSelectBox();
    }

    /// <summary>
    /// Opens the working box for the floor box selected in GameManager.
    /// </summary>
    public void ShowFuncationBox_WorkingBox(bool _show)
    {
        if (_show == false)
        {
            HoldFuncationBox();
            return;
        }
        workingTimeBox.Show(true);
        workingTimeBox.Init(null);
        workingTimeBox.PlayUIAnimation();
    }

    public void HoldFuncationBox()
    {
        workingTimeBox.Exit();
        workingTimeBox.Show(false);
    }

    /// <summary>
    /// Island level-up box, showing the new level.
    /// </summary>
    public void ShowLevelUpBox(bool _show)
    {
        if (_show)
        {
            txtLevelUp.SetText(string.Format("{0} {1}", GameText.getInstance().GetOther(3), StaticHelper.GetIslandLevel()));
        }
        tranLevelUpBox.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Long-press message: the text and, when given, the icon.
    /// </summary>
    public void ShowTouchMsgBox(bool _show, string _msg, Sprite _sprite)
    {
        tranTouchMsgBox.gameObject.SetActive(_show);
        if (_show == false) return;

        txtTouchMsg.SetText(_msg);
        imgTouchMsg.enabled = (_sprite != null);
        imgTouchMsg.sprite = _sprite;
    }
    #endregion

    #region Tilp
    //---------------------------
    /// <summary>
    /// Rising tip at the point, or at the mouse when the point is null.
    /// </summary>
    public void AddTilpBox(Transform _point, string _msg)
    {
        CreateTilp(tilpObj).Init(_point, _msg);
    }

    public void AddTilpItemBox(Transform _point, string _msg, int _resType)
    {
        CreateTilp(tilpItemObj).Init(_point, _msg, _resType);
    }

    TilpObj CreateTilp(GameObject _prefab)
    {
        GameObject gObj = Instantiate(_prefab, Vector3.zero, Quaternion.identity) as GameObject;
        gObj.transform.SetParent(tranTilpLayer);
        gObj.transform.localScale = Vector3.one;
        gObj.SetActive(true);
        return gObj.GetComponent<TilpObj>();
    }
    #endregion

    #region ScreenObj
    //---------------------------
    /// <summary>
    /// Floating "-count" icon of a spent resource at the floor box; it rises when _moveUp, else
    /// sinks, after _delay seconds.
    /// </summary>
    public void AddSubObjInScreen(FloorBox _floorBox, int _resType, int _count, bool _moveUp, float _delay)
    {
        SubObjItem item = CreateScreenObj(subObjItem, _floorBox);
        item.Init(_resType, _count, _moveUp ? SubObjItem.ActionType.MoveUp : SubObjItem.ActionType.MoveDown, _delay);
    }

    /// <summary>
    /// Floating "+count" icon of a gained resource at the floor box; an unused slot (-1) shows none.
    /// </summary>
    public void AddItemObjInScreen(FloorBox _floorBox, int _resType, int _count, bool _moveUp)
    {
        if (_resType == -1) return;

        SubObjItem item = CreateScreenObj(subObjItem, _floorBox);
        item.Init(_resType, _count, _moveUp ? SubObjItem.ActionType.MoveUp : SubObjItem.ActionType.MoveDown);
        item.txtCount.text = string.Format("+{0}", _count);
    }

    /// <summary>
    /// Rising level mark at the floor box; -1 shows the level saved for the floor box.
    /// </summary>
    public void AddLevelUpObjInScreen(FloorBox _floorBox, int _level)
    {
        int level = _level != -1 ? _level : (int)StaticHelper.GetFloorBox(_floorBox.GetID()).getLevel();

        SubObjItem item = CreateScreenObj(levelUpObj, _floorBox);
        item.Init((int)ResourceType.BuildingExp, level, SubObjItem.ActionType.MoveUp);
        item.txtCount.text = string.Format("{0} {1}", GameText.getInstance().GetOther(3), level);
    }

    SubObjItem CreateScreenObj(GameObject _prefab, FloorBox _floorBox)
    {
        GameObject gObj = Instantiate(_prefab, _floorBox.GetSitPoint().position, Quaternion.identity) as GameObject;
        gObj.SetActive(true);
        return gObj.GetComponent<SubObjItem>();
    }
    #endregion

    #region Emitter
    //---------------------------
    /// <summary>
    /// Flies icons of the resource from _from to its counter and credits the value, through the
    /// emitter that matches the resource type. The target and the flag are passed without a stated
    /// meaning; they change nothing.
    /// </summary>
    public void PlayResourceTypeEmitter(int _resType, double _value, Transform _from, GameObject _target, bool _flag)
    {
        int count = Mathf.Max(1, Mathf.Min((int)_value, maxEmitIcon));

        switch ((ResourceType)StaticHelper.GetResourceType(_resType))
        {
            case ResourceType.Coins:
                iconEmitter.Edmit_Coin(_from.gameObject, _value, count);
                break;
            case ResourceType.Gems:
                iconEmitter.Edmit_Diamond(_from.gameObject, _value, count);
                break;
            case ResourceType.Star:
            case ResourceType.IslandExp:
                iconEmitter.Edmit_Star(_from.gameObject, _value, count);
                break;
            case ResourceType.FriendPoints:
                iconEmitter.Edmit_FdPoint(_from.gameObject, _value, count);
                break;
            case ResourceType.Item:
                iconEmitter.Edmit_Item(_from.gameObject, _value, count, storeBar.btnStorage.gameObject, _resType);
                break;
            default:
                iconEmitter.Edmit_Status(_from.gameObject, _value, count, _resType);
                break;
        }
    }
    #endregion
}
