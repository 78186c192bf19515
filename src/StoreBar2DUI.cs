/*
 * Runs a slide-out storage bar with four item slots and a drawer that lists the items that can go
 * into the selected slot. Init, or the staggered IEnumInit, rebuilds the slots from the display
 * item list and stores them in storeBoxs under keys 0 to 3, in the order they were added. Clicking
 * a slot opens the drawer and fills it with one row per displayable item type. A row's callback
 * writes that item into the selected slot and saves the profile. selectedBoxID ties the open
 * drawer to its slot, and HoldSelectBox sets it back to -1. StoreBox2DUI is the view for one slot,
 * showing an icon and the owned count.
 */
using System.Collections;
using System.Collections.Generic;
using DataObject;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;


public class StoreBar2DUI : MonoBehaviour {

    /// <summary>
    /// storeBoxs keys are always 0 to Count-1, because AddStoreBox uses the current Count as the
    /// key; the loops in this class index it that way.
    /// </summary>
    [Header("StoreBar")]
    //標題
    public Transform tranMain; 
    //標題位置
    public RectTransform tranPointX;
    //未被點擊標題
    public Transform tranIdel; 
    //被點擊後標題
    public Transform tranSelected;    
    //箭頭按鈕
    public Button btnStorage;
    //箭頭圖案
    public Image imgBtnIcon;
    //抽屜
    public Dictionary<ObscuredInt, StoreBox2DUI> storeBoxs;
    //動畫
    private IEnumerator ienumInit;

    [Space(5)]
    //抽屜物件
    public GameObject storeBox;

    [Header("SelectStoreBox")]
    //選擇抽屜及物件
    public Transform tranSelectBox;
    public Transform tranScrollView;
    //可選擇物件
    public Transform tranSelectList;
    //標題底部
    public List<RectTransform> boxBGs;
    /// <summary>
    /// These are the rows shown in the drawer. CleanStoreList destroys them and replaces the list.
    /// </summary>
    public List<ResTypeAndValueRowObj> itemObjs;
   
    [Header("ScrollView")]
    public ScrollRect selectBoxScrollRect;

    [Space(5)]
    public GameObject itemObj;

    /// <summary>
    /// This is the slot index whose drawer is open, or -1 when none is chosen. SetItemToStoreBox
    /// does nothing while it is -1.
    /// </summary>
    public int selectedBoxID = -1;

    private void Start() {        

    }

    public void Init(){

        // The display list must have entries under keys 0 to 3, since each one seeds one slot.
        Dictionary<ObscuredInt, UserItem> gDisplayItem = StaticHelper.GetDisplayItemList();

        if(storeBoxs != null){
            for (int i = 0; i < storeBoxs.Count; i++)
            {
                // Old slot objects are destroyed before the dictionary is replaced, so calling
                // Init again does not duplicate slots.
                Destroy(storeBoxs[i].gameObject);
            }
        }

        storeBoxs = new Dictionary<ObscuredInt, StoreBox2DUI>();
        for (int i = 0; i < 4; i++)
        {
            AddStoreBox(i, (int)gDisplayItem[i].getItemID());
        }
    }

    private void StartIEnumInit(){
        // The guard stops a second staggered build from starting while one is still running.
        if(ienumInit != null)return;        
        ienumInit = IEnumInit();
        StartCoroutine(ienumInit);
    }
    private IEnumerator IEnumInit(){

        Dictionary<ObscuredInt, UserItem> gDisplayItem = StaticHelper.GetDisplayItemList();

        if(storeBoxs != null){
            for (int i = 0; i < storeBoxs.Count; i++)
            {
                Destroy(storeBoxs[i].gameObject);
            }
        }
        storeBoxs = new Dictionary<ObscuredInt, StoreBox2DUI>();

        for (int i = 0; i < 4; i++)
        {
            AddStoreBox(i, (int)gDisplayItem[i].getItemID());
            // Each slot appears 0.2 s after the one before it: slots at 0, 0.2, 0.4 and 0.6 s. The
            // handle is cleared at 0.8 s, and only then can the build run again.
            yield return new WaitForSeconds(0.2f);
        }

        ienumInit = null;
    }

