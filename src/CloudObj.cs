/*
 * Moves a UI cloud outward from its anchor origin for about ten seconds and can snap it back to a
 * saved start point. InitPoint stores that start point, Init restores it, and StartMove stops any
 * earlier run before starting a coroutine, so one cloud never runs two movers at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CloudObj : MonoBehaviour {
    public RectTransform tranSelf;
    public Vector2 prevPoint;
    private float speed = 2;
    private IEnumerator ienumMove;
    private float startTime;

    private void Start () {
		
	}
    
    public void Init(){

        tranSelf.anchoredPosition = prevPoint;
    }

    [ContextMenu("InitPoint")]
    public void InitPoint(){
        tranSelf = transform.GetComponent<RectTransform>();
        prevPoint = tranSelf.anchoredPosition;
    }

    public void StartMove(){
        if(tranSelf == null)tranSelf = GetComponent<RectTransform>();

        startTime = Time.time;
        StopMove();    
        ienumMove = IEnumMove();
        StartCoroutine(ienumMove);
    }

    public void StopMove(){
        if(ienumMove != null){
            StopCoroutine(ienumMove);
            ienumMove = null;
        }
    }

    private IEnumerator IEnumMove(){
        // The direction points from the origin to where the cloud stands at launch and stays fixed
        // for the run; a cloud at the origin normalizes to a zero vector and does not move.
        Vector2 iDirection = (tranSelf.anchoredPosition - Vector2.zero).normalized;
        float runedTime = 0;
        while(true){
            
            runedTime = Time.time - startTime;            
            // The cloud moves speed units per step, about 2 units every 0.03 s by default, and
            // SetSpeed takes effect on the next step.
            tranSelf.anchoredPosition = tranSelf.anchoredPosition + iDirection * speed;

            yield return new WaitForSeconds(0.03f);            
            // The elapsed time is taken before the wait, so the run ends on the first step that
            // begins more than 10 s after StartMove.
            if(runedTime > 10)break;
        }
        ienumMove = null;
        yield return null;
    }


    public void SetSpeed(float _speed){
        speed = _speed;
    }
}
