using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// Building shop: one BuyBuildingBoxObj tile per building offer of the sell list (its 11-field
/// records), opened for the floor box selected when it opens.
/// </summary>
public class MainBuildingBox2DUI : MonoBehaviour
{
    [Header("BuildingBox")]
    public Transform tranSelf = null;

    [Header("ScrollView")]
    public ScrollRect scrollRect = null;
    public Transform tranContent = null;

    [Header("SellList")]
    public List<SellListData> sellDatas = null;
    public List<BuyBuildingBoxObj> buildingBoxObjs = null;

    [Header("BuyBuildingBoxObj")]
    public GameObject buyBuildingBoxObj = null;

    [Header("State")]
    public FloorBox selectedFloorBox = null;

    //---------------------------
    public void Init()
    {
        InitSellListData();
        CreateBuildingBoxListObj(-1);
        Hold();
    }

    //---------------------------
    /// <summary>
    /// Keeps the building offers of the building sell list that are on sale.
    /// </summary>
    public void InitSellListData()
    {
        sellDatas = new List<SellListData>();
        string[] newDatas = GameData_Building.GetSellList().Split('|');
        for (int i = 0; i < newDatas.Length; i++)
        {
            SellListData data = new SellListData();
            data.Init(sellDatas.Count, newDatas[i]);
            if (data.onSell == true)
            {
                sellDatas.Add(data);
            }
        }
    }

    //---------------------------
    /// <summary>
    /// One tile per offer; with a building id other than -1 only that building's offers.
    /// </summary>
    void CreateBuildingBoxListObj(int _buildingID)
    {
        scrollRect.horizontalNormalizedPosition = 0f;
        CleanBuildingBoxList();

        for (int i = 0; i < sellDatas.Count; i++)
        {
            if (_buildingID != -1 && sellDatas[i].GetType() != _buildingID) continue;

            GameObject gObj = Instantiate(buyBuildingBoxObj, Vector3.zero, Quaternion.identity) as GameObject;
            gObj.name = string.Format("{0}", i);
            gObj.transform.SetParent(tranContent);
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localEulerAngles = Vector3.zero;
            gObj.transform.localScale = Vector3.one;
            gObj.SetActive(true);

            BuyBuildingBoxObj box = gObj.GetComponent<BuyBuildingBoxObj>();
            box.Init(sellDatas[i]);
            buildingBoxObjs.Add(box);
        }
        UpdateNewBuildingIcon();
    }

    void CleanBuildingBoxList()
    {
        for (int i = 0; i < buildingBoxObjs.Count; i++)
        {
            Destroy(buildingBoxObjs[i].gameObject);
        }
        buildingBoxObjs = new List<BuyBuildingBoxObj>();
    }

    //---------------------------
    /// <summary>
    /// Opens the box for the floor box selected in GameManager, listing the offers of the
    /// building id (-1 for all).
    /// </summary>
    public void Show(int _buildingID)
    {
        selectedFloorBox = GameManager.Instance().GetSelectionActiveFloorBox();
        tranSelf.gameObject.SetActive(true);
        CreateBuildingBoxListObj(_buildingID);
    }

    public void Hold()
    {
        for (int i = 0; i < buildingBoxObjs.Count; i++)
        {
            buildingBoxObjs[i].HoldInforBox();
        }
        tranSelf.gameObject.SetActive(false);
    }

    public FloorBox GetSelectedFloorBox()
    {
        return selectedFloorBox;
    }

    //---------------------------
    /// <summary>
    /// A tile is marked new while its building can be bought and none is owned yet.
    /// </summary>
    public void UpdateNewBuildingIcon()
    {
        for (int i = 0; i < buildingBoxObjs.Count; i++)
        {
            BuyBuildingBoxObj box = buildingBoxObjs[i];
            box.SetNewBuildingIcon(IsNewBuilding(box));
        }
    }

    public bool HadNewBuilding()
    {
        for (int i = 0; i < buildingBoxObjs.Count; i++)
        {
            if (IsNewBuilding(buildingBoxObjs[i])) return true;
        }
        return false;
    }

    bool IsNewBuilding(BuyBuildingBoxObj _box)
    {
        return _box.IsLocked() == false && StaticHelper.GetCountOfBuilding(_box.GetBuyBuildingType()) == 0;
    }
}
