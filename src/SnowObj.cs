/*
 * Makes a snow sprite drift side to side and slide along its local y axis, fading as it goes. The
 * loop starts when the object is enabled and stops when it is disabled, and it copies the main
 * sprite's colour to every extra renderer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SnowObj : MonoBehaviour {
    public Transform tranSelf;
    public Transform tranChild;
    public SpriteRenderer sprite;
    public List<SpriteRenderer> sprites;

    [Header("Setting")]
    public float height = 0.5f;
    public float verticalSpeed = 0.03f;
    public float width = 0.4f;    
    public float horizontalSpeed = 0.03f;
    private IEnumerator ienumMoveUpDown;

    private void OnEnable() {
        PlayAction();
    }

    private void OnDisable() {
        StopAction();
    }

    public void PlayAction(){
        StopAction();

        ienumMoveUpDown = IEnumMoveUpDown();
        StartCoroutine(ienumMoveUpDown);
    }

    private IEnumerator IEnumMoveUpDown(){
        float verticalVal = 0;
        while(true){

            // The x offset bounces between 0 and width over time, while y is verticalVal times
            // height.
            tranChild.localPosition = new Vector3(
                    Mathf.PingPong(Time.time * horizontalSpeed, width)
                    , verticalVal * height, 0);
            // With height 0.5 the alpha drops from 1 to about 0.5 as y grows, then jumps back to 1
            // when verticalVal wraps.
            sprite.color = new Color(1, 1, 1, 1 - Mathf.Abs(verticalVal * height));
            for (int i = 0; i < sprites.Count; i++)
            {
                sprites[i].color = sprite.color;
            }

            // verticalSpeed is both the wait and the step size, so one cycle takes about one
            // second whatever its value: 0.03 gives about 34 steps of 0.03 s.
            yield return new WaitForSeconds(verticalSpeed);
            // The modulo wraps the phase back toward 0 once it reaches 1.
            verticalVal = (verticalVal + verticalSpeed) % 1;
        }
    }

    public void StopAction(){
        if(ienumMoveUpDown != null){
            StopCoroutine(ienumMoveUpDown);
            ienumMoveUpDown = null;
        }
    }
}
