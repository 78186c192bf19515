/*
 * Swings tranChild back and forth about z between -45 and 45 degrees, in a coroutine started on
 * enable and stopped on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotate3DUI : MonoBehaviour
{
	public Transform tranSelf;
	public Transform tranChild;

    private IEnumerator ienumRotate;
    private void OnEnable()
	{
		PlayAction ();	
	}

	private void OnDisable()
	{
        StopAction();
	}

	public void PlayAction()
	{
		StopAction ();
		ienumRotate = IEnumRotate ();
		StartCoroutine (ienumRotate);
	}

    private IEnumerator IEnumRotate()
	{
		while(true)
		{
			// PingPong(Time.time, 1) runs 0 to 1 and back, so the angle sweeps -45 to 45 over one
			// second each way.
			tranChild.localEulerAngles = new Vector3 (0f, 0f,-45+90*Mathf.PingPong ( Time.time,1));
			yield return new WaitForSeconds (0.03f);
		}
	}

	public void StopAction()
    {
        if (ienumRotate != null)
        {
            StopCoroutine (ienumRotate);
			ienumRotate = null;
		}
	}
}
