/*
 * Shows an icon for a resource, item or building, with an amount and an optional name, and reacts
 * to clicks. The int Init decodes a combined code: values at or above ResourceType.Item are items,
 * values at or above ResourceType.Building are buildings, and lower values are plain resource
 * types. Each InitX method stores the combined code back into resType. A click either runs a
 * stored callback or, for search types, selects the matching floor box and moves the camera to it.
 * Pointer events show and hide a touch message box, and the press time decides whether a release
 * counts as a click.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;
using DataObject;

public class ResTypeAndValueRowObj : MonoBehaviour 
{
	public Transform tranSelf;
	public Image imgBG;
	public Image imgIcon;
	public MainFont txtInfor;
	public Button btnClick;

	


	[Space(5)]
	public Transform tranNameBox;
	public MainFont txtName;
	[Header("State")]
	public ActionType actionType;
	public bool locked;
	public bool canSearch;

	/// <summary>
	/// PointerDown sets these two fields, and ButtonClick reads and clears them to tell a tap from
	/// a long press.
	/// </summary>
	public bool pointDown;
	public float pointDownTime;

	public enum ActionType
	{
		NULL,
		SEARCH_ITEM,
		SET_TO_STORE_BAR,
	}
	public delegate void OnActionEvent();
	/// <summary>
	/// The callback is used only by SET_TO_STORE_BAR. When it is null, the click only updates the
	/// selection.
	/// </summary>
	OnActionEvent CallClickFuncation;

	[Header("Setting")]
	public string fontColor = "red";
	public int resType = -1;
	/// <summary>
	/// A value of -1 means no specific floor box, so the search goes by resource type and lock
	/// state.
	/// </summary>
	public int fbID = -1;

	/// <summary>
	/// These editor context-menu commands fill the text references from child objects.
	/// </summary>
	[ContextMenu("SearchMainFont")]
	public void SearchMainFont()
	{
		txtInfor = transform.GetComponentInChildren<MainFont>();
	}
	[ContextMenu("SearchNameFont")]
	public void SearchNameFont()
	{
		if(tranNameBox != null)
		{
			txtName = tranNameBox.GetComponentInChildren<MainFont>();
		}
	}

	public void ButtonClick(Button _btn)
	{
		GameManager.Instance().SetSelectedButton(_btn);

		if(_btn == btnClick)
		{
			switch(actionType)
			{
			case ActionType.SET_TO_STORE_BAR:
				if(CallClickFuncation != null)
				{
					CallClickFuncation();
				}
				break;

			case ActionType.NULL:
			case ActionType.SEARCH_ITEM:
				// The search runs only for rows that are searchable or locked.
				if(CanSearch() || IsLocked())
				{
					// A press held longer than 0.5 s was a touch-message hold, so it is not a
					// click. For example, a press at 10.0 s and a click at 10.7 s returns here,
					// while a click at 10.3 s goes on. pointDown is cleared in both cases.
					if(pointDown)
					{
						pointDown = false;
						if(Time.time - pointDownTime > 0.5f)
						{
							return;
						}
					}

					SoundController.Instance().PlayButtonSound();

					
					FloorBox _floorBox = null;
					// With an fbID, the search is limited to that floor box; otherwise it goes by
					// type and by the locked flag.
					if(fbID != -1)
					{
						_floorBox = FloorController.Instance().SearchResTypeWorkInFloorBox(fbID, resType);
					}
					else
					{
						_floorBox = FloorController.Instance().SearchResTypeWorkInFloorBox(resType, IsLocked());
					}


					if(_floorBox != null)
					{
						MainGame2DUI _gameUI2D = MainGame2DUI.Instance();
						CameraMove _camMove = CameraMove.Instance();
						GameManager _GM = GameManager.Instance();

						float _moveTime = 0.2f;


						// The UI is hidden and the camera state saved before moving. The old
						// selection is stored as previous before the new one is set.
						_gameUI2D.HoldALL(true);
						_camMove.SaveCameraALLState();

						_GM.SetPrevSelectionActiveFloorBox(_GM.selectActiveFloorBox);
						_GM.SetSelectionActiveFloorBox(_floorBox);
						UserFloorBox _userFB = StaticHelper.GetFloorBox(_floorBox.GetID());

						// A floor box that is idle, or in the WORKING state, gets a random left or
						// right view; other working states get a centred view.
						if(_userFB.getIsWorking() == false)
						{
							if(UnityEngine.Random.Range(0, 2) == 0)
							{
								_camMove.SetMoveToBuildingLeft(_floorBox, _moveTime, true);
							}
							else
							{
								_camMove.SetMoveToBuildingRight(_floorBox, _moveTime, true);
							}
						}
						else
						{
							if(_floorBox.GetFloorState() == FloorBox.FloorState.WORKING)
							{
								if(UnityEngine.Random.Range(0, 2) == 0)
								{
									_camMove.SetMoveToBuildingLeft(_floorBox, _moveTime, true);
								}
								else
								{
									_camMove.SetMoveToBuildingRight(_floorBox, _moveTime, true);
								}
							}

							else
							{
								_camMove.SetMoveToBuilding(_floorBox, _moveTime, true);

							}

						}
							

						// For building types other than the four listed, the working box opens 0.1
						// s after the 0.2 s camera move ends, at 0.3 s.
						FloorBox.FloorBoxType _buildFloorType = (FloorBox.FloorBoxType)GameData_Building.GetBuildingValue(_floorBox.GetBuilding().GetBuildingType(), GameData_Building.BuildingDataEnum.FloorBoxType);
						
						switch(_buildFloorType)
						{
						case FloorBox.FloorBoxType.CASTLE:
						case FloorBox.FloorBoxType.WAR:
						case FloorBox.FloorBoxType.LUCKDROP:
						case FloorBox.FloorBoxType.BUILD:
							break;
						default:

							LeanTween.delayedCall(_moveTime + 0.1f, () => {
								_gameUI2D.ShowFuncationBox_WorkingBox(true);
							});
							break;
						}

					}
				}
				break;
			}
			
		}
	}

	public void PointerDown()
	{
		pointDown = true;
		pointDownTime = Time.time;

		
		// txtName is used here without a null check, unlike in InitName. A null imgIcon passes no
		// sprite.
		MainGame2DUI.Instance().ShowTouchMsgBox(true, txtName.GetText(), imgIcon != null ? imgIcon.sprite : null);

		
		
		return;
	}


	public void PointerUp()
	{
		
		MainGame2DUI.Instance().ShowTouchMsgBox(false, string.Empty, null);
		
		
		return;
	}

	public void PointerExit()
	{
		
		MainGame2DUI.Instance().ShowTouchMsgBox(false, string.Empty, null);
		
		
		return;
	}



	public void Init(int _resType, long _count, long _userCount = -1)
	{
		
		// Example: a code of Item + 5 calls InitItemCount(5, ...), which sets resType back to Item
		// + 5.
		if(_resType >= (int)ResourceType.Item)
		{
			_resType -= (int)ResourceType.Item;

			// A _userCount of -1 means no owned amount is known, so the plain count form is used.
			if(_userCount > -1)
			{
				InitItemCount(_resType, _count, _userCount);
			}

			else
			{
				InitItemCount(_resType, _count);
			}
		}

		else if(_resType >= (int)ResourceType.Building)
		{
			_resType -= (int)ResourceType.Building;
			InitBuildingCount(_resType, _count);
		}
		
		else
		{

			ResourceType _type = (ResourceType)_resType;


			// Only the listed types pass _userCount on, so their amount can turn coloured; the
			// default case never does.
			switch((ResourceType)_resType)
			{
			case ResourceType.Time:
				InitTime(_type, _count);
				break;


			case ResourceType.Star:
			case ResourceType.Coins:
			case ResourceType.Gems:
			case ResourceType.Food:
			case ResourceType.Wood:
			case ResourceType.Iron:

			case ResourceType.MaxPeople:
			case ResourceType.MaxFood:
			case ResourceType.MaxWood:
			case ResourceType.MaxIron:

			case ResourceType.IslandExp:
			case ResourceType.BuildingExp:
				InitCount(_type, _count, _userCount);
				break;

			default:

				InitCount(_type, _count);

				break;
			}
		}

	}

	public void Init(ResourceType _resType, ObscuredLong _count)
	{


		// Every type except Time ends in the same InitCount call without an owned amount, so the
		// amount is never coloured here.
		switch(_resType)
		{
		case ResourceType.Time:
			InitTime(_resType, _count);
			break;

        case ResourceType.Star:
        case ResourceType.Coins:
        case ResourceType.Gems:
        case ResourceType.Food:
        case ResourceType.Wood:
        case ResourceType.Iron:

        case ResourceType.MaxPeople:
        case ResourceType.MaxFood:
        case ResourceType.MaxWood:
        case ResourceType.MaxIron:

        case ResourceType.IslandExp:
		case ResourceType.BuildingExp:
			InitCount(_resType, _count);
			break;

        default:

			InitCount(_resType, _count);
			break;
		}
	}


	public void InitCountAndTime(ResourceType _resType, ObscuredLong _count, ObscuredLong _time)
	{
		resType = (int)_resType;
		
		
		imgIcon.sprite = IconLoader.GetResourceTypeIcon(_resType);
		// For example, the text reads "x1,000 (time)". The count formatting is left to
		// FormatUtils.
		txtInfor.SetText(string.Format("x{0} ({1})", FormatUtils.FormatCostNoSign((long)_count), MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(_time, true)));

		// Names are fetched only in play mode, so editor calls skip GameText.
		if(Application.isPlaying)
		{
			InitName(GameText.getInstance().GetResType((int)_resType));
		}


		imgIcon.SetNativeSize();
	}

	public void InitCount(ResourceType _resType, ObscuredLong _count, long _userCount = -1)
	{
		resType = (int)_resType;
		
		
		imgIcon.sprite = IconLoader.GetResourceTypeIcon(_resType);


		// Example: count 100 and user 40 gives "<color=red>x100</color>" with the default colour;
		// user 150 or -1 gives "x100".
		if(_userCount == -1 || _userCount >= (long)_count)
		{
			txtInfor.SetText(string.Format("x{0}", FormatUtils.FormatCostNoSign((long)_count)));
		}
		else
		{
			txtInfor.SetText(string.Format("<color={0}>x{1}</color>", fontColor, FormatUtils.FormatCostNoSign((long)_count)));
		}

		if(Application.isPlaying)
		{
			InitName(GameText.getInstance().GetResType((int)_resType));
		}


		imgIcon.SetNativeSize();
	}

	public void InitTime(ResourceType _resType, ObscuredLong _time)
	{
		resType = (int)_resType;
		
		
		imgIcon.sprite = IconLoader.GetResourceTypeIcon(_resType);

		txtInfor.SetText(string.Format("{0} ", MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(_time, true)));

		if(Application.isPlaying)
		{
			
			InitName(GameText.getInstance().GetResType((int)_resType));
		}
		

		imgIcon.SetNativeSize();
	}
	
	public void InitItemCount(int _itemID, ObscuredLong _count)
	{
		// Storing the combined code lets GetResType return the same code that Init received.
		resType = (int)ResourceType.Item + _itemID;		
		
		imgIcon.sprite = IconLoader.GetItemIcon((Item.ItemType)_itemID);


		txtInfor.SetText(string.Format("x{0}", FormatUtils.FormatCostNoSign((long)_count)));

		if(Application.isPlaying)
		{
			InitName(GameText.getInstance().GetItem(_itemID));
		}


		imgIcon.SetNativeSize();
	}

	public void InitItemCount(int _itemID, ObscuredLong _count, ObscuredLong _userCount)
	{
		resType = (int)ResourceType.Item + _itemID;		
		
		imgIcon.sprite = IconLoader.GetItemIcon((Item.ItemType)_itemID);


		// Shows owned/required, with the owned part coloured when short. Example: user 3 and count
		// 5 gives "<color=red>3</color>/5".
		if((long)_userCount >= (long)_count)
		{
			txtInfor.SetText(string.Format("{0}/{1}", FormatUtils.FormatCostNoSign((long)_userCount), FormatUtils.FormatCostNoSign((long)_count)));
		}
		else
		{
			txtInfor.SetText(string.Format("<color={0}>{1}</color>/{2}", fontColor, FormatUtils.FormatCostNoSign((long)_userCount), FormatUtils.FormatCostNoSign((long)_count)));
		}

		if(Application.isPlaying)
		{
			InitName(GameText.getInstance().GetItem(_itemID));
		}

		
		imgIcon.SetNativeSize();
	}
	
	public void InitBuildingCount(int _buildingID, ObscuredLong _count)
	{
		resType = (int)ResourceType.Building + _buildingID;
		
		imgIcon.sprite = IconLoader.GetBuildingIcon((Building.BuildingType)_buildingID);


		txtInfor.SetText(string.Format("x{0}", FormatUtils.FormatCostNoSign((long)_count)));

		if(Application.isPlaying)
		{
			InitName(GameText.getInstance().GetBuilding(_buildingID));
		}

		imgIcon.SetNativeSize();
	}


	public void InitName(string _name)
	{
		if(txtName != null)
		{
			txtName.SetText(_name);
		}
	}

	public void LockIcon(bool _lock)
	{
		locked = _lock;

		// A locked row has its icon dimmed to half brightness. PlayAnim animates only locked rows.
		if(_lock)
		{
			imgIcon.color = new Color(0.5f, 0.5f, 0.5f, 1);
		}
		else
		{
			imgIcon.color = new Color(1f, 1f, 1f, 1);
		}
	}

	public void SetBGColor(Color _color)
	{
		imgBG.color = _color;
	}

	public void HoldColor()
	{
		// Only alpha is halved, on both the icon and the text; the RGB values are kept.
		Color _color = imgIcon.color;
		_color.a = 0.5f;
		imgIcon.color = _color;

		_color = txtInfor.GetColor();

		_color.a = 0.5f;
		txtInfor.SetColor(_color);
	}

	public void SetTxtColor(Color _color)
	{
		txtInfor.SetColor(_color);
	}

	public void SetLockFontColor(string _fontColor)
	{
		fontColor = _fontColor;
	}

	public void SetFloorBoxID(int _fbID)
	{
		fbID = _fbID;
	}


	public void PlayInitAnim()
	{
		// Cancels running tweens on this object first so a repeated call does not fight an
		// unfinished scale; the final step resets scale to exactly one.
		LeanTween.cancel(tranSelf.gameObject);

		// The icon grows to 1.25 in 0.25 s, shrinks to 0.9 in 0.25 s, then snaps to 1, about 0.5 s
		// in all.
		LeanTween.scale(tranSelf.gameObject, new Vector3(1.25f, 1.25f, 1.25f), 0.25f)
			.setOnComplete(()=>{
			LeanTween.scale(tranSelf.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.25f)
				.setOnComplete(()=>{
				tranSelf.localScale = Vector3.one;
			});
		});
	}

	public void PlayAnim()
	{
		// Same bounce as PlayInitAnim but peaking at 1.5. Unlocked rows do nothing.
		if(locked)
		{	
			LeanTween.cancel(tranSelf.gameObject);
			
			LeanTween.scale(tranSelf.gameObject, new Vector3(1.5f, 1.5f, 1.5f), 0.25f)
				.setOnComplete(()=>{
					LeanTween.scale(tranSelf.gameObject, new Vector3(0.9f, 0.9f, 0.9f), 0.25f)
						.setOnComplete(()=>{
							tranSelf.localScale = Vector3.one;
						});
				});
		}
	}


	public int GetResType()
	{
		return resType;
	}

	public bool IsLocked()
	{
		return locked;
	}


	public bool CanSearch()
	{
		return canSearch;
	}

	public void SetCanSearch(bool _canSearch)
	{
		canSearch = _canSearch;
	}


	public void SetType(ActionType _type)
	{
		actionType = _type;
	}

	public void SetCallBackFuncation(OnActionEvent _callBack = null)
	{
		// Calling with no argument clears the callback.
		CallClickFuncation = _callBack;
	}

	public void SetString(string _str)
	{
		txtInfor.SetText(_str);
	}

}