    public void ButtonClick(Button _btn){
        
    }

    public void ButtonClick(StoreBox2DUI _storeBox){
        // The click does nothing while the GameManager reports a state.
        if(GameManager.Instance().HadState())return;
        
        SoundController.Instance().PlayButtonSound();
        GameManager.Instance().SetSelectedButton(_storeBox.GetButton());
        //有開啟則關閉抽屜
        if(IsShowSelectBox() && selectedBoxID == _storeBox.boxIndex) {
            HoldSelectBox();
        }else{
            ShowSelectBox(true);
            InitSelectBox(_storeBox.boxIndex);
            ShowBGBox(_storeBox.boxIndex);

            MainGame2DUI.Instance().HoldCoinGoldBar();
            MainGame2DUI.Instance().HoldFuncationBox();
            MainGame2DUI.Instance().HoldMainInforBox();
            MainGame2DUI.Instance().HoldMainBuildingBox();
            MainGame2DUI.Instance().HoldMissionListBox();
        }
    }

    //增加抽屜內容
    public void AddStoreBox(int _index, int _itemID){
        Item.ItemType itemType = (Item.ItemType)_itemID;
        // The prefab is parented under tranIdel and placed at the anchored position of the
        // background with the same index, so boxBGs needs at least _index+1 entries.
        GameObject gObj = Instantiate(storeBox, Vector3.zero, Quaternion.identity) as GameObject;
        // The item id is cast straight to Item.ItemType, which also names the object.
        gObj.name = itemType.ToString();
        gObj.transform.SetParent(tranIdel);
        Vector3 vPos = boxBGs[_index].anchoredPosition;
        vPos.z = 0;
        gObj.GetComponent<RectTransform>().anchoredPosition = vPos;
        gObj.transform.localEulerAngles = Vector3.zero;
        gObj.transform.localScale = Vector3.one;
        StoreBox2DUI iBox = gObj.GetComponent<StoreBox2DUI>();
        iBox.Init(_index, itemType);
        storeBoxs.Add(storeBoxs.Count, iBox);
    }

    public void UpdateStoreCountValue(){
        for (int i = 0; i < storeBoxs.Count; i++)
        {
            storeBoxs[i].UpdateValue();
        }
        // An open drawer is rebuilt so its rows show the new counts.
        if(IsShowSelectBox()){
            InitSelectBox(selectedBoxID);
        }
    }

