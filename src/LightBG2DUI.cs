/*
 * Pulses and spins tranChild of a UI light, as a coroutine started on enable and stopped on
 * disable. Scale follows Time.time back and forth between the two limits. Each step also turns the
 * child a fixed amount.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LightBG2DUI : MonoBehaviour
{
	public Transform tranSelf;
	public Transform tranChild;
	[Header("Setting")]
	public float minScaleVal = 0.5f;
	public float maxScaleVal = 1f;
	public float speed = 0.03f;

	public Image imgLight;
	public float rotationVal;

	private IEnumerator ienumScale;
	private void OnEnable()
	{
		PlayAction ();
	}

	private void OnDisable()
	{
		StopAction ();
	}

	public void SetLightColor(Color _color)
	{
		imgLight.color = _color;
	}


	public void PlayAction()
	{
		StopAction ();
		ienumScale = IEnumScale ();
		StartCoroutine (ienumScale);
	}

	private IEnumerator IEnumScale()
	{
		float scaleValue = minScaleVal;
		float rangeVal = Mathf.Abs(maxScaleVal-minScaleVal);
		while(true)
		{
			// E.g. min 0.5 and max 1 give a range of 0.5, so the scale goes 0.5 to 1 over half a
			// second and back.
			scaleValue = minScaleVal + Mathf.PingPong (Time.time,rangeVal);

			tranChild.localScale = new Vector3 (scaleValue,scaleValue,scaleValue);
			// speed is both the wait and part of the turn, e.g. speed 0.03 and rotationVal 0 turn
			// 0.3 degrees every 0.03 seconds, about 10 degrees a second clockwise.
			tranChild.localEulerAngles = new Vector3 (0f, 0f, tranChild.localEulerAngles.z - (speed+rotationVal)*10);

			yield return new WaitForSeconds (speed);
		}
	}

	public void StopAction()
	{
		if(ienumScale!=null)
		{
			StopCoroutine (ienumScale);
			ienumScale=null;
		}
	}
}
