/*
 * Drives one entry in a building shop list: Init copies a SellListData record, then InitBoxUI
 * fills in the name, icon, up to four prices, lock state, stat badges and a "New" badge from
 * GameData_Building and current player resources. Prices are refreshed before locks because Lock
 * only changes the alpha of the price colours that InitSellValue has just set. The box can be
 * locked by reaching the level-based build limit (lockCount) or by lacking a required resource
 * (lockBuilding). A small info panel lists the building's rewards and hides itself after five
 * seconds. Callers read the outcome back through IsLocked, IsLockCount and HadResType.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using AssemblyCSharp;

public class BuyBuildingBoxObj : MonoBehaviour
{
    [Header( "Layer" )]
    public Transform tranSelf;

    #region UI
    [Header( "UI" )]
    public Image imgBG;
    public Image imgBuilding;
    public Image imgNew;
    public MainFont txtName;
    public MainFont txtMaxCount;
    public Transform imgMask;
    public Transform tranNewBuilding;

    [Header( "ReqValue" )]
    public Transform tranCoinVal1;
    public Image imgCoin1;
    public MainFont txtCount1;
    public List<Transform> tranCoinVals;
    public List<Image> imgCoins;
    public List<MainFont> txtCounts;

    [Space(10)]
    public Transform tranItemIcon;
    public Transform tranActorIcon;
    public MainFont txtActorCount;

    public Transform tranStorageIcon;
    public MainFont txtStorageCount;

    [Space( 10 )]
    public Transform tranCivil;
    public MainFont txtCivilCount;
    public Transform tranDefence;
    public MainFont txtDefenceCount;

    [Space( 10 )]
    public List<Sprite> bgSprite;

    [Space( 10 )]
    public Button btnBuy;
    public Button btnInfor;

    [Space( 10 )]
    public Transform tranLock;
    public Image imgLockResType;
    public MainFont txtLockResCount;
    #endregion

    [Header( "BuildingIcon" )]
    public RectTransform tranMask;
    public RectTransform tranBuilding;
    /// <summary>
    /// Margins added to the mask size before fitting the icon. Negative values leave a border
    /// inside the mask.
    /// </summary>
    public float spaceX = -10f;
    public float spaceY = -20f;

    [Header( "Infor" )]
    public ObscuredInt boxID = -1;
    public ResourceType coinType = ResourceType.Coins;
    public Building.BuildingType buildingType;
    public int count;
    public SellListData sellData;

    #region State
    [Header( "State" )]
    public bool locked;
    /// <summary>
    /// Resource types of the non-empty price slots, rebuilt on every InitBuildingSellValue;
    /// HadResType searches it.
    /// </summary>
    public List<int> sellValues;
    /// <summary>
    /// True when the count of this building already built has reached the limit for the current
    /// island level.
    /// </summary>
    public bool lockCount;
    /// <summary>
    /// True when the one-off required resource is not owned in the needed amount.
    /// </summary>
    public bool lockBuilding;
    #endregion

    #region ItemBox
    [Header( "ItemBox" )]
    public Transform tranInforBox;
    public Transform tranItemBox;
    public MainFont txtItem;
    public Button btnInforBox;
    public GameObject itemRowObj;
    public List<ResTypeAndValueRowObj> items;

    /// <summary>
    /// Handle of the running auto-hide coroutine, kept so HoldInforBox can stop it early.
    /// </summary>
    private IEnumerator ienumHoldInforBox;
    #endregion

    public void ClickButton( Button _btn )
    {
        // While the required-resource lock icon is showing, every click is ignored, including the
        // info buttons.
        if( IsShowLockIcon() )
        {
            return;
        }

        SoundController.Instance().PlayButtonSound();
        GameManager.Instance().SetSelectedButton( _btn );

        // btnInfor toggles the info panel, and btnInforBox closes it.
        if( _btn == btnInfor )
        {
            ShowInforBox();
        }
        else if( _btn == btnInforBox )
        {
            HoldInforBox();
        }
    }

    #region Init

    public void Init( SellListData _sellData )
    {
        boxID = _sellData.id;
        buildingType = _sellData.GetBuildingType();

        sellData = _sellData;
        coinType = _sellData.resType;
        count = (int)_sellData.count;

        // A full init also closes any info panel left open from an earlier record.
        InitBoxUI( true );
    }


    public void InitBoxUI( bool _initALL )
    {
        if( _initALL )
        {
            InitBuildingTexture();
            InitBuildingSellValue();
            InitLocker();
            InitOtherIcon();
            HoldInforBox();
        }
        else
        {
            // A partial refresh redoes only the prices and locks, so it can follow a change in
            // resources without reloading the icon or badges.
            InitBuildingSellValue();
            InitLocker();
        }

    }

    public void InitBuildingTexture()
    {
        string bdName = GameText.getInstance().GetBuilding( (int)buildingType );
        bdName = GameText.getInstance().GetStringNewLineFormat( bdName );

        txtName.SetText( bdName );

        imgBuilding.sprite = IconLoader.GetBuildingIcon( buildingType );
        imgBuilding.SetNativeSize();

        if( tranMask != null )
        {
            // Scales the icon uniformly by the smaller fit ratio so it fits on both axes. Example:
            // mask 200x150, spacing -10/-20, building 400x260 gives 190/400 = 0.475 and 130/260 =
            // 0.5, so the scale is 0.475.
            float srcX = ( tranMask.sizeDelta.x + spaceX ) / tranBuilding.sizeDelta.x;
            float srcY = ( tranMask.sizeDelta.y + spaceY ) / tranBuilding.sizeDelta.y;

            float src_scale_val = srcX < srcY ? srcX : srcY;
            tranBuilding.localScale = new Vector3( src_scale_val, src_scale_val, src_scale_val );
        }
    }

    IEnumerator IEnumLoadImage( Building.BuildingType _buildingType )
    {
        yield return new WaitForEndOfFrame();

        imgBuilding.sprite = IconLoader.GetBuildingIcon( _buildingType );
        imgBuilding.SetNativeSize();
    }

    public void InitBuildingSellValue()
    {
        // A new list each time, so slots that are now empty do not leave stale types behind.
        sellValues = new List<int>();

        InitSellValue( 0, (int)sellData.resType1, (int)sellData.count1 );
        InitSellValue( 1, (int)sellData.resType2, (int)sellData.count2 );
        InitSellValue( 2, (int)sellData.resType3, (int)sellData.count3 );
        InitSellValue( 3, (int)sellData.resType4, (int)sellData.count4 );
    }

    public void InitLocker()
    {
        lockCount = false;

        int maxCount = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.BuildMaxCount );
        // A limit only applies when BuildMaxCount is positive; otherwise the count label is hidden
        // and lockCount stays false.
        if( maxCount > 0 )
        {
            int srcCount = StaticHelper.GetCountOfBuilding( buildingType );
            int islandLevel = StaticHelper.GetIslandLevel();
            int start = (int)GameData_Building.BuildingResLevelCountDataEnum.NeedLevel1;
            int end = (int)GameData_Building.BuildingResLevelCountDataEnum.NeedLevel3;
            int total = 0;

            // Walks pairs of entries from NeedLevel1 to NeedLevel3: a required island level
            // followed by how many buildings it allows. Example: levels 1/5/10 with adders 1/1/2
            // at island level 6 give a total of 2.
            for( int i = start; i <= end; i += 2 )
            {
                int needLevel = GameData_Building.GetBuildingResLevelCountValue( buildingType, (GameData_Building.BuildingResLevelCountDataEnum)i );
                int adder = GameData_Building.GetBuildingResLevelCountValue( buildingType, (GameData_Building.BuildingResLevelCountDataEnum)( i + 1 ) );

                // A level of -1 marks an unused tier.
                if( needLevel == -1 )
                {
                    continue;
                }

                if( islandLevel >= needLevel )
                {
                    total += adder;
                }
            }

            // The effective limit is the tier sum, not BuildMaxCount. If no tier is reached the
            // total is 0, so the building is count-locked even with none built.
            maxCount = total;

            lockCount = ( srcCount >= maxCount );

            // Example: 2 built with a limit of 2 shows a red "2" followed by "/2".
            txtMaxCount.SetText( string.Format( lockCount ? "<color=red>{0}</color>/{1}" : "{0}/{1}", srcCount, maxCount ) );
            txtMaxCount.gameObject.SetActive( true );
        }
        else
        {
            txtMaxCount.gameObject.SetActive( false );
        }

        lockBuilding = false;

        int reqResType = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.BuildResType );
        int reqResCount = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.BuildResCount );

        // Hidden first so a box re-initialised after the resource was gained does not keep showing
        // the lock.
        tranLock.gameObject.SetActive( false );
        if( reqResType != -1 )
        {
            // A BuildResType of -1 means there is no resource requirement.
            lockBuilding = !StaticHelper.IsRescoureTypeCountMoreThat( reqResType, reqResCount );
            if( lockBuilding )
            {
                tranLock.gameObject.SetActive( true );

                imgLockResType.sprite = IconLoader.GetResourceTypeIcon_Lock( (ResourceType)reqResType );
                imgLockResType.SetNativeSize();

                txtLockResCount.SetText( string.Format( "x{0}", reqResCount ) );
            }
        }

        // Either lock disables buying, but the dark mask appears only for the count limit.
        Lock( lockCount || lockBuilding );

        if( imgMask != null )
        {
            imgMask.gameObject.SetActive( lockCount );
        }
    }

    public void InitOtherIcon()
    {
        int createDay = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.CreateDay );
        int totalDay = MonkeyTimer.SubTimeYMD( createDay );
        // Shows the New badge when the value from MonkeyTimer.SubTimeYMD for the building's
        // creation day is 10 or less.
        if( totalDay <= 10 )
        {
            imgNew.gameObject.SetActive( true );
        }
        else
        {
            imgNew.gameObject.SetActive( false );
        }


        FloorBox.FloorBoxType floorType = (FloorBox.FloorBoxType)GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.FloorBoxType );

        // All optional badges start hidden; the steps below switch on only those that apply.
        tranItemIcon.gameObject.SetActive( false );
        tranActorIcon.gameObject.SetActive( false );

        tranStorageIcon.gameObject.SetActive( false );

        tranCivil.gameObject.SetActive( false );
        tranDefence.gameObject.SetActive( false );

        int MaxCount = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.BuildMaxCount );

        switch( floorType )
        {
            case FloorBox.FloorBoxType.MAIN:
                //  Actor
                int srcCountActor = StaticHelper.GetCountOfActorBuildIn( buildingType );
                // Uses the raw BuildMaxCount, not the level-based limit from InitLocker. Example:
                // a max of 3 with AddActor 2 gives a cap of 6 actors.
                int buildinActor = MaxCount * GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.AddActor );

                // The actor badge shows when there is no build limit or when fewer actors are
                // housed than the cap allows.
                if( ( MaxCount <= 0 )
                    || ( ( MaxCount > 0 ) && ( srcCountActor < buildinActor ) ) )
                {
                    tranActorIcon.gameObject.SetActive( true );
                    int addActor = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.AddActor );
                    txtActorCount.SetText( string.Format( "+{0}", addActor ) );
                }
                else
                {
                    tranActorIcon.gameObject.SetActive( false );
                }

                break;
            default:
                //  Item
                tranItemIcon.gameObject.SetActive( true );

                break;
        }

        //  Storage
        int storage = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.StoreVal );
        // Storage, civil and defence badges appear only for positive values.
        if( storage > 0 )
        {
            tranStorageIcon.gameObject.SetActive( true );
            txtStorageCount.SetText( string.Format( "+{0}", storage ) );
        }

        int civil = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.CivilVal );
        if( civil > 0 )
        {
            tranCivil.gameObject.SetActive( true );
            txtCivilCount.SetText( string.Format( "+{0}", civil ) );
        }

        int defence = GameData_Building.GetBuildingValue( buildingType, GameData_Building.BuildingDataEnum.DefenceVal );
        if( defence > 0 )
        {
            tranDefence.gameObject.SetActive( true );
            txtDefenceCount.SetText( string.Format( "+{0}", defence ) );
        }

        imgBG.sprite = IconLoader.GetBuildingBG( floorType );
    }

    /// <summary>
    /// _index picks slot 0 to 3 in tranCoinVals, imgCoins and txtCounts, so each list needs at
    /// least four entries. A _reqType of -1 hides the slot.
    /// </summary>
    public void InitSellValue( int _index, int _reqType, int _count )
    {
        if( _reqType != -1 )
        {
            tranCoinVals[_index].gameObject.SetActive( true );
            imgCoins[_index].sprite = IconLoader.GetResourceTypeIcon( _reqType );
            imgCoins[_index].SetNativeSize();
            txtCounts[_index].SetText( string.Format("x{0}",FormatUtils.FormatPickCoin( _count )) );
            if( StaticHelper.IsRescoureTypeCountMoreThat( _reqType, _count ) )
            {
                // Brown text when the player can afford this amount, red otherwise. Both colours
                // have full alpha, which undoes any earlier dimming by Lock until Lock runs again.
                txtCounts[_index].SetColor( new Color( 96f / 255f, 56f / 255f, 19f / 255f ) );
            }
            else
            {
                txtCounts[_index].SetColor( Color.red );
            }

            sellValues.Add( _reqType );
        }
        else
        {
            tranCoinVals[_index].gameObject.SetActive( false );
        }
    }
    #endregion

    #region InforBox
    public void InitInforBox()
    {
        // Rows from an earlier opening are destroyed so each opening rebuilds the list from
        // scratch.
        if( items != null )
        {
            for( int i = 0; i < items.Count; ++i )
            {
                Destroy( items[i].gameObject );
            }
        }
        items = new List<ResTypeAndValueRowObj>();

        int start = (int)GameData_Building.BuildingDataEnum.RewardType1;
        int end = (int)GameData_Building.BuildingDataEnum.RewardType5;

        // Steps through RewardType1 to RewardType5 as pairs: a resource type followed by its
        // count.
        for( int i = start; i <= end; i += 2 )
        {
            int resType = GameData_Building.GetBuildingValue( buildingType, (GameData_Building.BuildingDataEnum)( i ) );
            int count = GameData_Building.GetBuildingValue( buildingType, (GameData_Building.BuildingDataEnum)( i + 1 ) );
            AddItemRow( resType, count );
        }
    }

    public void AddItemRow( int _resType, int _count )
    {
        // A type of -1 is an empty reward slot, and no row is made for it.
        if( _resType == -1 )
        {
            return;
        }

        GameObject item = Instantiate( itemRowObj, Vector3.zero, Quaternion.identity ) as GameObject;
        item.name = string.Format( "{0}", "_Row" );
        // SetParent keeps the world transform, so the local position, rotation and scale are reset
        // to sit the row neatly in the box.
        item.transform.SetParent( tranItemBox );
        item.transform.localPosition = Vector3.zero;
        item.transform.localEulerAngles = Vector3.zero;
        item.transform.localScale = Vector3.one;

        item.SetActive( true );

        ResTypeAndValueRowObj row = item.GetComponent<ResTypeAndValueRowObj>();
        row.Init( _resType, _count, -1 );
        items.Add( row );
    }

    /// <summary>
    /// Formats the resource name and count as "Namex5", or returns an empty string for type -1.
    /// </summary>
    public string GetMessage( int _resType, int _count )
    {
        if( _resType == -1 )
        {
            return string.Empty;
        }

        return string.Format( "{0}x{1}", StaticHelper.GetResTypeName( _resType ), _count );
    }
    #endregion

    public void Lock( bool _lock )
    {
        locked = _lock;
        // This disables the button component itself rather than making it non-interactable, and
        // the price icons and texts are dimmed to half alpha.
        btnBuy.enabled = !_lock;

        for( int i = 0; i < imgCoins.Count; ++i )
        {
            Color cTmp = imgCoins[i].color;
            cTmp.a = _lock ? 0.5f : 1f;

            imgCoins[i].color = cTmp;
        }

        for( int i = 0; i < txtCounts.Count; ++i )
        {
            Color cTmp = txtCounts[i].GetColor();
            cTmp.a = _lock ? 0.5f : 1f;

            txtCounts[i].SetColor( cTmp );
        }
    }

    public void RemoveButton()
    {
        btnBuy.enabled = false;
        btnInfor.gameObject.SetActive( false );
    }

    #region InforBox
    public void ShowInforBox()
    {
        // Calling this again while the panel is open closes it, so btnInfor works as a toggle.
        if( IsShowedInforBox() )
        {
            HoldInforBox();
            return;
        }

        InitInforBox();

        tranInforBox.gameObject.SetActive( true );

        // The coroutine is stored so that closing the panel by hand can cancel the pending
        // auto-hide.
        ienumHoldInforBox = IEnumHoldInforBox();
        StartCoroutine( ienumHoldInforBox );
    }

    public void HoldInforBox()
    {
        // Does nothing when the panel is already hidden.
        if( IsShowedInforBox() )
        {
            if( ienumHoldInforBox != null )
            {
                StopCoroutine( ienumHoldInforBox );
                ienumHoldInforBox = null;
            }
            tranInforBox.gameObject.SetActive( false );
        }
    }

    /// <summary>
    /// Closes the panel five seconds after it opened, unless HoldInforBox has already stopped it.
    /// </summary>
    IEnumerator IEnumHoldInforBox()
    {
        yield return new WaitForSeconds( 5f );
        HoldInforBox();
    }
    #endregion

    public void SetNewBuildingIcon( bool _show )
    {
        tranNewBuilding.gameObject.SetActive( _show );
    }

    public int GetBoxID()
    {
        return (int)this.boxID;
    }

    public int GetBuyBuildingType()
    {
        return (int)buildingType;
    }

    public bool IsLocked()
    {
        return locked;
    }

    public bool IsLockCount()
    {
        return lockCount;
    }

    public bool IsShowLockIcon()
    {
        // Reflects only the required-resource lock, not the count lock.
        return tranLock.gameObject.activeSelf;
    }

    public bool IsShowedInforBox()
    {
        return tranInforBox.gameObject.activeSelf;
    }

    public Button GetMainButton()
    {
        return btnBuy;
    }

    /// <summary>
    /// Searches only the price slots recorded by the last InitBuildingSellValue; empty slots are
    /// never listed.
    /// </summary>
    public bool HadResType( int _resType )
    {
        for( int i = 0; i < sellValues.Count; ++i )
        {
            if( sellValues[i] == _resType )
            {
                return true;
            }
        }
        return false;
    }
}
