/*
 * Drives the panel for one floor's timed job: it lists the costs and rewards, starts the job,
 * shows progress, sells a speed-up and grants rewards at the end. Init binds a FloorBox, reads its
 * saved state to pick WAIT, RUNNING or FINISH, then calls InitItemList and InitTimeBar in that
 * order. ButtonClick routes the single start button by workTimerState to CreateNewJob,
 * SpeedUpWorking or CallGetResItem. The timer coroutine waits for the floor's workers before it
 * fills the bar, and the end time it stores also prices the speed-up. Costs and rewards are read
 * from building data as type/count pairs.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using UnityEngine.UI;

public class WorkingTimeBox : MonoBehaviour
{
    /// <summary>
    /// The job step as this panel sees it. Init derives it from saved data, and InitTimeBar and
    /// StartWorkTimer may move it on.
    /// </summary>
    public enum TimerState
    {
        WAIT = 0,
        RUNNING,
        FINISH,
    };
    [Header("WorkingTimeBox")]
    public Transform tranSelf = null;
	
	public Transform tranItemLayer = null;
    public Transform tranItemLayer2 = null;
	public Transform tranMakeIcon = null;
	public MainFont txtTitle = null;
	public MainFont txtStart = null;
	public MainFont txtTime = null;
    public MainFont txtPercent = null;
    public Image imgWorkBar = null;

    public RawImage rawImgWorkBar = null;

    public Image imgBG = null;
    public Button btnStart = null;
    public Scale3DUI animBtnStart = null;

    [Space(5)]
    public ResTypeAndValueRowObj resVal = null;
	public ResTypeAndValueRowObj workerVal = null;

    [Space(5)]
    public Color colorWorking;
    public Color colorWaring;
    public Color colorFree;

    [Space(5)]
    public RectTransform rectChild = null;
    public Transform tranMakeIcon2 = null;
    public Transform tranTitle_Work = null;
    public Transform tranTitle_Battle = null;

    /// <summary>
    /// resObjs holds every row made by AddItemRow, cost rows and reward rows alike. InitItemList
    /// destroys them all before it rebuilds.
    /// </summary>
    [Space(5)]
    public List<ResTypeAndValueRowObj> resObjs = null;

    [Header("InforBox")]
    public Transform tranInforBox = null;
    public MainFont txtInfor = null;
    public Button btnInfor = null;

    [Header("State")]
    public TimerState workTimerState = TimerState.WAIT; //0 : Wait, ready to create job, 1 : In running Job Time, 2 : Finish Job

    /// <summary>
    /// Set back to true at the start of each InitItemList and cleared by AddItemRow when the player
    /// is short of any cost. CreateNewJob refuses to start while it is false, and PlayUIAnimation
    /// uses it to decide whether the start button pulses.
    /// </summary>
    public bool canWorking = false;
    public FloorBox floorBox = null;

    /// <summary>
    /// Time.time of the latest Show call, recorded whether the panel is being shown or hidden.
    /// </summary>
    public float activeTime = 0f;

    [Header("RowObject")]
    public GameObject resRowObject = null;

    //For Timer Coruntine Handle
    IEnumerator ienumWorkTimer = null;
    
    //Timer start and end time
    long workStartTime = 0;
    /// <summary>
    /// Both times are set by StartWorkTimer and then replaced by the floor's own times once its
    /// workers are ready. workEndTime also prices the speed-up, and it holds 0 until a timer has
    /// been started.
    /// </summary>
    long workEndTime = 0;

    void Start()
    {
    }

    public void ButtonClick(Button _btn)
    {
        // The selection and click sound come before any state check, so every press gets feedback
        // even when nothing else happens.
        GameManager.Instance().SetSelectedButton(_btn);
        SoundController.Instance().PlayButtonSound();

        // Only the start button is handled here, and what it does depends on workTimerState.
        if(_btn == btnStart)
        {
            //Active Floor State...
            //---------------------------
            switch(workTimerState)
            {
            case TimerState.WAIT:
                //Check selected resource is player has?
                if(CreateNewJob())
                {
                    //Limit Click...
                    MainGame2DUI.Instance().HoldFuncationBox();
                }
                else
                {
                    // On failure every row plays its animation, reward rows included, since
                    // resObjs holds both kinds.
                    for(int i=0;i<resObjs.Count;i++)
                    {
                        resObjs[i].PlayAnim();
                    }

                    // The missing-resources tip appears only when a cost row was short. A worker
                    // shortage has already shown its own error inside CreateNewJob, and a floor
                    // that is building or already working fails without a message.
                    if(canWorking == false)
                    {
                        MainGame2DUI.Instance().AddTilpBox(null,GameText.getInstance().GetMessage(28));
                    }
                }
            break;
            //---------------------------
            case TimerState.RUNNING:
                // A paid speed-up makes the floor finish its work at once. A payment that fails
                // has already shown its error box.
                if(SpeedUpWorking())
                {
                    MainGame2DUI.Instance().HoldFuncationBox();

                    //Update Floor Shader...
                    floorBox.FinishHouseWorking();
                }
            break;
            //---------------------------            
            case TimerState.FINISH:
                //Get Work Res Item
                CallGetResItem();
            break;
            //---------------------------        
            }
            //---------------------------
        }
    }

    public void Show(bool _show)
    {
        activeTime = Time.time;

        tranSelf.gameObject.SetActive(_show);
    }
	//---------------------------
	public void Init(FloorBox _floorBox)
	{
		// Clears the texts and bar before any lookup, so no values from a previously bound floor
		// stay visible.
		txtStart.SetText(string.Empty);
		txtTime.SetText("00:00:00");
        txtPercent.SetText("0%");
        imgWorkBar.fillAmount = 0f;

        // A null argument falls back to the floor box that GameManager reports as selected.
        if(_floorBox==null) floorBox = GameManager.Instance().GetSelectionActiveFloorBox();
        else floorBox = _floorBox;

        // Monster floors get the battle title and icon; every other floor type gets the work
        // title.
        switch(floorBox.GetFloorBoxType())
        {
        case FloorBox.FloorBoxType.MONSTER:
            txtTitle.SetText(GameText.getInstance().GetOther(25));
            tranTitle_Work.gameObject.SetActive(false);
            tranTitle_Battle.gameObject.SetActive(true);
            break;
        default:
            txtTitle.SetText(GameText.getInstance().GetOther(24));
            tranTitle_Work.gameObject.SetActive(true);
            tranTitle_Battle.gameObject.SetActive(false);
            break;
        }

		// Saved data decides the starting state. Not working gives WAIT; working while the floor
		// is in its WORKING state gives RUNNING; working in any other floor state gives FINISH.
		DataObject.UserFloorBox userFloor = StaticHelper.GetFloorBox(floorBox.GetID());

		//Set Timer Type...
        if(userFloor.getIsWorking() == false)
        {
            workTimerState = TimerState.WAIT;
        }
        else if(floorBox.GetFloorState() == FloorBox.FloorState.WORKING)
        {
            workTimerState = TimerState.RUNNING;
        }
        else
        {
            workTimerState = TimerState.FINISH;
        }
		
		// The order matters. InitItemList reads the state just set to decide whether cost rows
		// appear, and InitTimeBar may then replace that state based on the saved end time.
		InitItemList(true);
		InitTimeBar();
            
        // The info pop-up always starts closed for a newly bound floor.
        CloseInforBox();
	}
	//---------------------------
    //
    public void InitItemList(bool _init)
	{
        // Old rows are destroyed before the list is replaced, so a rebuild never leaves duplicate
        // rows in the layers.
        if(resObjs != null)
        {
            for(int i=0;i<resObjs.Count;i++)
            {
                Destroy(resObjs[i].gameObject);
            }
        }
		resObjs = new List<ResTypeAndValueRowObj>();

        // Assumed true here and lowered only by a short cost row. Outside WAIT no cost rows are
        // built, so it stays true.
        canWorking = true;

        //Set resouce list...
        bool showItem = (workTimerState == TimerState.WAIT);
        // Cost rows and their info lines are built only in WAIT. index counts the costs listed so
        // far, for the comma and line-break layout.
        int index = 0;

        StringBuilder sb_infor = new StringBuilder(string.Empty);

        // The building type keys every GetBuildingValue lookup below.
        Building.BuildingType type = floorBox.GetBuilding().GetBuildingType();
        //
        if (showItem == true)
        {
            sb_infor.Append(string.Format("{0} \r\n", GameText.getInstance().GetMessage(8)));

            // Costs are stored as consecutive type/count pairs. The loop steps by 2 from
            // WorkResType1 to WorkResType5, reading the type at i and its count at i + 1, and a
            // type of -1 marks an empty slot.
            int startIndex = (int)GameData_Building.BuildingDataEnum.WorkResType1;
            int endIndex = (int)GameData_Building.BuildingDataEnum.WorkResType5;

            for (int i = startIndex; i <= endIndex; i += 2)
            {
                int resType = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i));
                int resCount = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i + 1));

                if (resType == -1) continue;

                // Cost rows are checked against the player's stock, and that check can clear
                // canWorking.
                AddItemRow(_init, tranItemLayer, resType, resCount, true);

                //make infor message...
                if (index != 0)
                {
                    // Items are separated by commas, with a line break before every third item
                    // after the first. Costs A, B, C, D give "A, B, C," followed by a break and
                    // then D.
                    sb_infor.Append(", ");
                    if (index % 3 == 0)
                    {
                        sb_infor.Append("\r\n");
                    }
                }
                sb_infor.Append(GetMessage(resType, resCount));
                index++;
            }
        }

        tranMakeIcon.SetParent(null); // 부모 오브젝트에서 자식 오브젝트 해제
        // Both checks are needed: showItem can be true while every cost slot is empty, and that
        // case takes the no-cost layout.
        if (showItem == true && resObjs.Count > 0)
        {
            // Item이 있을 경우
            tranMakeIcon2.gameObject.SetActive(true);
            rectChild.anchoredPosition = new Vector2(0, 0);

            sb_infor.Append(string.Format("\r\n{0} \r\n", GameText.getInstance().GetMessage(10)));

        }
        else
        {
            // Item이 없을 경우
            tranMakeIcon2.gameObject.SetActive(false);

            // With no cost rows the layout moves up by 45, and the header text replaces
            // everything built so far.
            rectChild.anchoredPosition = new Vector2(0, 45);

            sb_infor = new StringBuilder(string.Format("{0} \r\n", GameText.getInstance().GetMessage(14)));


        }


        //Lootbox...
        {
            // Rewards use the same pair layout from RewardType1 to RewardType5. They are listed in
            // every state under tranItemLayer2, with no stock check.
            int startIndex = (int)GameData_Building.BuildingDataEnum.RewardType1;
            int endIndex = (int)GameData_Building.BuildingDataEnum.RewardType5;
            // A separate counter, so reward wrapping starts fresh at the first reward however many
            // costs were listed.
            int item_index = 0;

            for (int i = startIndex; i <= endIndex; i += 2)
            {
                int resType = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i));
                int resCount = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i + 1));

                if (resType == -1) continue;

                AddItemRow(_init, tranItemLayer2, resType, resCount, false);

                //make infor message...
                if (item_index != 0)
                {
                    sb_infor.Append(", ");
                    if (item_index % 3 == 0)
                    {
                        sb_infor.Append("\r\n");
                    }
                }
                sb_infor.Append(GetMessage(resType, resCount));
                item_index++;
            }
        }

        txtInfor.SetText(sb_infor.ToString());
    }
    //---------------------------
    //
    public void InitTimeBar()
    {
        // Rebuilds the texts, bar, price badge and timer from the floor's saved data, and settles
        // workTimerState to match.
        DataObject.UserFloorBox userFloor = StaticHelper.GetFloorBox(floorBox.GetID());

		txtStart.SetText(string.Empty);
		txtTime.SetText("00:00:00");
        txtPercent.SetText("0%");
        imgWorkBar.fillAmount = 0f;
	
		if( userFloor.getIsWorking() == true )
		{
			// A non-negative result from SubTimeYMDHms on the saved end time is treated as the job
			// being over.
			bool isFinish = MonkeyTimer.SubTimeYMDHms(userFloor.getEndWorkTime()) >= 0;
          
            if (isFinish == true)
            {
                //finish work time
                txtStart.SetText(GameText.getInstance().GetButton(16));

                txtTime.SetText(string.Empty);
                txtPercent.SetText("100%");
                imgWorkBar.fillAmount = 1f;

                resVal.gameObject.SetActive(false);
                workerVal.gameObject.SetActive(false);
                // Passing 0,0 stops any running timer and starts none.
                StartWorkTimer(0,0);

                //Set Timer Type...
                workTimerState = TimerState.FINISH;
            }
            else
            {
                //in working time
                txtStart.SetText(GameText.getInstance().GetButton(15));

                resVal.gameObject.SetActive(true);
                // The badge shows the speed-up price for the time still left until the saved end.
                resVal.InitCount(GameData_WorkData.SPEED_UP_RES_TYPE,GameData_WorkData.GetSpeedUpDimaondCount( MonkeyTimer.SubTimeYMDHmsInvert(userFloor.getEndWorkTime()) ));
                workerVal.gameObject.SetActive(false);

                //Set Text...
                int outputTime = GameData_Building.GetBuildingValue(floorBox.GetBuilding().GetBuildingType(),GameData_Building.BuildingDataEnum.GetTime);
                // Shows the building's full job length adjusted for the floor level, not the time
                // remaining. The timer coroutine replaces this text once it is counting.
                outputTime = GameData_Building.GetSubTimeValueByLevel((int)userFloor.getLevel(), outputTime);
                UpdateTimerText( MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(outputTime,true) );
                
                StartWorkTimer(userFloor.getStartWorkTime(),userFloor.getEndWorkTime());

                //Set Timer Type...
                workTimerState = TimerState.RUNNING;
            }

        }
        else
        {
            //While...
            txtStart.SetText(GameText.getInstance().GetButton(14));

            int outputTime = GameData_Building.GetBuildingValue(floorBox.GetBuilding().GetBuildingType(), GameData_Building.BuildingDataEnum.GetTime);
            outputTime = GameData_Building.GetSubTimeValueByLevel((int)userFloor.getLevel(), outputTime);
            UpdateTimerText( MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(outputTime,true) );
            
            int workerCount = GameData_Building.GetBuildingValue(floorBox.GetBuilding().GetBuildingType(), GameData_Building.BuildingDataEnum.WorkerCount);
            txtPercent.SetText("0%");
            imgWorkBar.fillAmount = 0f;

            resVal.gameObject.SetActive(false);

            // The worker badge is hidden when the building needs no workers, though its text is
            // still updated.
            workerVal.gameObject.SetActive(workerCount > 0);
            workerVal.SetString(string.Format("x{0}",workerCount));

            StartWorkTimer(0,0);

            //Set Timer Type...
            workTimerState = TimerState.WAIT;
        }
    }
	//---------------------------
	public void AddItemRow(bool _init, Transform _tranLayer, int _resType,int _count,bool _checkCount=false)
	{
        // Empty slots make no row, so resObjs never holds an entry for type -1.
        if (_resType == -1) return;

        ResTypeAndValueRowObj obj = null;

        //Resource...   
        {
            // Each row is a fresh clone parented to the given layer with its local position,
            // rotation and scale reset, so the layer's own layout decides where it sits.
            GameObject gameObj = (GameObject)GameObject.Instantiate(resRowObject,Vector3.zero,Quaternion.identity);
            gameObj.transform.name = string.Format("{0}","_BtnRow");
            gameObj.transform.SetParent(_tranLayer);
            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localEulerAngles = Vector3.zero;
            gameObj.transform.localScale = Vector3.one;
            gameObj.SetActive(true);

            obj = gameObj.GetComponent<ResTypeAndValueRowObj>();

        }


        if (_checkCount == true)
        {
            double playerCount = StaticHelper.GetResourceTypeCount(_resType);
            // Only rows with _checkCount compare stock against cost. A shortfall locks the icon
            // and clears canWorking, which nothing sets back until the next InitItemList.
            bool canUse = playerCount >= _count;

            // The player's count is a double and is truncated for display. The comparison
            // uses the full value.
            obj.Init(_resType, _count, (long)playerCount);
            obj.LockIcon(!canUse);

            if (canUse == false)
            {
                canWorking = false;
            }
        }
        else
        {
            // Reward rows are initialised with type and count only.
            obj.Init(_resType, _count);
        }

        resObjs.Add(obj);

		// _init is true from Init and false from UpdateUIValue, so the entrance animation plays
		// only when a floor is first bound.
		if(_init==true) obj.PlayInitAnim();
	}
	//---------------------------	
	public string GetMessage(int _resType, int _count)
	{
        // Builds the "name xcount" piece used in the info text; an empty slot gives an empty
        // string.
        if (_resType == -1) return string.Empty;

        return string.Format("{0} x{1}",StaticHelper.GetResTypeName(_resType),_count);
	}
	//---------------------------	
	public bool CreateNewJob()
	{
        // Returns true only after the job is fully started: preconditions and workers checked,
        // working data written, workers assigned, costs spent, and the end time and exp saved.
        DataObject.UserFloorBox userFloor = StaticHelper.GetFloorBox(floorBox.GetID());

        //is Building...
        if(userFloor.getIsBuilding() == true || userFloor.getIsWorking() == true || canWorking == false)
        {
            // A floor still being built, already working, or short of any cost cannot start.
            // canWorking reflects the last InitItemList.
            return false;
        }

        Building.BuildingType type = floorBox.GetBuilding().GetBuildingType();
    // ---------------------
    // Minus Worker Count
    //  

        int userWorkerCount = ActorController.Instance().GetFreeActorCount(); // while user floor count,.,, use free user count...
        int workerCount = GameData_Building.GetBuildingValue(type,GameData_Building.BuildingDataEnum.WorkerCount);

        // Workers come from the pool of free actors. The error shows have/need with the have count
        // in red, for example 2/3 when three are needed and two are free.
        if (userWorkerCount < workerCount )
        {// while user floor count,.,, use free user count...
            ShowErrorBox(string.Format("{0}{1} : <color=red>{2}</color>/{3}",
                GameText.getInstance().GetMessage(7),
                GameText.getInstance().GetOther(6),
                userWorkerCount,
                workerCount),
                IconLoader.GetResourceTypeIcon_Big(ResourceType.MaxPeople));
            return false;
        }

        int workTime = GameData_Building.GetBuildingValue(floorBox.GetBuilding().GetBuildingType(),GameData_Building.BuildingDataEnum.GetTime);
        // The building's base time is adjusted by the floor level before the end time is computed
        // from now.
        workTime = GameData_Building.GetSubTimeValueByLevel((int)userFloor.getLevel(), workTime);
       
        long nowTime = MonkeyTimer.GetTimeYMDHMSLong();
        long workendTime = MonkeyTimer.NextTimeYMDHMSLong(workTime,nowTime);
        
        //Create User FloorBox Data...
        floorBox.InitWorkingData(true, workTime, workerCount, ActorWorker.WorkingType.Work_In_Building );
        
        // Working data is written to the floor before actors are requested. If a job that needs
        // workers gets none back, DeleteWorkData at the end removes that data again.
        List<ActorObject> actors = ActorController.Instance().CallActorWorkInBuilding(floorBox, workerCount, true, true);
        // A job that needs zero workers succeeds even when no actors are returned.
        if(workerCount <= 0 || actors != null)
        {
            //Change Optimize...
            {
                int startIndex = (int)GameData_Building.BuildingDataEnum.WorkResType1;
                int endIndex = (int)GameData_Building.BuildingDataEnum.WorkResType5;
                int subIndex = 0;

                //Structure Resource...
                for(int i=startIndex;i<=endIndex;i+=2)
                {
                    int resType = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i));
                    int resCount = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i+1));

                    // Costs are spent only after workers have been secured.
                    StaticHelper.UseResourceType(resType,resCount);

                    if(resType != -1)
                    {
                        // Each spent resource animates on screen, delayed by its place among the
                        // real costs: the first at 0, the second after SUBOBJITEM_ANIMATION_TIME,
                        // the third after twice that.
                        MainGame2DUI.Instance().AddSubObjInScreen(floorBox,resType,resCount,false,(subIndex++) * SubObjItem.SUBOBJITEM_ANIMATION_TIME);
                    }
                }
            }     
            
            //LootBox Data...
            {
                long addExp = 0;

                // Rewards whose type equals matchType (1) are summed into addExp and saved with
                // the end time. For example, pairs (1, 20) and (1, 5) give 25.
                int matchType = 1;

                int startIndex = (int)GameData_Building.BuildingDataEnum.RewardType1;
                int endIndex = (int)GameData_Building.BuildingDataEnum.RewardType5;

                //Structure Resource...
                for(int i=startIndex;i<=endIndex;i+=2)
                {
                    int resType = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i));
                    int resCount = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i+1));

                    if(resType== matchType)
                    {
                        addExp += resCount;
                    }
                }

                //Save Floor Exp...
                StaticHelper.SaveFloorBox_Working(floorBox.GetID(),true,workendTime,addExp);
            }

            // The mission action id is StartBuildingWork offset by the building type's enum value,
            // so each building type logs under its own id.
            MissionListController.Instance().LogAction_WithAction((int)MissionListController.MissionActionType.StartBuildingWork + ((int)type), 1, -1, -1);

            // The profile is saved locally before the floor starts waiting for its workers.
            StaticHelper.SaveUserProfile_Locally(true);
          
            //Timer Start??
            floorBox.StartWaitFullWorkerToWorking();

            //UI...
            MainGame2DUI.Instance().UpdateALLStoreUICountValue(false);
            MainGame2DUI.Instance().UpdateActorInforBox(false);

            StaticHelper.DebugLog(string.Format("New Working In Floor({0}), Start Time : {1},  Work Time : {2}, End Time : {3}", 
                                                floorBox.GetID(),
                                                MonkeyTimer.GetTimeFormatYMDHMS(),
                                                workTime,
                                                workendTime
                                                ));

            return true;
        }

        // Reached only when workers were needed but none were assigned; removes the working data
        // written above so the floor stays idle.
        floorBox.DeleteWorkData();
        Debug.Log("Delete Work Space...");
        return false;
		
	}
    //---------------------------
    //
    public bool SpeedUpWorking()
    {
        // The price comes from the time left until workEndTime, the value held by the running
        // timer, not from saved data.
        int dimaondCount = GameData_WorkData.GetSpeedUpDimaondCount(MonkeyTimer.SubTimeYMDHmsInvert(workEndTime));

    // -----------------------
        switch(GameData_WorkData.SPEED_UP_RES_TYPE)
        {
// -----------------------
        case ResourceType.Coins:
			// Returns true only when both the payment and the saved speed-up succeed.
			if(StaticHelper.UserProfileValue_UseCoin(dimaondCount))
            {
				if(StaticHelper.SaveFloorBox_WorkingSpeedUp(floorBox.GetID()))
                {
					StaticHelper.SaveUserProfile_Locally(true);
                    UnityAnalyticsManager.UserBuyDataEvent("SpeedUp_Work");
                    return true;
                }
            }
            else
            {
                //Coin is not enough...
                ShowErrorBox(GameText.getInstance().GetMessage(44), IconLoader.GetResourceTypeIcon_Big(ResourceType.Coins));
            }
        break;
		
		case ResourceType.Gems:
           if(StaticHelper.UserProfileValue_UseGem(dimaondCount))
            {
				if(StaticHelper.SaveFloorBox_WorkingSpeedUp(floorBox.GetID()))
                {
					StaticHelper.SaveUserProfile_Locally(true);
                    UnityAnalyticsManager.UserBuyDataEvent("SpeedUp_Work");
                    return true;
                }
            }
            else
            {
                //Diamond is not enough...
                ShowErrorBox(GameText.getInstance().GetMessage(43), IconLoader.GetResourceTypeIcon_Big(ResourceType.Gems));
            }
        break;
// -----------------------
        case ResourceType.Star:
        // A Star price type does nothing and falls through to return false.
        break;
// -----------------------
        }
    // -----------------------
        return false;
    }
    //---------------------------
    //
    public void ShowErrorBox(string _msg,Sprite _sprite=null)
    {
        MainGame2DUI.Instance().ShowErrorMsgBox(_msg,_sprite,null,null,null);
    }
    //---------------------------
    //
    public bool CallGetResItem()
    {
        // Workers and work state are cleared only after the rewards have been granted.
        if(GetWorkingResItem())
        {
            MainGame2DUI.Instance().HoldFuncationBox();

        //Distory Building Worker...
            floorBox.CleanWorker();
            floorBox.RemoveALLWorkState();

            return true;
        }

        return false;
    }
    //---------------------------
    //
    public bool GetWorkingResItem()
    {
        // Collection is refused while the floor's work timer is still marked as started.
        if(floorBox.StartedWorkingTimer()) return false;

		// Rewards are granted only if the finish is saved, so a failed save grants nothing.
		if(StaticHelper.SaveFloorBox_WorkingFinish(floorBox.GetID()))
        {
            //Add real item data...
            Building.BuildingType type = floorBox.GetBuilding().GetBuildingType();

            bool includeLootBox = false;
            bool firstupdate = false;

            int startIndex = (int)GameData_Building.BuildingDataEnum.RewardType1; //Loot Box
            int endIndex = (int)GameData_Building.BuildingDataEnum.RewardType5;  //Loot Box
			
            //Structure Resource...
            for(int i=startIndex;i<=endIndex;i+=2)
            {
                int resType = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i));
                int resCount = GameData_Building.GetBuildingValue(type, (GameData_Building.BuildingDataEnum)(i+1));

                // Building exp goes toward the floor's level; every other reward type is added to
                // the building and shown on screen.
                if(resType== (int)ResourceType.BuildingExp)
                {
                    includeLootBox = true;
                    // firstupdate latches true once any exp addition returns true, and later calls
                    // no longer change it. The level-up path therefore runs if any addition
                    // reported true.
                    if(firstupdate == false)
                    {
                        firstupdate = StaticHelper.addUserProfileValue_BuildingExp(floorBox.GetID(),resCount);
                    }
                    else
                    {
                        StaticHelper.addUserProfileValue_BuildingExp(floorBox.GetID(),resCount);
                    }
                }
                else
                {
                    StaticHelper.Building_AddItem(floorBox.GetID(),resType,resCount);
                    MainGame2DUI.Instance().AddItemObjInScreen(floorBox,resType,resCount,true);
                }
            }

	    	if (includeLootBox)
			{
                //Include Loot Box Count...
                //-----------------------
                //Building Data Exp...
                MissionListController.Instance().LogAction(36000, 1, -1, -1);

                //LEVEL UP
                if (firstupdate)
                {
                    // The new level is read back from saved data after the exp has been added.
                    int buildLevel = (int)StaticHelper.GetFloorBox(floorBox.GetID()).getLevel();

                    //Update Floor Building...
                    floorBox.SetBuildingLevel(buildLevel);

                    MainGame2DUI.Instance().AddLevelUpObjInScreen(floorBox, -1);

                    UnityAnalyticsManager.UserLevelUpBuildingDataEvent(string.Format("{0}_LEVEL_{1}", type.ToString(), buildLevel));
                }
                //-----------------------
            }


			// Saved once after all rewards are granted, then the collect sound plays.
			StaticHelper.SaveUserProfile_Locally(true);
            SoundController.Instance().PlaySoundWithClip( SoundController.ClipIndex.GetRes,true );

            return true;
        }

	    return false;
    }
    //---------------------------
    //
    public void UpdateUIValue(int _resType)
    {
        // Refreshes only a visible panel that is still waiting to start, so stock changes can lock
        // or unlock cost rows without replaying the entrance animation.
        if(IsShow() == false) return;
        if(workTimerState != TimerState.WAIT) return;

        //Update UI text infomation...
        InitItemList(false);
        InitTimeBar();
        PlayUIAnimation();
    }
    //---------------------------
    public void Exit()
    {
        StopALLTimer();
    }
    //---------------------------
    public void StopALLTimer()
    {
        StopWorkTimer();
    }
    //---------------------------
    //
    [ContextMenu("StartWorkTimer")]
    public void StartWorkTimer(long _startTime, long _endTime)
    {
        StopWorkTimer();

        // 0,0 means stop only; the state and stored times are left as they were.
        if( _startTime == 0 && _endTime == 0 )
        {
            return;
        }

        // Any other pair marks the panel RUNNING before the coroutine starts.
        workTimerState = TimerState.RUNNING;

        workStartTime = _startTime;
        workEndTime = _endTime;

        ienumWorkTimer = IEnumWorkTimer();
        StartCoroutine(ienumWorkTimer);
    }
    //---------------------------
	IEnumerator IEnumWorkTimer()
    {
        while(true)
        {
            // The first phase polls every 0.1 seconds until all workers are ready and the floor's
            // timer has started. It then takes start and end from the floor, replacing the values
            // that were passed in.
            if(floorBox.ALLWorkerReady() && floorBox.StartedWorkingTimer())
            {
                workStartTime = floorBox.GetStartWorkTime();
                workEndTime = floorBox.GetEndWorkTime();
                break;
            }
            else
            {
                yield return new WaitForSeconds(0.1f);
            }
        }

        StaticHelper.DebugLog(string.Format("Start Timer!!!  StartTime : {0} EndTime : {1} NowTime : {2}",workStartTime,workEndTime,MonkeyTimer.GetTimeFormatYMDHMS()));

        long lNowTime;
        float ICurrRangeTime;
        float IDefineRangeTime;
        float IPercent;

        while(true)
        {
           lNowTime = MonkeyTimer.GetTimeYMDHMSLong();

            ICurrRangeTime = MonkeyTimer.GetSubTotoralSec_YYMMDDHHMMSS(workEndTime, lNowTime);
            IDefineRangeTime = MonkeyTimer.GetSubTotoralSec_YYMMDDHHMMSS(workEndTime, workStartTime);

            IPercent = 1f;
            if( IDefineRangeTime != 0f )
            {
                // Percent is elapsed time over total, clamped to 0..1. With a remaining span of
                // 150 and a full span of 600 it is 1 - 0.25 = 0.75, shown as "75%". A full span of
                // zero shows 100%.
                IPercent = Mathf.Max( 0f, Mathf.Min(1f,1f - (ICurrRangeTime / IDefineRangeTime) ));
            }
            imgWorkBar.fillAmount = IPercent;

            UpdateTimerText( MonkeyTimer.TimeFormatYYMMDDHHMMSS_TryParseExact( workEndTime, lNowTime, true ) );

            txtPercent.SetText(string.Format("{0:0}%", IPercent*100));

            // The speed-up price is recomputed every frame, so the badge drops as time passes.
            resVal.InitCount(GameData_WorkData.SPEED_UP_RES_TYPE, GameData_WorkData.GetSpeedUpDimaondCount( MonkeyTimer.SubTimeYMDHmsInvert(workEndTime) ));

			// Ends once the current time reaches the end, comparing the two timestamps as plain
			// numbers.
			if( lNowTime >= workEndTime )
			{
                UpdateTimerText( MonkeyTimer.TimeFormatYYMMDDHHMMSS_TryParseExact(workEndTime,true )  );
                txtPercent.SetText(string.Format("{0:0}%", 100));
                break;
			}

            // Updates once per frame, unlike the 0.1 second polling in the first phase.
            yield return new WaitForEndOfFrame();
        }

        // Leaves workTimerState at RUNNING; FINISH comes only from Init or InitTimeBar running
        // again.
        MainGame2DUI.Instance().HoldFuncationBox();
    }
    //---------------------------
    //
    public void UpdateTimerText(string _time)
    {
        // Prefixes the given time with a localized label.
        txtTime.SetText( string.Format("{0} : {1}",
                                GameText.getInstance().GetOther(5),
                                _time) );
    }
    //---------------------------
    //
    public void StopWorkTimer()
    {
        if(ienumWorkTimer!=null)
        {
            StopCoroutine(ienumWorkTimer);
            ienumWorkTimer = null;
        }
    }
    //---------------------------
    //
    public void PlayUIAnimation()
    {
        if(IsShow()==false) return;

        // The start button pulses only when every cost row is affordable.
        if(canWorking == true)
        {
            animBtnStart.PlayAction();
        }
        else
        {
            animBtnStart.StopAction();
        }
    }
    //---------------------------
    public void ShowInforBox()
    {
        // Places the box at the pointer, shifted left by FINGER_SIZE_WIDTH and up by 45, with z
        // forced to 0.
        Vector3 pos = Input.mousePosition;
        pos.x = pos.x - GameData_Default.FINGER_SIZE_WIDTH;
        pos.y = pos.y + 45;
        pos.z = 0;

        tranInforBox.position = pos;
        tranInforBox.gameObject.SetActive(true);
        
        // Cancelling earlier tweens first lets a repeated tap restart the 0.9 to 1 pop-in over 0.1
        // seconds instead of stacking animations.
        LeanTween.pause(tranInforBox.gameObject);
        LeanTween.cancel(tranInforBox.gameObject);
        tranInforBox.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
        LeanTween.scale(tranInforBox.gameObject, new Vector3(1f,1f,1f),0.1f);
    }
    //---------------------------
    //
    public void CloseInforBox()
    {
        tranInforBox.gameObject.SetActive(false);
    }
    //---------------------------
    //
    public bool IsShow()
    {
        // Uses activeSelf, so the panel counts as shown even while a parent is inactive.
        return tranSelf.gameObject.activeSelf;
    }
    //---------------------------
    //
    public bool IsFinishWork()
    {
        // Reflects the panel's own state, which becomes FINISH only in Init or InitTimeBar.
        return workTimerState == TimerState.FINISH;
    }
    //---------------------------
    //
    public bool IsSameFloorBox(FloorBox _floorBox)
    {
        // Compares floor ids, not references, and returns false when either side is null.
        if(floorBox != null && _floorBox!=null && floorBox.GetID() == _floorBox.GetID())
        {
            return true;
        }
        return false;
    }
    //---------------------------
    //
    public float GetActiveTime()
    {
        return activeTime;
    }
    //---------------------------
    //
    public TimerState GetWorkTimerState()
    {
        return workTimerState;
    }
    //---------------------------
    //
    public Button GetMainButton()
    {
        return btnStart;
    }
}
