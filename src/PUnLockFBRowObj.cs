/*
 * Shows the resources needed to unlock one floor level. The level number becomes the label, then
 * each type/count pair from the unlock table gets one row. Each row is cloned from rowObj under
 * tranList and added to rowObjs.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;

public class PUnLockFBRowObj : MonoBehaviour
{
    [Header("UI")]
    public TextMeshProUGUI txtLevel;
    public Transform tranList;

    public List<ResTypeAndValueRowObj> rowObjs;

    [Header("RowObj")]
    public GameObject rowObj;

    private void Start()
    {

    }

    public void Init(int _index)
    {
        txtLevel.text = string.Empty + _index;

        int iStart1 = (int)GameData_Default.UnLockFloorDataEnum.UnLockResourceType01ID;
        int iEnd1 = (int)GameData_Default.UnLockFloorDataEnum.UnLockResourceCount05;

        // Walks the enum from the first type ID to the last count in steps of two, treating each
        // value and the next as type and count. Pairs whose type is the error value are skipped.
        for (int i = iStart1; i <= iEnd1; i += 2)
        {
            int type = GameData_Default.GetUnLockFloorValue(_index, (GameData_Default.UnLockFloorDataEnum)(i));
            int count = GameData_Default.GetUnLockFloorValue(_index, (GameData_Default.UnLockFloorDataEnum)(i + 1));
            if (type == (int)GameData_Default.DefineValue.ErrorValue)
            {
                continue;
            }

            AddItemRow(type, count, true);
        }
    }

    /// <summary>
    /// Same cloning steps as the mission row: skip type -1, parent under tranList, reset the local
    /// transform, activate, then init with -1L.
    /// </summary>
    public void AddItemRow(int _resType, int _count, bool _checkCount = false)
    {
        if (_resType == -1)
        {
            return;
        }
        GameObject instance = Instantiate(rowObj, Vector3.zero, Quaternion.identity) as GameObject;
        instance.transform.name = string.Format("{0}", "_BtnRow");
        instance.transform.SetParent(this.tranList);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        instance.SetActive(true);

        ResTypeAndValueRowObj row = instance.GetComponent<ResTypeAndValueRowObj>();
        row.Init(_resType, _count, -1L);
        rowObjs.Add(row);
    }
}