    /// <summary>
    /// 開啟或關閉Pin
    /// </summary>
    public void ShowStorageBar(){
        // The bar sits at x = -150 when hidden and 0 when shown, so any negative x, even partway
        // through a tween, counts as hidden and the call opens it.
        ShowStorageBar(tranPointX.localPosition.x < 0);
    }
    /// <summary>
    /// 開啟或關閉Pin
    /// </summary>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowStorageBar(bool _show){
        if(_show){            
            //開啟            
            ShowStorageBarAnim();
        }else{
            //關閉
            HoldStorageBarAnim();
        }
        if(imgBtnIcon != null){
            // Mirroring the icon on x turns the arrow around to match the bar state.
            imgBtnIcon.transform.localScale = new Vector3((_show ? 1 : -1), 1, 1);
        }
        MainGame2DUI.Instance().HoldSelectStoreBox();
    }

    /// <summary>
    /// Shows the storage bar anim.
    /// </summary>
    public void ShowStorageBarAnim(){

        // Any running tween on the bar is stopped first, so reversing mid-slide starts a single
        // new 0.5 s tween from the end value.
        LeanTween.pause(tranPointX.gameObject);
        LeanTween.cancel(tranPointX.gameObject);
        LeanTween.value(tranPointX.gameObject, MoveStorageBarX, -150, 0, 0.5f)
        .setEase(LeanTweenType.easeOutCubic)
        .setOnComplete(()=>{
            // The completion handler snaps the bar to the exact end position after easing.
            tranPointX.anchoredPosition3D = new Vector3(0,0,0);
        });
        
    }

    public void HoldStorageBarAnim(){

        LeanTween.pause(tranPointX.gameObject);
        LeanTween.cancel(tranPointX.gameObject);
        LeanTween.value(tranPointX.gameObject, MoveStorageBarX, 0, -150, 0.5f)
        .setEase(LeanTweenType.easeOutCubic)
        .setOnComplete(()=>{
            tranPointX.anchoredPosition3D = new Vector3(-150,0,0);
        });
    }

    public void MoveStorageBarX(float _val){

        tranPointX.anchoredPosition3D = new Vector3(_val, 0, 0);
    }


    #region 抽屜SelectToolBox 

    /// <summary>
    /// 開啟或關閉抽屜
    /// </summary>
    /// <param name="_show">If set to <c>true</c> show.</param>
    public void ShowSelectBox(bool _show){
        tranSelectBox.gameObject.SetActive(_show);       
        // Hiding the drawer also destroys its rows but keeps selectedBoxID, unlike HoldSelectBox.
        if(!_show)CleanStoreList();
    }   
    /// <summary>
    /// 關閉抽屜
    /// </summary>
    public void HoldSelectBox(){
        selectedBoxID = -1;
        // With the default index of -1, every slot shows its background again and goes back under
        // tranIdel.
        ShowBGBox();
        tranSelectBox.gameObject.SetActive(false);
        CleanStoreList();
    }
    
    public void CallHoldSelectBox(){
        if(IsShowSelectBox()){
            HoldSelectBox();
        }
    }

    /// <summary>
    /// 初始化抽屜顯示內容
    /// </summary>
    /// <param name="_index">Index.</param>
    public void InitSelectBox(int _index){
        selectedBoxID = _index;
        
        for (int i = 0; i < boxBGs.Count; i++)
        {
            //打開該物件 關閉其他
            boxBGs[i].gameObject.SetActive(i == _index);
        }
        //上升到物件高度顯示
        tranScrollView.localPosition = new Vector3(0, boxBGs[_index].localPosition.y, 0);
        // Passing false keeps the current horizontal scroll position when the list is rebuilt.
        CreateStoreListObj(false);
    }

    public void ShowBGBox(int _index = -1){
        for (int i = 0; i < this.storeBoxs.Count; i++)
        {
            // Only the selected slot hides its background and moves under tranSelected; every
            // other slot stays under tranIdel.
            this.storeBoxs[i].ShowBGBox((i != _index));
            if(i == _index){
                this.storeBoxs[i].transform.SetParent(tranSelected);
            }else{
                this.storeBoxs[i].transform.SetParent(tranIdel);
            }
        }        
    }

    [ContextMenu("CreateStoreListObj")]
    private void CreateStoreListObj(bool _reSetScrollPoint = true){

        if(_reSetScrollPoint)
            selectBoxScrollRect.horizontalNormalizedPosition = 0;

        CleanStoreList();

        // Every value of Item.ItemType is tried in order, and types whose Display value is -1 get
        // no row.
        int itemEnumCount = System.Enum.GetNames(typeof(Item.ItemType)).Length;
        for (int i = 0; i < itemEnumCount; i++)
        {
            //顯示在商店的 與其他判斷
            if(GameData_Item.GetItemValue(i, GameData_Item.ItemDataEnum.Display) == -1)continue;
            
            // The resource type is the item index offset from ResourceType.Item; index 3, for
            // example, gives ResourceType.Item + 3.
            int qResType = (int)ResourceType.Item + i;
            long value = (long)StaticHelper.GetResourceTypeCount(qResType);
            CreateRowObj(qResType, value);
        }
    }

    public void CreateRowObj(int _resType, long _count){
        GameObject gObj = Instantiate(itemObj, Vector3.zero, Quaternion.identity) as GameObject;
        gObj.name = string.Format("{0}", "_rowObj");
        gObj.transform.SetParent(tranSelectList);
        gObj.transform.localPosition = Vector3.zero;
        gObj.transform.localEulerAngles = Vector3.zero;
        gObj.transform.localScale = Vector3.one;
        gObj.SetActive(true);

        ResTypeAndValueRowObj iObj = gObj.GetComponent<ResTypeAndValueRowObj>();
        iObj.Init(_resType, _count);
        iObj.SetType(ResTypeAndValueRowObj.ActionType.SET_TO_STORE_BAR);
        // The lambda captures this row's resource type, so tapping a row assigns that item to
        // whichever slot is selected at tap time.
        iObj.SetCallBackFuncation(()=>{
            SetItemToStoreBox(_resType);
        });
        itemObjs.Add(iObj);
    }

    private void CleanStoreList(){
        if(this.itemObjs != null){
            for (int i = 0; i < this.itemObjs.Count; i++)
            {
                // Rows that have already been destroyed compare equal to null in Unity and are
                // skipped.
                if(itemObjs[i] != null)
                    Destroy(itemObjs[i].gameObject);
            }
        }
        this.itemObjs = new List<ResTypeAndValueRowObj>();
    }

    public void SetItemToStoreBox(int _resType){
        SoundController.Instance().PlayButtonSound();

        if(selectedBoxID != -1){
            // The resource type is mapped back to an item id before it is stored in the slot and
            // shown.
            int itemType = StaticHelper.GetResourceType_ItemID(_resType);
            
            StaticHelper.SetStoreBoxItem(selectedBoxID, itemType);
            //更新UI物質類型
            storeBoxs[selectedBoxID].ChangeItemType((Item.ItemType)itemType);

            // The profile is saved locally right after every assignment.
            StaticHelper.SaveUserProfile_Locally(true);
        }
    }

    #endregion

    #region 

    public bool IsShowSelectBox(){
        // This checks the drawer's own active flag, not whether its parents are active.
        return tranSelectBox.gameObject.activeSelf ? true : false;
    }

    /// <summary>
    /// 取得Sotore
    /// </summary>
    /// <returns>The store box.</returns>
    public StoreBox2DUI GetStoreBox(int _index){
        StoreBox2DUI iBox = null;
        // An index with no slot returns null.
        if(storeBoxs.TryGetValue(_index, out iBox)){
            return iBox;
        }
        return null;
    }
        
    #endregion
}

