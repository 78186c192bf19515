/*
 * One store row: Init shows a resource and its count, and shows the sell button only if allowed.
 * Pressing it routes through ButtonClick to SellItem, which trades one unit for one coin.
 */
using UnityEngine;
using UnityEngine.UI;

using LitJson;
using DataLoader;
using CodeStage.AntiCheat.ObscuredTypes;

public class StoreRowObj : MonoBehaviour
{
    public Transform tranSelf;
    public Transform tranMainBox;
    public Transform tranDownBox;

    [Header("UI")]
    public Button btnSell;

    public MainFont txtSell;

    public ResTypeAndValueRowObj mainBox;

    private void Start()
    {

    }

    public void ButtonClick(Button _btn)
    {
        if (_btn == btnSell)
        {
            SellItem();
        }
    }

    public void Init(int _resType, long _count, bool _canSell)
    {
        // Passing -1 as the third argument shows the count without an owned-versus-needed
        // comparison.
        mainBox.Init(_resType, _count , -1);
        mainBox.SetCanSearch(true);
        mainBox.SetBGColor(UIColor.GetResTypeColor(_resType));
        btnSell.gameObject.SetActive(_canSell);

        txtSell.SetText(GameText.getInstance().GetOther(36));
    }

    /// <summary>
    /// 販賣商店物品給一個金幣
    /// </summary>
    public void SellItem()
    {
        long _sellCount = 1;

        // Coins are added, the profile saved and the store UI refreshed only when UseResourceType
        // returns true; on false nothing happens.
        if (StaticHelper.UseResourceType(mainBox.GetResType(), _sellCount) == true)
        {
            StaticHelper.addUserProfileValue_Coin(1);
            StaticHelper.SaveUserProfile_Locally(true);

            MainGame2DUI.Instance().AddTilpItemBox(null, string.Format("x{0}", _sellCount) , 1);
            MainGame2DUI.Instance().UpdateALLStoreUICountValue(false);
        }
        else
        {

        }
        
    }
}
