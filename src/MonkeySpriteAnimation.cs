/*
 * Moves tranSelf up and down in a coroutine started once in Start. It either eases once toward a
 * point above the start, bounces, or loops a rising sawtooth. Deactivating the object ends the
 * coroutine, and only a call to StartMoveUpDown starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonkeySpriteAnimation : MonoBehaviour
{
	public Transform tranSelf;
	public bool loop;
	public bool pingpong;
	[Header("MoveUpDown")]
	public float moveUpDownValue=1;
	private float startTime;
	private float journeyLength;
	private Vector3 endPoint;

	private IEnumerator ienumAction;
	private void Start()
	{
		StartMoveUpDown ();
	}
	  
	public void StartMoveUpDown()
	{
		StopMove ();
		ienumAction = IEnumMoveUpDown ();
		StartCoroutine (ienumAction);
	}

	private IEnumerator IEnumMoveUpDown()
	{
		// The one-shot target is measured from this component's transform, while the movement
		// below is applied to tranSelf.
		if(loop==false)
		{
			startTime = Time.time;
			endPoint = transform.localPosition + new Vector3 (0, moveUpDownValue,0);  
			journeyLength = Vector3.Distance (transform.localPosition,endPoint);
		}
		while(true)
		{
			if(loop==false)
			{
				// The fraction grows with elapsed time times frame delta, and Lerp restarts from
				// the current position each step, so the motion eases toward endPoint.
				float distCovered = (Time.time-startTime)*Time.deltaTime;
				float fracJourney = distCovered / journeyLength;
				tranSelf.localPosition = Vector3.Lerp (tranSelf.localPosition,endPoint,fracJourney);
			}
			else if(pingpong)
			{
				// y bounces between 0 and moveUpDownValue, one second per unit each way; x and z
				// are forced to 0.
				tranSelf.localPosition = new Vector3 (0f,Mathf.PingPong(Time.time, moveUpDownValue), 0f);
			}
			else
			{
				// y rises from 0 to moveUpDownValue and snaps back to 0, repeating.
				tranSelf.localPosition = new Vector3 (0f,Mathf.Repeat (Time.time, moveUpDownValue), 0f);
			}
			yield return new WaitForSeconds (0.03f);
		}
	}
	  
	public void StopMove()
	{
		if(ienumAction!=null)
		{
			StopCoroutine (ienumAction);
			ienumAction = null;
		}
	}
}
