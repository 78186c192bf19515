/*
 * Moves tranChild around an ellipse centred on its parent's origin, as a coroutine started on
 * enable and stopped on disable. Its position is updated every 0.03 seconds. The angle is kept in
 * timeCounter across restarts, so the orbit resumes where it stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class RotationTarget2DUI : MonoBehaviour {
	
	public Transform tranSelf;
	public RectTransform tranChild;
	public RectTransform tranTarget;
	[Header("Setting")]
	public float width = 50;
	public float height = 50;
	/// <summary>
	/// Radians per second, e.g. 1 gives a full lap in about 6.28 seconds.
	/// </summary>
	public float speed = 1;
	
	private float timeCounter = 0; 
	private IEnumerator ienumRotation; 
	private void OnEnable()
	{
		PlayAction ();
	}
	private void OnDisable()
	{
		StopAction ();
	}

	public void PlayAction()
	{ 
		StopAction ();
		ienumRotation = IEnumRotationTarget ();
		StartCoroutine (ienumRotation);

	}

	IEnumerator IEnumRotationTarget()
	{
		// Reset on each start, so time spent disabled is not added to the angle.
		float lastTime = Time.time;
		while(true)
		{
			// Adds the time since the last step, so orbit speed does not depend on frame rate.
			timeCounter += (Time.time - lastTime) * speed;  
			lastTime = Time.time;
    
			// Equal width and height give a circle; otherwise width is the x radius and height the
			// y radius.
			float x = Mathf.Cos (timeCounter) * width;  
			float y = Mathf.Sin (timeCounter) * height;
			float z = 0; 

			tranChild.localPosition = new Vector3 (x, y, z);
			yield return new WaitForSeconds (0.03f);
		}
	}

	public void StopAction()
	{
		if(ienumRotation!=null)
		{
			StopCoroutine (ienumRotation);
			ienumRotation = null;
		}
	}
}
