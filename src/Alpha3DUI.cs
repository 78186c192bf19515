/*
 * Fades every listed SpriteRenderer between transparent and opaque while the object is enabled.
 * OnEnable starts the loop, OnDisable stops it, and PlayAction ends any earlier loop before
 * starting a new one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Alpha3DUI : MonoBehaviour
{
    [Header("Layer")]
    public Transform tranSelf = null;
    public Transform tranChild = null;

    [Header("UI")]
    public List<SpriteRenderer> sprites = null;

    [Header("Setting")]
    public float speed = 1;
    public float subTime = 0;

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

        ienumAlpha = IEnumAlpha();
        StartCoroutine(ienumAlpha);
    }
    //---
    //
    IEnumerator IEnumAlpha()
    {
        float iAlphaVal;

        while(true)
        {
            // The value runs 0 to 1 to 0 over 2/speed seconds of game time, and subTime offsets
            // the phase.
            iAlphaVal = Mathf.PingPong(Time.time * speed + subTime, 1);
            
            for(int i=0; i<sprites.Count;i++)
            {
                // Resets RGB to white on each tick, dropping any tint; ticks come every 0.03
                // seconds rather than every frame.
                sprites[i].color = new Color(1f,1f,1f,iAlphaVal);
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
