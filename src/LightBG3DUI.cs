/*
 * Pulses and spins tranChild of a sprite light, as a coroutine started on enable and stopped on
 * disable. Scale swings between minVal and maxVal at a rate set by scaleSpeed. The spin runs at a
 * fixed step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightBG3DUI : MonoBehaviour
{
	public Transform tranSelf;
	public Transform tranChild;
	[Header("Setting")]
	public float scaleSpeed=1f;
	public float minVal=0.5f;
	public float maxVal=1f;
	public SpriteRenderer spriteLight;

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
		spriteLight.color = _color;

	}

	[ContextMenu("PlayAction")]
	public void PlayAction()
	{
		StopAction ();
		ienumScale = IEnumScale ();
		StartCoroutine (ienumScale);
	}

	private IEnumerator IEnumScale()
	{
		float fps = 0.03f;
		float scaleValue = minVal;
		float subValue = Mathf.Abs(maxVal-minVal);
		while(true)
		{
			// scaleSpeed speeds up time, e.g. 2 with a range of 0.5 gives a quarter second each
			// way.
			scaleValue = minVal + Mathf.PingPong (Time.time * scaleSpeed,subValue);
			tranChild.localScale = new Vector3 (scaleValue,scaleValue,scaleValue);
			// Fixed turn of 0.3 degrees every 0.03 seconds, about 10 degrees a second clockwise.
			tranChild.localEulerAngles = new Vector3 (0f, 0f, tranChild.localEulerAngles.z - fps*10);

			yield return new WaitForSeconds (fps);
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
