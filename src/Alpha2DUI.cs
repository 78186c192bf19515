/*
 * Fades either a CanvasGroup or a list of Images in and out while the object is enabled. OnEnable
 * starts one looping coroutine chosen by animType and OnDisable stops it. PlayAction always stops
 * the previous loop first, so two loops never run together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class Alpha2DUI : MonoBehaviour
{
	public enum AnimType
	{
		CanvasGroup = 0,
		Image = 1
	}
	
    [Header("Layer")]
    public Transform tranSelf = null;
    public Transform tranChild = null;

    [Header("UI")]
    public CanvasGroup canvasGroup = null;
    public List<Image> images = null;

    [Header("Setting")]
	public AnimType animType = AnimType.CanvasGroup;
    public float speed = 1;
    public float subTime = 0;

    /// <summary>
    /// Holds the running enumerator so StopCoroutine can end that exact loop. It is null when
    /// nothing is running.
    /// </summary>
    IEnumerator ienumAlpha = null;

    void Start()
    {       
    }

    void OnEnable()
    {
        PlayAction();
    }

    void OnDisable()
    {
        StopAction();
    }

    //---
    //
    public void PlayAction()
    {
        StopAction();

        switch(animType)
        {
        case AnimType.CanvasGroup:
            ienumAlpha = IEnumAlpha();
        break;
        case AnimType.Image:
            ienumAlpha = IEnumAlphaImage();
        break;
        }

        StartCoroutine(ienumAlpha);
    }
    //---
    //
    IEnumerator IEnumAlpha()
    {
        float iAlphaVal;

        while(true)
        {
            // PingPong(t, 1) rises from 0 to 1 and falls back, with a cycle of 2 in t. With speed
            // 1 and subTime 0, alpha is 0.5 at time 1.5. subTime shifts the phase.
            iAlphaVal = Mathf.PingPong(Time.time * speed + subTime, 1);
            canvasGroup.alpha = iAlphaVal;
            yield return new WaitForSeconds(0.03f);
        }
    }
    //---
    //
    IEnumerator IEnumAlphaImage()
    {
        float iAlphaVal;

        while(true)
        {
            iAlphaVal = Mathf.PingPong(Time.time * speed + subTime, 1);

            for(int i=0; i<images.Count;i++)
            {
                // Rebuilds the whole colour, so any tint on the images turns white and only alpha
                // varies.
                images[i].color = new Color(1f,1f,1f,iAlphaVal);
            }

            yield return new WaitForSeconds(0.03f);
        }
    }
    //---
    //
    public void StopAction()
    {
        if(ienumAlpha!=null)
        {
            StopCoroutine(ienumAlpha);
            ienumAlpha = null;
        }
    }
}