/// <summary>
/// Holds one slot's state: its index, its item type, and the icon and count built from them.
/// </summary>
public class StoreBox2DUI : MonoBehaviour {
    public Button btnClick;
    public Image imgIcon;
    public Image imgBGBox;
    public MainFont txtValue;

    [Header("State")]
    public Item.ItemType itemType;
    public int boxIndex = -1;

    public void Init(int _index, Item.ItemType _itemType){
        boxIndex = _index;
        itemType = _itemType;
        imgIcon.sprite = IconLoader.GetItemIcon(itemType);
        imgIcon.SetNativeSize();
        // The count comes from StaticHelper.GetUserItem; its return type decides which SetValue
        // overload runs.
        UpdateValue();        
    }

    public void UpdateValue(){
        SetValue(StaticHelper.GetUserItem(itemType));
    }

    public void ChangeItemType(Item.ItemType _itemType){
        itemType = _itemType;
        imgIcon.sprite = IconLoader.GetItemIcon(itemType);
        imgIcon.SetNativeSize();
        UpdateValue();
    }

    public void ShowBGBox(bool _show){
        imgBGBox.gameObject.SetActive(_show);
    }

    public void SetValue(long _value){
        // Both overloads show the count with an "x" prefix, formatted by FormatPickCoin.
        txtValue.SetText(string.Format("x{0}", _value.FormatPickCoin()));
    }
    public void SetValue(ObscuredDouble _value){
        txtValue.SetText(string.Format("x{0}", ((double)_value).FormatPickCoin()));
    }

    public Item.ItemType GetItemType(){
        return itemType;
    }

    public Button GetButton(){
        return btnClick;
    }
}
