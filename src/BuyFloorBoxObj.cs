/*
 * Shows one floor tile offered for sale, built either from a SellListData record or from explicit
 * values. Both Init overloads store the ID, floor type, price resource and amount, then run
 * InitBoxUI. InitBoxUI sets the price icon and "xN" text, and for a real floor type also the floor
 * icon and a New badge. Lock switches the buy button's interactable state, while RemoveButton
 * disables the component outright.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

public class BuyFloorBoxObj : MonoBehaviour
{
    [Header( "Layer" )]
    public Transform tranSelf;
    public Transform tranInforBox;

    [Header( "UI" )]
    public Image imgFloor;
    public Image imgCoin;
    public Image imgNew;

    public MainFont txtCount;

    [Space( 10 )]
    public Button btnBuy;

    [Header( "Infor" )]
    public ObscuredInt boxID = -1;
    public ResourceType coinType = ResourceType.Coins;
    public Floor.FloorType floorType;
    public int count;

    [Header( "State" )]
    public bool locked;

    public void Init( SellListData _sellData )
    {
        boxID = _sellData.id;
        floorType = _sellData.GetFloorType();

        coinType = _sellData.resType;
        count = (int)_sellData.count;

        InitBoxUI();
    }

    public void Init( ObscuredInt _boxID, Floor.FloorType _floorType, ResourceType _coinType, int _count )
    {
        this.boxID = _boxID;
        this.floorType = _floorType;
        this.coinType = _coinType;
        this.count = _count;

        InitBoxUI();
    }

    public void InitBoxUI()
    {
        imgCoin.sprite = IconLoader.GetResourceTypeIcon( coinType );
        imgCoin.SetNativeSize();

        txtCount.SetText( string.Format( "x{0}", FormatUtils.FormatPickCoin( count ) ) );

        // For FloorNULL the floor icon and New badge are left untouched, keeping whatever state
        // they already had.
        if( floorType != Floor.FloorType.FloorNULL )
        {
            imgFloor.sprite = IconLoader.GetFloorIcon( floorType );
            imgFloor.SetNativeSize();

            int createDay = GameData_Floor.GetFloorValue( floorType, GameData_Floor.FloorDataEnum.CreateDay );
            int totalDay = MonkeyTimer.SubTimeYMD( createDay );
            // The New badge follows the same 10-or-less rule on MonkeyTimer.SubTimeYMD used for
            // buildings.
            if( totalDay <= 10 )
            {
                imgNew.gameObject.SetActive( true );
            }
            else
            {
                imgNew.gameObject.SetActive( false );
            }
        }
    }

    public void Lock( bool _lock )
    {
        locked = _lock;
        // Sets interactable rather than enabled, so the button stays visible but greyed out.
        btnBuy.interactable = !_lock;
    }

    public void RemoveButton()
    {
        btnBuy.enabled = false;
    }

    #region Operation
    public int GetBoxID()
    {
        return (int)this.boxID;
    }

    public bool IsLocked()
    {
        return locked;
    }
    #endregion
}
