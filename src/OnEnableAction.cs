/*
 * Hides child once duration seconds have passed since this component was last enabled. A coroutine
 * checks the time every 0.1 seconds, and each enable restarts the clock and the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnEnableAction : MonoBehaviour
{
	[Header("Setting")]
	public ActionType actionType;
	public enum ActionType
	{
		ActiveSelf
	}
	public GameObject child;
	public float duration=1f;

	private float startTime;
	private IEnumerator ienumAction;
	private void OnEnable()
	{
		// Restarts the countdown on every enable, so re-showing the object gives child a full
		// duration again.
		startTime = Time.time;
		if(ienumAction!=null)
		{
			StopCoroutine (ienumAction);
			ienumAction = null;
		}
		ienumAction = IEnumAction ();
		StartCoroutine (ienumAction);
	}

	private IEnumerator IEnumAction()
	{
		while(true)
		{
			// Checked only every 0.1 seconds, so the hide can come up to that much late; after
			// that it repeats on each check.
			if(Time.time>= startTime+ duration)
			{
				switch(actionType)
				{
				
				case ActionType.ActiveSelf:
					child.gameObject.SetActive (false);
					break;
				}
			}

			yield return new WaitForSeconds(0.1f);
		}
	}
}
