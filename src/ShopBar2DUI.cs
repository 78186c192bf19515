using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shop button of the main page and the shop state it leaves: buying a floor hides the button
/// until the purchase is confirmed or cancelled.
/// </summary>
public class ShopBar2DUI : MonoBehaviour
{
    [Header("ShopBar")]
    public Button btnShop = null;
    public Transform tranNewMark = null;

    //---------------------------
    public void Init()
    {
        ShowShopButton(true);
    }

    //---------------------------
    /// <summary>
    /// Back to normal play: the state is cleared, the floor boxes lose their marks and the shop
    /// button returns.
    /// </summary>
    public void ExitShopState()
    {
        GameManager.Instance().SetState(GameManager.State.NULL);
        FloorController.Instance().HoldALLSameFloorInFloorBox(Floor.FloorType.FloorNULL, false);
        ShowShopButton(true);
    }

    public void ShowShopButton(bool _show)
    {
        btnShop.gameObject.SetActive(_show);
    }

    /// <summary>
    /// The "new building" mark on the shop button.
    /// </summary>
    public void ShowNewMark(bool _show)
    {
        tranNewMark.gameObject.SetActive(_show);
    }
}
