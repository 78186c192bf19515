/*
 * Runs a progress timer for a worker box. StartWorkTimer picks a start and an end time, and a
 * coroutine refreshes the fill bar, remaining time and percent once a second until done.
 * workTimerState moves from WAIT to RUNNING to FINISH, and ienumWorkTimer holds the running
 * coroutine so StopWorkTimer can cancel it.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

using System;
using System.Collections;

public class WorkerBoxObj : MonoBehaviour
{
    [Header("Layer")]
    public Transform tranSelf;
    public Transform tranActorLayer;

    [Header("UI")]
    public Image imgStateIcon;

    [Header("Timer")]
    public TextMeshProUGUI txtTimer;
    public TextMeshProUGUI txtPercent;
    public Image imgTimer;

    [Header("GetItem")]
    public Image imgResIcon;
    public TextMeshProUGUI txtResCount;


    [Header("State")]
    public TimerState workTimerState = TimerState.WAIT;
    IEnumerator ienumWorkTimer;
    long workStartTime = 0;
    long workEndTime = 0;

    /// <summary>
    /// Stops the only timer this class runs.
    /// </summary>
    public void StopALLTimer()
    {
        StopWorkTimer();
    }

    #region Mission8 Tween Timer

    //---Work  timer

    /// <summary>
    /// 測試 : 計時器
    /// </summary>
    [ContextMenu("StartWorkTimer")]
    public void StartWorkTimer()
    {
        // A previous run is stopped first so two coroutines never write the same UI.
        StopWorkTimer();

        workTimerState = TimerState.RUNNING;

        long _nowTime = MonkeyTimer.GetTimeYMDHMSLong();
        // Random.Range on ints excludes the maximum, so the start is always 1 step before now and
        // the end is 10 to 19 steps after the start, in MonkeyTimer's units.
        workStartTime = MonkeyTimer.NextTimeYMDHMSLong(-UnityEngine.Random.Range(1, 2), _nowTime);
        workEndTime = MonkeyTimer.NextTimeYMDHMSLong(UnityEngine.Random.Range(10, 20), workStartTime);

        ienumWorkTimer = IEnumWorkTimer();
        StartCoroutine(ienumWorkTimer);
    }

    /// <summary>
    /// 測試 : 計時器
    /// </summary>
    /// <returns></returns>
    private IEnumerator IEnumWorkTimer()
    {
        while (true)
        {
            long lNowTime = MonkeyTimer.GetTimeYMDHMSLong();

            // Fraction elapsed, computed as 1 minus remaining over total: a total of 12 with 3
            // remaining gives 0.75, shown as 75%.
            float IPercent = 1.0f - ((float)MonkeyTimer.GetSubTotoralSec_YYMMDDHHMMSS(workEndTime, lNowTime) / (float)MonkeyTimer.GetSubTotoralSec_YYMMDDHHMMSS(workEndTime, workStartTime));

            imgTimer.fillAmount = IPercent;
            txtTimer.text = string.Format("Time : {0}", MonkeyTimer.TimeFormatYYMMDDHHMMSS_TryParseExact(workEndTime, lNowTime, true));
            txtPercent.text = string.Format("{0:0}%", (IPercent * 100));

            // Exits once the end time is reached. After the loop the display is forced to full and
            // the reference cleared, so StopWorkTimer skips a finished run.
            if (IPercent >= 1.0)
            {
                break;
            }

            yield return new WaitForSeconds(1);
        }

        imgTimer.fillAmount = 1.0f;
        txtTimer.text = string.Format("Time : {0}", 0);
        txtPercent.text = string.Format("{0:0}%", 100);
        workTimerState = TimerState.FINISH;
        ienumWorkTimer = null;
    }

    /// <summary>
    /// 測試 : 停止計時器
    /// </summary>
    public void StopWorkTimer()
    {
        if (ienumWorkTimer != null)
        {
            StopCoroutine(ienumWorkTimer);
            ienumWorkTimer = null;
        }
    }

    /// <summary>
    /// WAIT is the initial state. Only StartWorkTimer sets RUNNING, and only a completed run sets
    /// FINISH; StopWorkTimer leaves the state unchanged.
    /// </summary>
    public enum TimerState
    {
        WAIT ,
        RUNNING,
        FINISH,
    }

    #endregion

}
