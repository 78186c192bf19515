using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One floor of the tower: shows the floor and building saved in its floor box of the profile and
/// runs the job of that building. A new job waits until all its workers have arrived; its timer
/// then runs until the job's end time in the profile, and the floor box is finished (the finish
/// is logged for the missions). A job found in the profile (a saved game) starts its timer at once.
/// </summary>
public class FloorBox : MonoBehaviour
{
    /// <summary>
    /// Kind of floor box, from its building's FloorBoxType value (kept by the data as ints in this
    /// order).
    /// </summary>
    public enum FloorBoxType
    {
        NULL,
        MAIN,
        TREE,
        FOOD,
        FARM,
        STORE,
        SHOP,
        MONSTER,
        DEFENCE,
        CASTLE,
        WAR,
        LUCKDROP,
        BUILD,
    }

    /// <summary>
    /// IDLE: no job. WORKING: a job is waiting for its workers or its timer is running.
    /// FINISH: the job's time is over and its rewards wait to be collected.
    /// </summary>
    public enum FloorState
    {
        IDLE,
        WORKING,
        FINISH,
    }

    [Header("Child")]
    public Floor floor = null;
    public SpriteRenderer sprFloor = null;
    public Building building = null;
    public SpriteRenderer sprBuilding = null;
    public MainFont txtLevel = null;
    public Transform tranSitPoint = null;

    [Space(5)]
    // Shown while the floor box has no floor (a locked layer).
    public GameObject objLockMark = null;
    // Shown while the floor box is held (it already has the floor being bought).
    public GameObject objHoldMark = null;

    [Header("State")]
    public int floorBoxID = -1;
    public Floor.FloorType floorType = Floor.FloorType.FloorNULL;
    public int buildingID = (int)GameData_Default.DefineValue.NoBuilding;
    public int buildingLevel = 1;
    public FloorBoxType floorBoxType = FloorBoxType.NULL;
    public FloorState floorState = FloorState.IDLE;
    public bool isHold = false;

    [Header("Work")]
    public int needWorkerCount = 0;
    public long startWorkTime = 0;
    public long endWorkTime = 0;
    public bool startedWorkingTimer = false;
    public List<ActorObject> workers = new List<ActorObject>();

    DataObject.UserFloorBox userFloorBox = null;
    IEnumerator ienumWorking = null;
    // False for a saved job loaded past its end: its finish is not logged again.
    bool logFinishWork = false;

    void OnEnable()
    {
        // A hidden floor box stops its coroutines (as in Unity); a job still running goes on when
        // it is shown again.
        if (floorState == FloorState.WORKING && ienumWorking == null)
        {
            StartWaitFullWorkerToWorking();
        }
    }

    void OnDisable()
    {
        ienumWorking = null;
        startedWorkingTimer = false;
    }

    /// <summary>
    /// The tap Unity sends to the floor box's collider. While a floor is being bought the tap
    /// picks this floor box (unless it is held) and opens the buying confirm box; with no state
    /// it selects the floor box and opens its working box when its building has jobs.
    /// </summary>
    public void OnMouseUpAsButton()
    {
        GameManager gm = GameManager.Instance();

        if (gm.GetState() == GameManager.State.BUYING_FLOOR)
        {
            if (isHold) return;

            gm.SetSelectionActiveFloorBox(this);
            FindObjectOfType<BuyFloorBox2DUI>().ShowConfirmBox();
        }
        else if (gm.HadState() == false)
        {
            gm.SetSelectionActiveFloorBox(this);

            if (HasWorkingBox())
            {
                MainGame2DUI.Instance().ShowFuncationBox_WorkingBox(true);
            }
        }
    }
    //---------------------------
    /// <summary>
    /// Shows the floor, building and level of the saved floor box. A job in the saved floor box
    /// that this view does not run yet starts its timer; a job no longer saved is cleared.
    /// </summary>
    public void InitFloorBox(DataObject.UserFloorBox _userFloorBox)
    {
        userFloorBox = _userFloorBox;
        floorBoxID = _userFloorBox.floorBoxID;

        InitFloor((Floor.FloorType)(int)_userFloorBox.getFloorID());
        InitBuilding((int)_userFloorBox.getBuildingID());
        SetBuildingLevel((int)_userFloorBox.getLevel());

        if (_userFloorBox.getIsWorking())
        {
            if (floorState == FloorState.IDLE)
            {
                // The saved job's workers were at work when it was saved; ActorController puts
                // them back, so the timer does not wait for them.
                needWorkerCount = 0;
                logFinishWork = MonkeyTimer.SubTimeYMDHms(_userFloorBox.getEndWorkTime()) < 0;
                StartWaitFullWorkerToWorking();
            }
        }
        else if (floorState != FloorState.IDLE)
        {
            RemoveALLWorkState();
        }
    }

