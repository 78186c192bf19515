/*
 * Displays one purchasable resource pack: Init shows the resource icon, a "+amount" label and a
 * price string prefixed by a GameText entry. It stores an order ID and resource type for the
 * caller to read back. PlayAnim slides the content in from the left after a delay.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

public class BuyCoinButtonObj : MonoBehaviour
{
    [Header( "Layer" )]
    public Transform tranSelf;
    public RectTransform tranChild;

    [Header( "UI" )]
    public Button btnClick;
    public Image imgIcon;
    public MainFont txtCount;
    public MainFont txtDollar;

    [Header( "State" )]
    public ResourceType resType = ResourceType.Coins;
    public int orderID = -1;

    public void Init( int _ID, ResourceType _resType, ObscuredInt _count, string _dollar )
    {
        orderID = _ID;
        resType = _resType;
        imgIcon.sprite = IconLoader.GetResourceTypeIcon( _resType );
        txtCount.SetText( string.Format( "+{0}", FormatUtils.FormatPickCoin( (int)_count ) ) );
        txtDollar.SetText( string.Format( "{0}{1}", GameText.getInstance().GetOther( 2 ), _dollar ) );

        imgIcon.SetNativeSize();
    }

    public void PlayAnim( float _delay )
    {
        // Stops any earlier slide so repeated calls restart cleanly from the offset position.
        LeanTween.pause( tranChild.gameObject );
        LeanTween.cancel( tranChild.gameObject );

        tranChild.anchoredPosition3D = new Vector3( -20f, 0f, 0f );
        LeanTween.delayedCall( tranChild.gameObject, _delay, () =>
        {
            // Slides x from -20 to 0 over 0.1 seconds through MoveCanvasRenderer, then sets
            // exactly 0 so easing leaves no remainder.
            LeanTween.value( tranChild.gameObject, MoveCanvasRenderer, -20f, 0f, 0.1f ).setEase( LeanTweenType.easeOutQuad ).setOnComplete( () =>
            {
                tranChild.anchoredPosition3D = new Vector3( 0f, 0f, 0f );
            } );
        } );
    }

    public void MoveCanvasRenderer( float _val )
    {
        tranChild.anchoredPosition3D = new Vector3( _val, 0f, 0f );
    }

    public ResourceType GetResourceType()
    {
        return resType;
    }

    public int GetOrderID()
    {
        return orderID;
    }

    public Button GetButton()
    {
        return btnClick;
    }
}
