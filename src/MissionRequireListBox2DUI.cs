using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// List of the floor boxes that ask for a mission requirement (their saved mission set id is set):
/// one MissionRequireBoxObj per such floor box, showing whether its requirement is met.
/// </summary>
public class MissionRequireListBox2DUI : MonoBehaviour
{
    [Header("RequireListBox")]
    public Transform tranSelf = null;
    public Transform tranContent = null;
    public List<MissionRequireBoxObj> requireBoxs = null;

    [Space(5)]
    public GameObject missionRequireBoxObj = null;

    [Header("Setting")]
    public float boxAnimDelay = 0.1f;
    public float cameraMoveTime = 0.2f;

    [Header("State")]
    public int selectedBoxID = -1;

    //---------------------------
    public void Init()
    {
        Hold();
    }

    //---------------------------
    /// <summary>
    /// Opens the list, rebuilt from the profile's floor boxes in id order.
    /// </summary>
    public void Show()
    {
        CleanRequireBoxs();
        tranSelf.gameObject.SetActive(true);

        List<DataObject.UserFloorBox> userFloorBoxs = new List<DataObject.UserFloorBox>(StaticHelper.GetUserProfile().getUserFloorBox().Values);
        userFloorBoxs.Sort((a, b) => a.floorBoxID.CompareTo(b.floorBoxID));

        for (int i = 0; i < userFloorBoxs.Count; i++)
        {
            if ((int)userFloorBoxs[i].getMissionID() == -1) continue;

            GameObject gObj = Instantiate(missionRequireBoxObj, Vector3.zero, Quaternion.identity) as GameObject;
            gObj.name = string.Format("{0}", userFloorBoxs[i].floorBoxID);
            gObj.transform.SetParent(tranContent);
            gObj.transform.localPosition = Vector3.zero;
            gObj.transform.localScale = Vector3.one;
            gObj.SetActive(true);

            MissionRequireBoxObj box = gObj.GetComponent<MissionRequireBoxObj>();
            box.boxID = requireBoxs.Count;
            box.Init();
            box.Init(userFloorBoxs[i].floorBoxID);
            box.Show(true);
            box.PlayAnim(requireBoxs.Count * boxAnimDelay);
            requireBoxs.Add(box);
        }
    }

    public void Hold()
    {
        selectedBoxID = -1;
        tranSelf.gameObject.SetActive(false);
        CleanRequireBoxs();
    }

    void CleanRequireBoxs()
    {
        for (int i = 0; i < requireBoxs.Count; i++)
        {
            Destroy(requireBoxs[i].gameObject);
        }
        requireBoxs = new List<MissionRequireBoxObj>();
    }

    //---------------------------
    /// <summary>
    /// A tapped box is selected and re-checked against the held resources (its row redrawn with
    /// _updateUI); its floor box becomes the selected one and the camera moves onto it.
    /// </summary>
    public void ClickMissionRequireListBox(int _boxID, bool _updateUI)
    {
        selectedBoxID = _boxID;
        MissionRequireBoxObj box = requireBoxs[_boxID];
        box.Init(box.GetFloorBoxID(), _updateUI);

        FloorBox floorBox = FloorController.Instance().GetFloorBox(box.GetFloorBoxID());
        GameManager.Instance().SetSelectionActiveFloorBox(floorBox);
        CameraMove.Instance().SetMoveToBuilding(floorBox, cameraMoveTime, true);
    }
}