    /// <summary>
    /// Shows a floor of the type; FloorNULL shows the floor box as a locked layer.
    /// </summary>
    public void InitFloor(Floor.FloorType _type)
    {
        floorType = _type;

        bool hasFloor = IsUnLock();
        sprFloor.sprite = hasFloor ? IconLoader.GetFloorIcon(_type) : null;
        floor.gameObject.SetActive(hasFloor);
        objLockMark.SetActive(!hasFloor);
    }

    /// <summary>
    /// Shows the building's level.
    /// </summary>
    public void SetBuildingLevel(int _level)
    {
        buildingLevel = _level;

        txtLevel.SetText(HasBuilding() ? string.Format("{0} {1}", GameText.getInstance().GetOther(3), _level) : string.Empty);
    }

    /// <summary>
    /// Marks the floor box as held (it already has the floor being bought) or frees it.
    /// </summary>
    public void SetHold(bool _hold)
    {
        isHold = _hold;
        objHoldMark.SetActive(_hold);
    }
    //---------------------------
    /// <summary>
    /// Creates the data of a new job: _workTime seconds with _workerCount workers.
    /// </summary>
    public void InitWorkingData(bool _isWorking, int _workTime, int _workerCount, ActorWorker.WorkingType _type)
    {
        needWorkerCount = _workerCount;
        logFinishWork = _isWorking;
        startWorkTime = 0;
        endWorkTime = 0;
        startedWorkingTimer = false;
    }

    /// <summary>
    /// Drops the data of a job that could not start (too few free workers).
    /// </summary>
    public void DeleteWorkData()
    {
        ResetWorkState();
    }

    /// <summary>
    /// Joins an actor to the job's workers (ActorController.CallActorWorkInBuilding).
    /// </summary>
    public void AddWorker(ActorObject _actor)
    {
        if (workers.Contains(_actor) == false)
        {
            workers.Add(_actor);
        }
    }

    /// <summary>
    /// True when the job has all its workers and each of them has arrived.
    /// </summary>
    public bool ALLWorkerReady()
    {
        workers.RemoveAll(worker => worker == null);

        if (workers.Count < needWorkerCount) return false;

        for (int i = 0; i < workers.Count; i++)
        {
            if (workers[i].IsArrived() == false) return false;
        }
        return true;
    }

    /// <summary>
    /// Starts the job: the floor box works, waits for all workers, then runs the timer until the
    /// job's end time in the profile and becomes finished.
    /// </summary>
    public void StartWaitFullWorkerToWorking()
    {
        if (ienumWorking != null)
        {
            StopCoroutine(ienumWorking);
            ienumWorking = null;
        }

        floorState = FloorState.WORKING;
        startedWorkingTimer = false;
        ReadWorkTime();

        // A hidden floor box goes on with the job when it is shown again (OnEnable).
        if (isActiveAndEnabled == false) return;

        ienumWorking = IEnumWaitFullWorkerToWorking();
        StartCoroutine(ienumWorking);
    }

    IEnumerator IEnumWaitFullWorkerToWorking()
    {
        while (ALLWorkerReady() == false)
        {
            yield return new WaitForSeconds(0.1f);
        }

        ReadWorkTime();
        startedWorkingTimer = true;

        // The end time is read again each time, so a speed-up saved in the profile ends the job.
        while (MonkeyTimer.SubTimeYMDHms(endWorkTime) < 0)
        {
            yield return new WaitForSeconds(0.1f);
            ReadWorkTime();
        }

        startedWorkingTimer = false;
        floorState = FloorState.FINISH;
        ienumWorking = null;
        LogFinishWork();
    }

    /// <summary>
    /// True while the job's timer runs (workers arrived, end time not reached).
    /// </summary>
    public bool StartedWorkingTimer()
    {
        return startedWorkingTimer;
    }

    /// <summary>
    /// Start of the job (yyyyMMddHHmmss), from the profile.
    /// </summary>
    public long GetStartWorkTime()
    {
        return startWorkTime;
    }

    /// <summary>
    /// End of the job (yyyyMMddHHmmss), from the profile.
    /// </summary>
    public long GetEndWorkTime()
    {
        return endWorkTime;
    }

    /// <summary>
    /// Ends the job at once after a speed-up: the timer stops and the floor box is finished.
    /// </summary>
    public void FinishHouseWorking()
    {
        if (floorState != FloorState.WORKING) return;

        if (ienumWorking != null)
        {
            StopCoroutine(ienumWorking);
            ienumWorking = null;
        }
        ReadWorkTime();
        startedWorkingTimer = false;
        floorState = FloorState.FINISH;
        LogFinishWork();
    }

