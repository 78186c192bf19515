using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the tower from the profile's floor boxes, one floor box per layer (layer = floor box
/// id, stacked floorBoxHeight apart), and finds floor boxes for missions, resource rows and the
/// floor shop. A layer is unlocked when its floor box has a floor.
/// </summary>
public class FloorController : MonoBehaviour
{
    static FloorController floorController = null;

    [Header("FloorBox")]
    public GameObject floorBoxObj = null;
    public Transform tranFloorBoxLayer = null;
    public Transform tranWarFloorBoxLayer = null;

    [Header("Setting")]
    public float floorBoxHeight = 2.5f;
    // Camera move time when a search points the camera at what it found.
    public float searchMoveTime = 0.2f;

    [Header("State")]
    public bool isCreating = false;
    public List<FloorBox> floorBoxs = new List<FloorBox>();
    public List<FloorBox> warFloorBoxs = new List<FloorBox>();

    void Awake()
    {
        floorController = this;
    }

    public static FloorController Instance()
    {
        return floorController;
    }
    //---------------------------
    /// <summary>
    /// Rebuilds the main-world floor boxes from the profile, one per frame; IsCreating is true
    /// until the last one is made.
    /// </summary>
    public void InitFloorBox()
    {
        isCreating = true;
        StartCoroutine(IEnumCreateFloorBox(StaticHelper.GetUserProfile().getUserFloorBox(), tranFloorBoxLayer, floorBoxs));
    }

    /// <summary>
    /// Rebuilds the war-world floor boxes from the profile's explore map, as InitFloorBox does.
    /// </summary>
    public void Test_InitWarFloorBox_IEnum()
    {
        isCreating = true;
        StartCoroutine(IEnumCreateFloorBox(StaticHelper.GetUserProfile().getUserExploreMap(), tranWarFloorBoxLayer, warFloorBoxs));
    }

    public bool IsCreating()
    {
        return isCreating;
    }

    IEnumerator IEnumCreateFloorBox(Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, DataObject.UserFloorBox> _userFloorBoxs, Transform _tranLayer, List<FloorBox> _floorBoxs)
    {
        for (int i = 0; i < _floorBoxs.Count; i++)
        {
            if (_floorBoxs[i] != null)
            {
                Destroy(_floorBoxs[i].gameObject);
            }
        }
        _floorBoxs.Clear();

        List<DataObject.UserFloorBox> userFloorBoxs = new List<DataObject.UserFloorBox>(_userFloorBoxs.Values);
        userFloorBoxs.Sort((a, b) => a.floorBoxID.CompareTo(b.floorBoxID));

        for (int i = 0; i < userFloorBoxs.Count; i++)
        {
            DataObject.UserFloorBox userFloorBox = userFloorBoxs[i];

            GameObject obj = (GameObject)Instantiate(floorBoxObj, _tranLayer);
            obj.name = string.Format("FloorBox_{0}", userFloorBox.floorBoxID);
            obj.transform.localPosition = new Vector3(0f, userFloorBox.floorBoxID * floorBoxHeight, 0f);
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);

            FloorBox floorBox = obj.GetComponent<FloorBox>();
            floorBox.InitFloorBox(userFloorBox);
            _floorBoxs.Add(floorBox);

            yield return null;
        }

