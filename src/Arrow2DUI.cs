/*
 * Bobs a child RectTransform between y 0 and height while the object is enabled. One stored
 * coroutine does the work: PlayAction restarts it and StopAction ends it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Arrow2DUI : MonoBehaviour
{
    public Transform tranSelf = null;
    public RectTransform tranChild = null;

    [Header("Setting")]
    public float height = 50;
    public float speed = 1;
    public float subTime = 0;

    IEnumerator ienumMoveUpDown = null;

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

        ienumMoveUpDown = IEnumMoveUpDown();
        StartCoroutine(ienumMoveUpDown);
    }

    //---
    //
    IEnumerator IEnumMoveUpDown()
    {
        while(true)
        {
            // x is held at 0 and y is PingPong(...) × height. With height 50 and a PingPong value
            // of 0.5, the arrow sits at 25.
            tranChild.anchoredPosition = new Vector2(0 ,
                Mathf.PingPong(Time.time * speed + subTime, 1) * height
            );

            yield return new WaitForSeconds(0.03f);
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
