/*
 * Modal popup that shows a message as animated rows with an optional icon and runs caller
 * callbacks from its buttons. Show stores the callbacks, destroys the previous rows, builds one
 * row per line and plays the pop-in. ClickButton starts the closing pulse, which deactivates the
 * popup when done, and calls the Yes or exit callback right away.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class ErrorMsgBox : MonoBehaviour {

	public delegate void OnActionEvent ();

	[Header("Layer")]
	public Transform tranSelf;
	public Transform tranChild;
	public CanvasGroup canvasGroup;

	[Header("UI")]
	public MainFont txtMsg;

	public MainFont txtBtnYes;
	public Button btnYes;
	public Button btnClose;
	public Image imgIcon;
	public MainFont txtTap;

	[Space(5)]
	public Transform tranMsgList;
	public GameObject msgObj;
	/// <summary>
	/// Rows created by the last Show, destroyed at the start of the next call.
	/// </summary>
	List<Transform> msgs;

	OnActionEvent CallYesFuncation;
	OnActionEvent CallNoFuncation;
	OnActionEvent CallExitFuncation;

	void Start () {
	
	}

	public void ClickButton(Button _btn)
	{
		// The callback runs while the closing tweens are still playing, so the popup is active
		// inside it. A Show called from the callback cancels those tweens in PlayShowAnimation, so
		// the pending Hold does not run.
		if (_btn == btnYes) {
			PlayHoldAnimation();

			if (CallYesFuncation != null) {
				CallYesFuncation ();
			}

			SoundController.Instance ().PlayButtonSound3 ();
		} 
		else if (_btn == btnClose) {
			PlayHoldAnimation();

			if (CallExitFuncation != null) {
				CallExitFuncation ();
			}

			SoundController.Instance ().PlayButtonSound3 ();
		}
	}

	public void Init()
	{
		txtTap.SetText (GameText.getInstance().GetMessage(41));
	}

	[ContextMenu("ShowNoDiamond")]
	public void ShowNoDiamond()
	{
		Show (true, GameText.getInstance().GetMessage(43),IconLoader.GetResourceTypeIcon_Big(ResourceType.Gems));
	}

	[ContextMenu("ShowNoCoin")]
	public void ShowNoCoin()
	{
		Show (true, GameText.getInstance().GetMessage(44), IconLoader.GetResourceTypeIcon_Big(ResourceType.Coins));
	}

	[ContextMenu("ShowNoFreePlayer")]
	public void ShowNoFreePlayer()
	{
		Show (true, string.Format ("{0} : <color=red>{1}</color>/{2}", GameText.getInstance().GetOther(6), 999, 999), IconLoader.GetResourceTypeIcon_Big(ResourceType.MaxPeople));
	}

	[ContextMenu("ShowTestMessage")]
	public void ShowTestMessage()
	{
		Show (true, "TEST MESSAGE!!!");
	}

	public void Show(bool _show, string _msg, Sprite _sprite = null, OnActionEvent _yes = null, OnActionEvent _no = null, OnActionEvent _exit = null){
		// Callbacks are replaced on every call, including a hide, so none carry over from an
		// earlier message.
		CallYesFuncation = _yes;
		CallNoFuncation = _no;
		CallExitFuncation = _exit;

		if (msgs != null) {
			for (int i = 0; i < msgs.Count; i++) {
				Destroy(msgs[i].gameObject);
			}
		}
		msgs = new List<Transform> ();

		if (_show) {
			// The text splits on [NEWLINE], \n and \r\n, and empty pieces still make rows.
			// "A[NEWLINE]B" gives two rows that start rising at 0 and 0.3 s, and "A\n\nB" gives
			// three rows with an empty middle one.
			string[] msgSegments = _msg.Split(new string[]{"[NEWLINE]","\n","\r\n"}, StringSplitOptions.None);
			for (int i = 0; i < msgSegments.Length; i++) {
				GameObject _msgRow = Instantiate(msgObj,Vector3.zero,Quaternion.identity) as GameObject;
				_msgRow.transform.SetParent(tranMsgList);
				_msgRow.transform.localPosition = Vector3.zero;
				_msgRow.transform.localEulerAngles = Vector3.zero;
				_msgRow.transform.localScale = Vector3.one;
				_msgRow.SetActive(true);

				MsgRowObj _script = _msgRow.GetComponent<MsgRowObj>();
				_script.Init(msgSegments[i]);
				_script.StartMoveUp(i*0.3f);
				msgs.Add(_msgRow.transform);
			}

			// Without a sprite the icon image is disabled rather than cleared.
			if (_sprite != null) {
				imgIcon.enabled = true;
				imgIcon.sprite = _sprite;
				imgIcon.SetNativeSize ();
			} else {
				imgIcon.enabled = false;
			}
			PlayShowAnimation ();

			SoundController.Instance ().PlaySoundWithClip (SoundController.ClipIndex.Note, true);
		}
		// Show(false) only clears rows and callbacks and deactivates the popup, with no animation.
		tranSelf.gameObject.SetActive (_show);
	}

	public void Hold()
	{
		tranSelf.gameObject.SetActive (false);
	}

	public void PlayShowAnimation()
	{
		LeanTween.pause (tranChild.gameObject);
		LeanTween.cancel (tranChild.gameObject);
		tranChild.transform.localScale = new Vector3 (0.9f, 0.9f, 0.9f);
		LeanTween.scale (tranChild.gameObject, new Vector3 (1.1f, 1.1f, 1.1f), 0.1f).setOnComplete (() => {
			LeanTween.scale(tranChild.gameObject,new Vector3(1f,1f,1f), 0.1f).setOnComplete(()=>{
				tranChild.transform.localScale = new Vector3(1,1,1);
			});
		});

		//CanvasGroup
		canvasGroup.alpha = 0.8f;
		LeanTween.value(tranChild.gameObject, SetAlpha, canvasGroup.alpha, 1, 0.5f).setOnComplete(()=>{
			canvasGroup.alpha = 1;
		});
	}

	public void PlayHoldAnimation()
	{
		// The scale pulses from 1 to 1.1 and back over 0.2 s and then calls Hold. Alpha fades from
		// 1 to 0.8 and is set to 0 at the end.
		LeanTween.pause (tranChild.gameObject);
		LeanTween.cancel (tranChild.gameObject);
		tranChild.transform.localScale = new Vector3 (1, 1, 1);
		LeanTween.scale (tranChild.gameObject, new Vector3 (1.1f, 1.1f, 1.1f), 0.1f).setOnComplete (() => {
			LeanTween.scale(tranChild.gameObject,new Vector3(1f,1f,1f), 0.1f).setOnComplete(()=>{
				Hold();
			});
		});

		//CanvasGroup
		canvasGroup.alpha = 1f;
		LeanTween.value(tranChild.gameObject, SetAlpha, canvasGroup.alpha, 0.8f, 0.2f).setOnComplete(()=>{
			canvasGroup.alpha = 0;
		});
	}

	public void SetAlpha(float alpha)
	{
		canvasGroup.alpha = alpha;
	}
}