        isCreating = false;
    }
    //---------------------------
    /// <summary>
    /// Shows or hides the main-world floors.
    /// </summary>
    public void Show(bool _show)
    {
        tranFloorBoxLayer.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Number of unlocked layers (main-world floor boxes that have a floor).
    /// </summary>
    public int GetLayerValue()
    {
        int count = 0;
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            if (floorBoxs[i].IsUnLock()) count++;
        }
        return count;
    }

    public List<FloorBox> GetFloorBoxs()
    {
        return floorBoxs;
    }

    public FloorBox GetFloorBox(int _floorBoxID)
    {
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            if (floorBoxs[i].GetID() == _floorBoxID) return floorBoxs[i];
        }
        return null;
    }
    //---------------------------
    /// <summary>
    /// Re-reads one floor box from the profile (after its building was sold, for example).
    /// </summary>
    public void UpdateFloorBox(int _floorBoxID)
    {
        FloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox == null) return;

        floorBox.InitFloorBox(StaticHelper.GetFloorBox(_floorBoxID));
    }

    /// <summary>
    /// A building was sold: the island keeps only the actors its buildings still bring.
    /// </summary>
    public void DeletedFloorBox()
    {
        ActorController.Instance().UpdateActorCount();
    }

    /// <summary>
    /// Shows the level saved in the profile on the building of floor box _floorBoxID (the island's
    /// castle, floor box 0, after an island level-up).
    /// </summary>
    public void UpdateBuildingLevel(int _floorBoxID)
    {
        FloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox == null) return;

        floorBox.SetBuildingLevel((int)StaticHelper.GetFloorBox(_floorBoxID).getLevel());
    }

    /// <summary>
    /// Holds (marks) every floor box that already has the floor type, so it can't be picked when
    /// buying that floor; with _hold false all marks are removed.
    /// </summary>
    public void HoldALLSameFloorInFloorBox(Floor.FloorType _type, bool _hold)
    {
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            floorBoxs[i].SetHold(_hold && floorBoxs[i].GetFloorType() == _type);
        }
    }
    //---------------------------
    /// <summary>
    /// Finds a floor box with a building of the type at the level (or above it with
    /// isCheckOverLvl); with showEffect the camera moves onto it.
    /// </summary>
    public bool SearchTypeAndLevelInFloorBox(Building.BuildingType _type, int _level, bool showEffect = false, bool isCheckOverLvl = false)
    {
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            FloorBox floorBox = floorBoxs[i];
            if (floorBox.HasBuilding() == false || floorBox.GetBuilding().GetBuildingType() != _type) continue;

            bool levelMatch = isCheckOverLvl ? floorBox.GetBuildingLevel() >= _level : floorBox.GetBuildingLevel() == _level;
            if (levelMatch)
            {
                return Found(floorBox, showEffect);
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the floor box of a mission action: clearing trees is done on a TREE floor box.
    /// No floor box holds stones, so ActionCleanStone (and any other action) finds nothing.
    /// </summary>
    public bool SearchActionTypeInFloorBox(MissionListController.MissionActionType _type, bool showEffect)
    {
        FloorBox.FloorBoxType floorBoxType;
        switch (_type)
        {
        case MissionListController.MissionActionType.ActionCleanTree:
            floorBoxType = FloorBox.FloorBoxType.TREE;
            break;
        default:
            return false;
        }

        for (int i = 0; i < floorBoxs.Count; i++)
        {
            if (floorBoxs[i].HasBuilding() && floorBoxs[i].GetFloorBoxType() == floorBoxType)
            {
                return Found(floorBoxs[i], showEffect);
            }
        }
        return false;
    }

    /// <summary>
    /// Finds the locked layer _groupID (its floor box has no floor yet).
    /// </summary>
    public bool SearchLockGroupIDInFloorBox(int _groupID, bool showEffect)
    {
        FloorBox floorBox = GetFloorBox(_groupID);
        if (floorBox == null || floorBox.IsUnLock()) return false;

        return Found(floorBox, showEffect);
    }

    /// <summary>
    /// Finds a floor box whose building gives _resType as a job reward.
    /// </summary>
    public bool SearchResItemInFloorBox(int _resType, bool showEffect = false)
    {
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            if (floorBoxs[i].IsProduceResType(_resType))
            {
                return Found(floorBoxs[i], showEffect);
            }
        }
        return false;
    }

    /// <summary>
    /// The floor box _floorBoxID when its building gives _resType as a job reward, else null.
    /// </summary>
    public FloorBox SearchResTypeWorkInFloorBox(int _floorBoxID, int _resType)
    {
        FloorBox floorBox = GetFloorBox(_floorBoxID);
        if (floorBox != null && floorBox.IsProduceResType(_resType))
        {
            return floorBox;
        }
        return null;
    }

    /// <summary>
    /// A floor box whose building gives _resType as a job reward, or null. For a locked
    /// (short) resource an idle one comes first, where a job can be started; otherwise one whose
    /// job is running comes first.
    /// </summary>
    public FloorBox SearchResTypeWorkInFloorBox(int _resType, bool _locked)
    {
        FloorBox idle = null;
        FloorBox working = null;
        for (int i = 0; i < floorBoxs.Count; i++)
        {
            FloorBox floorBox = floorBoxs[i];
            if (floorBox.IsProduceResType(_resType) == false) continue;

            if (floorBox.GetFloorState() == FloorBox.FloorState.IDLE)
            {
                if (idle == null) idle = floorBox;
            }
            else if (working == null)
            {
                working = floorBox;
            }
        }

        if (_locked)
        {
            return idle != null ? idle : working;
        }
        return working != null ? working : idle;
    }
    //---------------------------
    bool Found(FloorBox _floorBox, bool _showEffect)
    {
        if (_showEffect)
        {
            CameraMove.Instance().SetMoveToBuilding(_floorBox, searchMoveTime, true);
        }
        return true;
    }
}
