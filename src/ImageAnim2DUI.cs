/*
 * Animates an Image by cycling its sprites, rotating it or pulsing its scale, as chosen by
 * animType. The animation runs as one coroutine, which starts on enable when autoPlay is set and
 * stops on disable. PlayAction always stops the running coroutine first, so only one runs at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageAnim2DUI : MonoBehaviour
{
	public Image imageActor;
	public List<Sprite> sprites;
	[Header("Setting")]
	public AnimType animType;
	public enum AnimType
	{
		SpriteAnim,
		Rotation,
		Scale
	}

	public bool autoPlay = true;
	[Header("State")]
	public int index = 0;
	/// <summary>
	/// Seconds between steps, so a smaller value animates faster.
	/// </summary>
	public float speed = 1f;

	private IEnumerator ienumAnim;

	private void Start ()
	{
	}

	private void OnEnable ()
	{
		if(autoPlay)
			PlayAction();
	}

	private void OnDisable ()
	{
		StopAction ();
	}

	public void PlayAction()
	{
		StopAction ();

		switch(animType)
		{
		case AnimType.SpriteAnim:
			ienumAnim = IEnumSpriteAnim ();
			break;
		case AnimType.Rotation:
			ienumAnim = IEnumSpriteRoate ();
			break;
		case AnimType.Scale:
			ienumAnim = IEnumSpriteScale ();
			break;
		}	
		StartCoroutine (ienumAnim);
	}

	IEnumerator IEnumSpriteAnim()
	{
		while(true)
		{
			yield return new WaitForSeconds (speed);
			// Wraps to the first sprite after the last; sprites must not be empty, or the modulo
			// divides by zero.
			index = (index + 1) % sprites.Count;
			imageActor.sprite = sprites [index];
		}
	}

	IEnumerator IEnumSpriteRoate()
	{
		Transform iTranSprite = imageActor.transform;

		Vector3 point = iTranSprite.localEulerAngles;
		while(true)
		{
			yield return new WaitForSeconds (speed);
			// One degree per step, e.g. speed 0.05 gives 20 degrees a second.
			point.z++;
			iTranSprite.localEulerAngles = point;
		}
	}

	IEnumerator IEnumSpriteScale()
	{
		Transform iTranSprite = imageActor.transform;
		float iScale = 1;
		while(true)
		{
			yield return new WaitForSeconds (speed);
			// Scale swings between 1 and 1.1 with Time.time, sampled every speed seconds; the
			// starting value of iScale is never shown.
			iScale = 1f + Mathf.PingPong (Time.time, 0.1f);
			iTranSprite.localScale = new Vector3 (iScale, iScale, iScale);
		}
	}

	public void StopAction()
	{
		if(ienumAnim!=null)
		{
			StopCoroutine (ienumAnim);
			ienumAnim = null;
		}
	}

}
