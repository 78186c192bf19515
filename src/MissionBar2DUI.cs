using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Mission bar of the main page: one MissionBoxObj per displayed mission, with its finish and
/// new marks, and the pop-up shown when a mission has just been finished.
/// </summary>
public class MissionBar2DUI : MonoBehaviour
{
    [Header("MissionBar")]
    public Transform tranContent = null;
    public List<MissionBoxObj> missionBoxs = null;

    [Space(5)]
    public GameObject missionBoxObj = null;

    [Header("PopUp")]
    public Transform tranPopUp = null;
    public MissionBoxObj popUpBox = null;
    public float popUpTime = 3f;

    IEnumerator ienumPopUp = null;

    //---------------------------
    public void Init()
    {
        tranPopUp.gameObject.SetActive(false);
        UpdateMissionBox();
    }

    //---------------------------
    /// <summary>
    /// Rebuilds the boxes from the profile's displayed missions. A mission is marked new while it
    /// is unfinished and none of its requirements has progressed.
    /// </summary>
    public void UpdateMissionBox()
    {
        CleanMissionBox();

        foreach (var item in StaticHelper.GetUserProfile().getUserMission())
        {
            DataObject.UserMission mission = item.Value;
            if (mission.getDisplay() == false) continue;

            bool isNew = mission.getFinish() == false && mission.progress.TrueForAll(p => p == 0);

            GameObject gObj = Instantiate(missionBoxObj, Vector3.zero, Quaternion.identity) as GameObject;
            gObj.name = string.Format("{0}", (int)item.Key);
            gObj.transform.SetParent(tranContent);
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localScale = Vector3.one;
            gObj.SetActive(true);

            MissionBoxObj box = gObj.GetComponent<MissionBoxObj>();
            // The profile keeps no display day.
            box.Init(item.Key, 0, mission.getFinish(), isNew);
            box.Show();
            missionBoxs.Add(box);
        }
    }

    void CleanMissionBox()
    {
        if (missionBoxs != null)
        {
            for (int i = 0; i < missionBoxs.Count; i++)
            {
                if (missionBoxs[i] != null) Destroy(missionBoxs[i].gameObject);
            }
        }
        missionBoxs = new List<MissionBoxObj>();
    }

    //---------------------------
    /// <summary>
    /// Shows the finished mission in the pop-up for popUpTime seconds.
    /// </summary>
    public void ShowPopUpMissionBox(int _missionID)
    {
        tranPopUp.gameObject.SetActive(true);
        popUpBox.Init(_missionID, 0, true);
        popUpBox.Show();

        if (ienumPopUp != null) StopCoroutine(ienumPopUp);
        ienumPopUp = IEnumHoldPopUp();
        StartCoroutine(ienumPopUp);
    }

    IEnumerator IEnumHoldPopUp()
    {
        yield return new WaitForSeconds(popUpTime);
        tranPopUp.gameObject.SetActive(false);
        ienumPopUp = null;
    }
}
