/*
 * Shows one mission requirement box in a list. Init(int, bool) loads a floor box, fits its
 * building icon inside a mask, checks the mission's first required resource against the player's
 * stock, and paints the box as success or fail. canSubmit is the shared flag: Init(int, bool) sets
 * it true, and both that check and AddItemRow clear it when a resource is short. Clicks go through
 * ClickButton to the list box with boxID. PlayAnim and PlayClickAnim both drive tranChild's scale
 * through ScaleSize, and each cancels any tween already running on it first.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using DataLoader;

public class MissionRequireBoxObj : MonoBehaviour
{
    [Header("State")]
    public int boxID = -1;
    public int floorBoxID = -1;

    public Transform tranSelf;
    public RectTransform tranChild;
    /// <summary>
    /// Placeholder shown in place of tranChild; Show keeps exactly one of the two active.
    /// </summary>
    public RectTransform tranNull;
    /// <summary>
    /// tranMask's size, padded by spaceX and spaceY, is the area the building is scaled to fit in
    /// Init(int, bool).
    /// </summary>
    public RectTransform tranMask;
    public RectTransform tranBuilding;
    public RectTransform tranRequireLayer;

    public Button btnClick;

    public Image imgBG;
    public Image imgBarBG;
    public Image imgBuilding;

    public MainFont txtEmpty;
    public MainFont txtFinish;

    [Space(5)]
    public ResTypeAndValueRowObj requireItem;
    public List<ResTypeAndValueRowObj> resObjs;

    public Color colorSuccess;
    public Color colorFail;

    /// <summary>
    /// Index 0 is used for imgBG and index 1 for imgBarBG, so each array needs at least two
    /// sprites.
    /// </summary>
    public Sprite[] sprSuccess;
    public Sprite[] sprFail;

    [Header("RowObject")]
    public ResTypeAndValueRowObj reqItemObject;

    [Header("Setting")]
    public float spaceX = -10;
    public float spaceY = -20;

    /// <summary>
    /// True only while every checked requirement is met; it is reset in Init(int, bool) and cleared
    /// by shortfalls there and in AddItemRow.
    /// </summary>
    public bool canSubmit = false;

    void Start()
    {

    }

    /// <summary>
    /// The button is registered as selected before the check, so any button routed here becomes
    /// selected. Only btnClick then plays the sound and the click animation and reports boxID to
    /// the list box.
    /// </summary>
    public void ClickButton(Button _btn)
    {
        GameManager.Instance().SetSelectedButton(_btn);

        if (_btn == btnClick)
        {
            SoundController.Instance().PlayButtonSound();

            PlayClickAnim();

            MainGame2DUI.Instance().GetMissionRequireListBox().ClickMissionRequireListBox(boxID, true);
        }
    }

    /// <summary>
    /// Fills the empty and finish labels from GameText, independently of the floor-box overload
    /// below.
    /// </summary>
    public void Init()
    {
        txtEmpty.SetText(GameText.getInstance().GetOther(40));
        txtFinish.SetText(GameText.getInstance().GetOther(41));
    }

    /// <summary>
    /// Rebuilds the box for floor box _fbID. With _updateUI false, the requirement row is not
    /// refreshed, but canSubmit and the background sprites still are.
    /// </summary>
    public void Init(int _fbID, bool _updateUI = true)
    {
        floorBoxID = _fbID;

        // Rows from an earlier call are destroyed before the list is replaced, so repeated Init
        // calls do not pile up rows.
        if (resObjs != null)
        {
            for (int i = 0; i < resObjs.Count; i++)
            {
                Destroy(resObjs[i].gameObject);
            }
        }

        resObjs = new List<ResTypeAndValueRowObj>();

        DataObject.UserFloorBox _ufbox = StaticHelper.GetFloorBox(_fbID);
        int _bID = (int)_ufbox.getBuildingID();

        imgBuilding.sprite = IconLoader.GetBuildingIcon((Building.BuildingType)_bID);
        imgBuilding.SetNativeSize();

        // The building scales by the smaller axis ratio so it fits both ways. Example: mask
        // 200x200, spacing -10/-20, building 100x50 gives 190/100 = 1.9 and 180/50 = 3.6, so the
        // scale is 1.9.
        float _unitXForMask = (tranMask.sizeDelta.x + spaceX) / tranBuilding.sizeDelta.x;
        float _unitYForMask = (tranMask.sizeDelta.y + spaceY) / tranBuilding.sizeDelta.y;
        float _unitForMask = _unitXForMask < _unitYForMask ? _unitXForMask : _unitYForMask;
        tranBuilding.localScale = new Vector3(_unitForMask, _unitForMask, _unitForMask);

        canSubmit = true;

        // _order times _baseOrder (8) picks a block of MissionSetDataEnum slots. With _order 0,
        // the type is read from slot 0 and the count from slot 1.
        int _missionID = (int)_ufbox.getMissionID();
        int _order = 0;
        int _baseOrder = 8;

        int _resOrder = 0 + (_order * _baseOrder);

        int _resType = GameData_MissionData.GetMissionSetData(_missionID, (GameData_MissionData.MissionSetDataEnum)(_resOrder + 0));
        int _resCount = GameData_MissionData.GetMissionSetData(_missionID, (GameData_MissionData.MissionSetDataEnum)(_resOrder + 1));

        // A type of -1 skips the check, leaving canSubmit true.
        if (_resType != -1)
        {
            double _getCount = StaticHelper.GetResourceTypeCount(_resType);
            // Example: owning 3 of a required 5 gives _enough false, so canSubmit becomes false
            // even when _updateUI is false.
            bool _enough = (_getCount >= _resCount ? true : false);
            if (_updateUI == true)
            {
                requireItem.SetLockFontColor("white");
                requireItem.Init(_resType, (long)_resCount, (long)_getCount);
            }

            if (_enough == false)
            {
                canSubmit = false;
            }
        }

        // The sprites and the finish label follow canSubmit as it stands here. Rows added later by
        // AddItemRow can clear canSubmit without repainting them.
        imgBG.sprite = (canSubmit == true ? sprSuccess[0] : sprFail[0]);
        imgBarBG.sprite = (canSubmit == true ? sprSuccess[1] : sprFail[1]);
        txtFinish.gameObject.SetActive(canSubmit);
    }

    /// <summary>
    /// Adds one resource row under _tranLayer; a _resType of -1 adds nothing.
    /// </summary>
    public void AddItemRow(Transform _tranLayer , int _resType , int _count , bool _checkCount = false)
    {
        if (_resType == -1) return;

        GameObject _newObj = (GameObject)Instantiate(reqItemObject.gameObject, Vector3.zero, Quaternion.identity);
        _newObj.name = string.Format("{0}", "_BtnRow");
        // SetParent keeps the world position, so the local position, rotation and scale are reset
        // afterwards to sit the row at the layer's origin.
        _newObj.transform.SetParent(_tranLayer);
        _newObj.transform.localPosition = Vector3.zero;
        _newObj.transform.localEulerAngles = Vector3.zero;
        _newObj.transform.localScale = Vector3.one;
        _newObj.SetActive(true);

        ResTypeAndValueRowObj _obj = _newObj.GetComponent<ResTypeAndValueRowObj>();

        // With _checkCount, the row shows owned against needed and locks its icon when short,
        // which also clears canSubmit. Otherwise -1 is passed as the owned count.
        if (_checkCount == true)
        {
            double _getCount = StaticHelper.GetResourceTypeCount(_resType);
            bool _enough = (_getCount >= _count ? true : false);
            _obj.Init(_resType, (long)_count, (long)_getCount);
            _obj.LockIcon(!_enough);

            if (_enough == false)
            {
                canSubmit = false;
            }
        }
        else
        {
            _obj.Init(_resType, (long)_count , -1);
        }

        // Tracked so the next Init(int, bool) can destroy it.
        resObjs.Add(_obj);

        _obj.PlayInitAnim();
    }

    public void Show(bool _show)
    {
        tranChild.gameObject.SetActive(_show);
        tranNull.gameObject.SetActive(!_show);
    }

    /// <summary>
    /// Pop-in: hides tranChild at scale 0, waits _delay, then scales 0 to 1 in 0.2s, dips to 0.9
    /// and returns to 1 in 0.1s each, 0.4s in all after the delay.
    /// </summary>
    public void PlayAnim(float _delay = 0)
    {
        LeanTween.pause(tranChild.gameObject);
        LeanTween.cancel(tranChild.gameObject);

        tranChild.localScale = new Vector3(0.0f, 0.0f, 0);

        LeanTween.delayedCall(tranChild.gameObject, _delay, delegate ()
        {
            LeanTween.value(tranChild.gameObject, ScaleSize, 0f, 1f, 0.2f).setEase(LeanTweenType.easeOutQuad).setOnComplete
            (delegate ()
            {
                LeanTween.value(tranChild.gameObject, ScaleSize, 1f, 0.9f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
                (delegate ()
                {
                    LeanTween.value(tranChild.gameObject, ScaleSize, 0.9f, 1f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
                    (delegate ()
                    {
                        // Snaps to exactly 1 so no eased remainder is left on the scale.
                        tranChild.localScale = Vector3.one;
                    }
                    );
                }
                );
            }
            );
        }
        );
    }

    /// <summary>
    /// Press bounce of four 0.1s steps, 1 to 0.8 to 1 to 0.9 to 1, started from scale 1 after
    /// cancelling other tweens on tranChild.
    /// </summary>
    public void PlayClickAnim()
    {
        LeanTween.pause(tranChild.gameObject);
        LeanTween.cancel(tranChild.gameObject);

        tranChild.localScale = new Vector3(1.0f, 1.0f, 1);

        LeanTween.value(tranChild.gameObject, ScaleSize, 1f, 0.8f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
            (delegate ()
            {
                LeanTween.value(tranChild.gameObject, ScaleSize, 0.8f, 1f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
                (delegate ()
                {
                    LeanTween.value(tranChild.gameObject, ScaleSize, 1f, 0.9f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
                    (delegate ()
                    {
                        LeanTween.value(tranChild.gameObject, ScaleSize, 0.9f, 1f, 0.1f).setEase(LeanTweenType.easeOutQuad).setOnComplete
                        (delegate ()
                        {
                            tranChild.localScale = Vector3.one;
                        }
                        );
                    }
                    );
                }
                );
            }
            );
    }

    /// <summary>
    /// Callback for every LeanTween.value in this class; applies the value as a uniform scale.
    /// </summary>
    public void ScaleSize(float _val)
    {
        tranChild.localScale = new Vector3(_val, _val, _val);
    }

    public int GetBoxID()
    {
        return boxID;
    }

    public int GetFloorBoxID()
    {
        return floorBoxID;
    }
}
