/*
 * Fills one mission row with a label of the two IDs and one resource row per building requirement
 * under tranList1. Armor requirements get one row each under tranList2. Each row is cloned from
 * the rowObj template and collected in rowObjs. Requirement pairs are read from the mission set
 * data by walking enum values in steps of two.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System.Collections.Generic;

public class PMissionRowObj : MonoBehaviour
{
    [Header("UI")]
    public Image imgBuilding;
    public TextMeshProUGUI txtName;
    public Transform tranList1;
    public Transform tranList2;

    public List<ResTypeAndValueRowObj> rowObjs;

    [Header("RowObj")]
    public GameObject rowObj;

    private void Start()
    {

    }
    
    public void Init(int _MissionSetID, int _MissionSetDataSubID)
    {
        // Each Init starts a fresh list. Only the sub ID is used to look up data; the set ID
        // appears only in the label.
        rowObjs = new List<ResTypeAndValueRowObj>();
        txtName.text = string.Format("{0}-{1}", _MissionSetID, _MissionSetDataSubID);

        int iStart1 = (int)GameData_MissionData.MissionSetDataEnum.MissionBuildingID;
        int iEnd1 = (int)GameData_MissionData.MissionSetDataEnum.MissionBuildingCount;

        int iStart2 = (int)GameData_MissionData.MissionSetDataEnum.MissionArmorID;
        int iEnd2 = (int)GameData_MissionData.MissionSetDataEnum.MissionArmorCount;
        // Assumes each ID enum value is directly followed by its count value, so i and i + 1 form
        // a pair. Example: a range of 4 to 9 reads the pairs (4,5), (6,7) and (8,9).
        for (int i = iStart1; i <= iEnd1; i += 2 )
        {
            int type = GameData_MissionData.GetMissionSetData(_MissionSetDataSubID, (GameData_MissionData.MissionSetDataEnum)(i));
            int count = GameData_MissionData.GetMissionSetData(_MissionSetDataSubID, (GameData_MissionData.MissionSetDataEnum)(i + 1));
            if (type == (int)GameData_MissionData.DefineValue.ErrorValue)
            {  //building id deafult = -1
                continue;
            }
            
            AddItemRow(type,count, tranList1);
        }

        for (int i = iStart2; i <= iEnd2; i += 2)
        {
            int type = GameData_MissionData.GetMissionSetData(_MissionSetDataSubID, (GameData_MissionData.MissionSetDataEnum)(i));
            int count = GameData_MissionData.GetMissionSetData(_MissionSetDataSubID, (GameData_MissionData.MissionSetDataEnum)(i+1));
            if (type == (int)GameData_MissionData.DefineValue.ErrorValue)
            {
                continue;
            }
            AddItemRow(type, count, tranList2);
            
        }
    }
    
    /// <summary>
    /// Creates no row for a resource type of -1.
    /// </summary>
    public void AddItemRow(int _resType, int _count, Transform _tranList)
    {
        if (_resType == -1)
        {
            return;
        }
        GameObject instance = Instantiate(rowObj, Vector3.zero, Quaternion.identity) as GameObject;
        instance.transform.name = string.Format("{0}", "_BtnRow");
        // SetParent keeps the world position, so the local transform is reset afterwards to sit at
        // the list's origin with no rotation and unit scale.
        instance.transform.SetParent(_tranList);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localEulerAngles = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        // Activated explicitly because the clone takes on the template's active state.
        instance.SetActive(true);

        ResTypeAndValueRowObj row = instance.GetComponent<ResTypeAndValueRowObj>();
        row.Init(_resType, _count, -1L);
        rowObjs.Add(row);
    }
}
