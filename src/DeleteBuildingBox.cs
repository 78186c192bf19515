/*
 * Confirmation panel for selling the building on the active floor box. Init reads the building
 * type and saved level, derives the sell currency and amount, and fills the title, icons and
 * counts. ClickButton either sells through SellBuilding or closes the panel. SellBuilding
 * recomputes the value itself and plays the resource emitter. It then removes the stored building
 * and its jobs, clears workers, refreshes the floor controller and saves the profile.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

public class DeleteBuildingBox : MonoBehaviour {

	public Transform tranSelf;

	public RectTransform tranChild;
	public CanvasGroup canvasGroup;

	[Header("UI")]
	public Image imgBuilding;
	public MainFont txtTitle;
	public Button btnBG;
	public Button btnClose;

	[Header("MainButtonBar")]
	public Transform tranButtonBar;
	public Image imgCoin;
	public MainFont txtCount;
	public MainFont txtBtnYes;
	public Button btnYes;

	[Header("ConfirmBox")]
	public Transform tranConfirmBtnBar;
	public Image imgConfirmCoin;
	public MainFont txtSell;
	public MainFont txtConfirmCount;
	public MainFont txtBtnConfirmYes;
	public MainFont txtBtnConfirmNo;
	public Button btnConfirmYes;
	public Button btnConfirmNo;

	//State
	[Header("State")]
	public ResourceType sellType = ResourceType.Coins;
	public ObscuredInt sellVal = 0;

	void Start () {
	
	}

	public void ClickButton(Button _btn)
	{
		GameManager.Instance ().SetSelectedButton (_btn);
		// Close and background taps play a different sound and return before the sell branches.
		if (_btn == btnClose || _btn == btnBG) {
			SoundController.Instance ().PlayButtonSound3 ();
			Show (false);
			return;
		}
		SoundController.Instance().PlayButtonSound ();
		// btnYes and btnConfirmYes both sell at once. SellBuilding returns true on every path, so
		// the info box is always refreshed and the panel hidden.
		if (_btn == btnYes) {
			if (SellBuilding())
			{
				MainGame2DUI.Instance ().UpdateActorInforBox (false);
				Show (false);
			}
		} else if (_btn == btnConfirmYes) {
			if (SellBuilding ()) {
				MainGame2DUI.Instance ().UpdateActorInforBox (false);
				Show (false);
			}
		} else if (_btn == btnConfirmNo) {
			Show (false);
		}
	}

	public void Init()
	{
		txtBtnYes.SetText (GameText.getInstance().GetButton(11));
		txtSell.SetText (GameText.getInstance().GetMessage(2));
		txtBtnConfirmYes.SetText (GameText.getInstance().GetButton(11));
		txtBtnConfirmNo.SetText (GameText.getInstance().GetButton(12));

		FloorBox _floorBox = GameManager.Instance ().GetSelectionActiveFloorBox ();
		DataObject.UserFloorBox _userFB = StaticHelper.GetFloorBox (_floorBox.GetID ());
		Building.BuildingType _buildingType = _floorBox.GetBuilding ().GetBuildingType ();

		sellType = (ResourceType)GameData_Building.GetBuildingValue (_buildingType, GameData_Building.BuildingDataEnum.SellOutReqType1);
		sellVal = GameData_Building.GetSellValueByLevel (_buildingType, _userFB.getLevel ());

		//textTitle
		string _buildingName = GameText.getInstance().GetBuilding((int)_buildingType);
		_buildingName = GameText.getInstance().GetStringNewLineFormat(_buildingName);

		string _msgSell = GameText.getInstance ().GetStringNewLineFormat (GameText.getInstance ().GetMessage (1));
		// The localized sell message holds a [BUILDINGNAME] token, which is replaced with the
		// building name.
		_msgSell = _msgSell.Replace ("[BUILDINGNAME]",_buildingName);
		txtTitle.SetText (_msgSell);

		imgBuilding.sprite = IconLoader.GetBuildingIcon (_buildingType);
		imgCoin.sprite = IconLoader.GetResourceTypeIcon (sellType);
		imgConfirmCoin.sprite = IconLoader.GetResourceTypeIcon (sellType);

		txtCount.SetText (string.Format("x{0}",FormatUtils.FormatPickCoin((int)sellVal)));
		txtConfirmCount.SetText (string.Format("x{0}",FormatUtils.FormatPickCoin((int)sellVal)));

		imgBuilding.SetNativeSize ();
		imgCoin.SetNativeSize ();
		imgConfirmCoin.SetNativeSize ();
		// The panel opens with the main button bar shown and the confirm bar hidden.
		ShowConfirmButtonBar (false);
	}

	public void Show(bool _show)
	{
		// Hiding only deactivates tranChild and plays no closing animation.
		tranChild.gameObject.SetActive (_show);
		if (_show) {
			PlayShowAnimation ();
		}
	}

	public void ShowConfirmButtonBar(bool _show)
	{
		// The two bars are exclusive, so showing one always hides the other.
		tranButtonBar.gameObject.SetActive (!_show);
		tranConfirmBtnBar.gameObject.SetActive (_show);
	}

	public bool SellBuilding()
	{
		FloorBox _floorBox = GameManager.Instance ().GetSelectionActiveFloorBox ();
		DataObject.UserFloorBox _userFB = StaticHelper.GetFloorBox (_floorBox.GetID ());
		Building.BuildingType _buildingType = _floorBox.GetBuilding ().GetBuildingType ();

		// Currency and amount are read again from the current selection and level instead of
		// relying on what Init stored.
		sellType = (ResourceType)GameData_Building.GetBuildingValue (_buildingType, GameData_Building.BuildingDataEnum.SellOutReqType1);
		sellVal = GameData_Building.GetSellValueByLevel (_buildingType, _userFB.getLevel ());
		MainGame2DUI.Instance ().PlayResourceTypeEmitter ((int)sellType, sellVal, _floorBox.GetSitPoint(), null, false);

		// Stored building data and jobs are removed by floor box ID before the scene box is
		// refreshed, and the profile is saved last.
		StaticHelper.DeleteFloorBox_Building (_floorBox.GetID ());
		StaticHelper.RemoveJobByFloorBox (_floorBox.GetID ());
		_floorBox.CleanWorker ();
		FloorController.Instance ().UpdateFloorBox (_floorBox.GetID ());
		FloorController.Instance ().DeletedFloorBox ();

		StaticHelper.SaveUserProfile_Locally (true);
		return true;
	}

	public void PlayShowAnimation()
	{
		// Running tweens are cancelled first so repeated opens don't stack. The scale then goes
		// from 0.9 to 1.05 in 0.2 s and to 1.0 in 0.1 s.
		LeanTween.pause (tranChild.gameObject);
		LeanTween.cancel (tranChild.gameObject);
		tranChild.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
		LeanTween.scale (tranChild.gameObject, new Vector3 (1.05f, 1.05f, 1.05f), 0.2f).setOnComplete (() => {
			LeanTween.scale(tranChild.gameObject,new Vector3(1f,1f,1f), 0.1f).setOnComplete(()=>{
				tranChild.transform.localScale = new Vector3(1,1,1);
			});
		});

		//CanvasGroup
		if (canvasGroup != null) {
			// The fade runs only when a CanvasGroup is assigned. Alpha goes from 0.8 to 1 over 0.5
			// s and is set exactly to 1 at the end.
			canvasGroup.alpha = 0.8f;
			LeanTween.value(tranChild.gameObject, SetAlpha, canvasGroup.alpha, 1, 0.5f).setOnComplete(()=>{
				canvasGroup.alpha = 1;
			});
		}
	}

	/// <summary>
	/// Per-frame callback of the alpha tween.
	/// </summary>
	public void SetAlpha(float alpha)
	{
		canvasGroup.alpha = alpha;
	}
}