    /// <summary>
    /// Logs the job's finish for the missions (FinishBuildingWork + building type), once a job.
    /// </summary>
    void LogFinishWork()
    {
        if (logFinishWork == false) return;

        logFinishWork = false;
        MissionListController.Instance().LogAction_WithAction((int)MissionListController.MissionActionType.FinishBuildingWork + buildingID, 1);
    }

    /// <summary>
    /// Sends the workers away from the building: they become free and walk back, and the floor
    /// box's saved workers are removed. Actors beyond what the buildings bring then leave.
    /// </summary>
    public void CleanWorker()
    {
        for (int i = 0; i < workers.Count; i++)
        {
            if (workers[i] != null)
            {
                workers[i].LeaveBuilding();
            }
        }
        bool released = workers.Count > 0;
        workers.Clear();

        userFloorBox.clearUserWorker();

        // Actors whose building was sold while they worked leave once they are free.
        if (released)
        {
            ActorController.Instance().UpdateActorCount();
        }
    }

    /// <summary>
    /// Clears all work state after the job's rewards were collected; the floor box is idle.
    /// </summary>
    public void RemoveALLWorkState()
    {
        ResetWorkState();
    }
    //---------------------------
    public int GetID()
    {
        return floorBoxID;
    }

    /// <summary>
    /// The building on the floor box (check HasBuilding first).
    /// </summary>
    public Building GetBuilding()
    {
        return building;
    }

    public bool HasBuilding()
    {
        return buildingID >= 0;
    }

    /// <summary>
    /// True when the floor box has a floor (its layer is unlocked).
    /// </summary>
    public bool IsUnLock()
    {
        return floorType != Floor.FloorType.FloorNULL;
    }

    public Floor.FloorType GetFloorType()
    {
        return floorType;
    }

    public int GetBuildingLevel()
    {
        return buildingLevel;
    }

    public FloorBoxType GetFloorBoxType()
    {
        return floorBoxType;
    }

    public FloorState GetFloorState()
    {
        return floorState;
    }

    /// <summary>
    /// Where workers stand and reward icons start.
    /// </summary>
    public Transform GetSitPoint()
    {
        return tranSitPoint;
    }

    /// <summary>
    /// True when the building's rewards (reward pairs 22..31 of its data) include _resType.
    /// </summary>
    public bool IsProduceResType(int _resType)
    {
        if (HasBuilding() == false || _resType == -1) return false;

        Building.BuildingType type = building.GetBuildingType();
        for (int i = (int)GameData_Building.BuildingDataEnum.RewardType1; i <= (int)GameData_Building.BuildingDataEnum.RewardType5; i += 2)
        {
            if (GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)i) == _resType)
            {
                return true;
            }
        }
        return false;
    }
    //---------------------------
    /// <summary>
    /// Buildings whose floor box type has jobs open the working box; castle, war, luck-drop and
    /// build floors do not (as in ResTypeAndValueRowObj).
    /// </summary>
    bool HasWorkingBox()
    {
        if (HasBuilding() == false) return false;

        switch (floorBoxType)
        {
        case FloorBoxType.CASTLE:
        case FloorBoxType.WAR:
        case FloorBoxType.LUCKDROP:
        case FloorBoxType.BUILD:
            return false;
        }
        return true;
    }

    void InitBuilding(int _buildingID)
    {
        buildingID = _buildingID;

        bool hasBuilding = HasBuilding();
        building.gameObject.SetActive(hasBuilding);
        if (hasBuilding)
        {
            building.buildingType = (Building.BuildingType)_buildingID;
        }
        sprBuilding.sprite = hasBuilding ? IconLoader.GetBuildingIcon((Building.BuildingType)_buildingID) : null;

        floorBoxType = hasBuilding
            ? (FloorBoxType)GameData_Building.GetBuildingValue((Building.BuildingType)_buildingID, GameData_Building.BuildingDataEnum.FloorBoxType)
            : FloorBoxType.NULL;
    }

    void ReadWorkTime()
    {
        startWorkTime = userFloorBox.getStartWorkTime();
        endWorkTime = userFloorBox.getEndWorkTime();
    }

    void ResetWorkState()
    {
        if (ienumWorking != null)
        {
            StopCoroutine(ienumWorking);
            ienumWorking = null;
        }

        needWorkerCount = 0;
        startWorkTime = 0;
        endWorkTime = 0;
        startedWorkingTimer = false;
        floorState = FloorState.IDLE;
    }
}
