/*
 * Shows the player's coin, gem, island-level and free/total actor counters, and builds the store
 * pack list for coins or gems on request. Init hides the list and fills the counters. UpdateValue
 * reads the profile and ActorController again each time, so it must be called after coins, gems or
 * actors change. Showing a list parses SellPackList into four-number records, keeps the packs of
 * the asked type and spawns one button each; hiding or showing again destroys the buttons made
 * before.
 */
using UnityEngine;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

/// <summary>
/// Counters of the main page (coins, gems, island level, actors) and the coin and gem sell lists
/// that open from them.
/// </summary>
public class ActorInforBox2DUI : MonoBehaviour
{
    [Header("InforBox")]
    public MainFont txtCoin = null;
    public MainFont txtGem = null;
    public MainFont txtLevel = null;
    public MainFont txtActor = null;

    [Header("SellList")]
    public Transform tranSellList = null;
    public Transform tranSellContent = null;
    public List<BuyCoinButtonObj> sellButtons = null;

    [Space(5)]
    public GameObject buyCoinButtonObj = null;

    [Header("Setting")]
    public float buttonAnimDelay = 0.05f;

    [Header("State")]
    public ResourceType sellListType = ResourceType.NULL;

    #region Data
    /// <summary>
    /// Store packs: order id, resource type (1 coins, 2 gems), count, price in US cents.
    /// </summary>
    public static ObscuredString SellPackList = "1,1,1000,99|2,1,6000,499|3,1,15000,999|4,2,20,99|5,2,120,499|6,2,300,999";
    #endregion

    //---------------------------
    public void Init()
    {
        // HoldSellList runs first so the list starts hidden and its buttons are gone before the
        // counters are filled.
        HoldSellList();
        UpdateValue();
    }

    //---------------------------
    public void UpdateValue()
    {
        DataObject.UserProfile profile = StaticHelper.GetUserProfile();
        txtCoin.SetText(profile.getUserCoins().FormatPickCoin());
        txtGem.SetText(profile.getUserDiamond().FormatPickCoin());
        txtLevel.SetText(string.Format("{0} {1}", GameText.getInstance().GetOther(3), StaticHelper.GetIslandLevel()));

        ActorController actorController = ActorController.Instance();
        // Free actors over all actors: with 3 of 5 at work this shows "2/5".
        txtActor.SetText(string.Format("{0}/{1}", actorController.GetFreeActorCount(), actorController.GetActorCount()));
    }

    #region SellList
    //---------------------------
    public void ShowSellCoinList(bool _show)
    {
        ShowSellList(ResourceType.Coins, _show);
    }

    public void ShowSellDiamondList(bool _show)
    {
        ShowSellList(ResourceType.Gems, _show);
    }

    /// <summary>
    /// Lists one BuyCoinButtonObj per store pack of the resource type; each slides in after the
    /// one before it.
    /// </summary>
    void ShowSellList(ResourceType _resType, bool _show)
    {
        if (_show == false)
        {
            HoldSellList();
            return;
        }

        CleanSellList();
        sellListType = _resType;
        tranSellList.gameObject.SetActive(true);

        // Each record needs four numbers; on a null result the list stays open but empty, as the
        // old buttons were already removed.
        List<int[]> packs = GameData_Checker.ParseRecords("ActorInforBox2DUI.SellPackList", SellPackList, 4);
        if (packs == null) return;

        for (int i = 0; i < packs.Count; i++)
        {
            // Field 1 is compared as a ResourceType, so only packs of the requested kind get a
            // button.
            if ((ResourceType)packs[i][1] != _resType) continue;

            GameObject gObj = Instantiate(buyCoinButtonObj, Vector3.zero, Quaternion.identity) as GameObject;
            gObj.name = string.Format("{0}", packs[i][0]);
            gObj.transform.SetParent(tranSellContent);
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localScale = Vector3.one;
            gObj.SetActive(true);

            BuyCoinButtonObj button = gObj.GetComponent<BuyCoinButtonObj>();
            // The price is kept in cents and shown with two decimals in invariant culture: 499
            // becomes "4.99" on any device locale.
            button.Init(packs[i][0], _resType, packs[i][2], (packs[i][3] / 100.0).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
            // The delay grows with the buttons already added: with 0.05 the third button waits 0.1
            // seconds.
            button.PlayAnim(sellButtons.Count * buttonAnimDelay);
            sellButtons.Add(button);
        }
    }

    public void HoldSellList()
    {
        sellListType = ResourceType.NULL;
        tranSellList.gameObject.SetActive(false);
        CleanSellList();
    }

    void CleanSellList()
    {
        for (int i = 0; i < sellButtons.Count; i++)
        {
            Destroy(sellButtons[i].gameObject);
        }
        // A fresh list makes the next ShowSellList stagger start again from zero delay.
        sellButtons = new List<BuyCoinButtonObj>();
    }
    #endregion
}
