/*
 * Bobs a child transform vertically in local space while the object is enabled. A coroutine,
 * restarted by PlayAction and ended by StopAction, ticks every updateTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Arrow3DUI : MonoBehaviour
{
    public Transform tranSelf = null;
    public Transform tranChild = null;
    private Vector3 targetPoint = new Vector3(0, 1f, 0f);
    public float frequencyVal;

    [Header("State")]
    bool update = false;

    [Header("Setting")]
    public float height = 0.5f;
    public float speed = 1;
    public float updateTime = 0.03f;

    IEnumerator ienumMoveUpDown = null;

    void OnEnable()
    {
        update = true;
        PlayAction();
    }

    void OnDisable()
    {
        update = false;
        StopAction();
    }

    //---
    //
    [ContextMenu("PlayAction")]
    public void PlayAction()
    {
        StopAction();

        ienumMoveUpDown = IEnumMoveUpDown();
        StartCoroutine(ienumMoveUpDown);
    }

    //---
    //
    IEnumerator IEnumMoveUpDown()
    {
        while(true)
        {
            // PingPong sweeps from 0 to height, and frequencyVal sets the base. With frequencyVal
            // 0 and height 0.5, y moves from 0 to 0.5. With frequencyVal 0.5, y moves from 0.5
            // down to 0, the same range reversed. x and z stay at 0.
            tranChild.localPosition = new Vector3(0,
                Mathf.Abs(frequencyVal - Mathf.PingPong(Time.time * 1*speed, height)), 0);


            yield return new WaitForSeconds(updateTime);
        }
    }

    //---
    //
    public void StopAction()
    {
        if(ienumMoveUpDown!=null)
        {
            StopCoroutine(ienumMoveUpDown);
            ienumMoveUpDown= null;
        }
    }
}
