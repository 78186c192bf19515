/*
 * Fans commands out to a list of CloudObj children so they act as a group. SearchALLCloud fills
 * the list; StartPlay resets every cloud to its saved point and then starts it moving.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudObjController : MonoBehaviour {
    public List<CloudObj> clouds;
    private void Start () {
		
	}

	public void Init () {
	}

    [ContextMenu("SearchALLCloud")]
    public void SearchALLCloud(){        
        clouds = new List<CloudObj>();
        // This also collects a CloudObj on this object itself, but skips inactive children.
        CloudObj[] objs = transform.GetComponentsInChildren<CloudObj>();
        for (int i = 0; i < objs.Length; i++)
        {
            clouds.Add(objs[i]);
        }
    }

    /// <summary>
    /// Inits the cloud.
    /// </summary>
    public void InitCloud(){
        for (int i = 0; i < clouds.Count; i++)
        {
            clouds[i].Init();
        }
    }

    /// <summary>
    /// 開始執行
    /// </summary>
    public void StartPlay(){
        // Positions are reset before any cloud starts, so each run's outward direction is measured
        // from its saved start point.
        InitCloud();
        for (int i = 0; i < clouds.Count; i++)
        {
           clouds[i].StartMove();
        }
    }

    public void SetSpeed(float _speed){
        for (int i = 0; i < clouds.Count; i++)
        {
           clouds[i].SetSpeed(_speed);
        }
    }

    /// <summary>
    /// 結束動作
    /// </summary>
    public void StopPlay(){
        // Stopping leaves each cloud where it is; only StartPlay puts clouds back.
        for (int i = 0; i < clouds.Count; i++)
        {
           clouds[i].StopMove();
        }
    }
}
