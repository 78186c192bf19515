/*
 * Controls an overlay made of a full-screen mask, an animated loading caption, a cloud layer and a
 * payment mask, each switched by public calls. Init fills both texts from GameText message ids.
 * The loading caption and the delayed cloud shutdown each run in a coroutine whose handle is kept,
 * so starting again stops the earlier one first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameMask2DUI : MonoBehaviour
{
    [Header("LoadingMask")]
    public Image imgMask = null;
    public Transform tranLoadingBar = null;

    public MainFont txtLoading = null;
    public string loadingMsg = string.Empty;
    public int dotIndex = 0;
    IEnumerator ienumLoading = null;

    [Header("Cloud")]
    public CloudObjController cloudObjController = null;
    public Transform tranCloud = null;
    IEnumerator ienumClound = null;

    [Header("PaymentMask")]
    public Transform tranPaymentMask = null;
    public MainFont txtMsg = null;

    void Start()
    {
    }

    public void Init()
    {
        txtLoading.SetText(GameText.getInstance().GetMessage(20));
        // Message 19 goes through GetStringNewLineFormat before display, while message 20 on the
        // line above is shown as is.
        txtMsg.SetText(GameText.getInstance().GetStringNewLineFormat(GameText.getInstance().GetMessage(19)));
    }

    public void Show(bool _show)
    {
        imgMask.gameObject.SetActive(_show);
    }

    public void PlayMaskAnim()
    {
        SetColorOfMask(0.1f);
        // The tween runs from the alpha just set (0.1) to 0 over 1 s, calling SetColorOfMask on
        // each step. It then hides the mask object, so IsShowMask reports false afterwards.
        LeanTween.value(this.transform.gameObject, SetColorOfMask, imgMask.color.a
            , 0f, 1f).setOnComplete(() =>
            {
                Show(false);
            });
    }

    public void SetColorOfMask(float _alpha)
    {
        // The colour is always white, and only the alpha changes.
        imgMask.color = new Color(1.0f, 1.0f, 1.0f, _alpha);
    }

    public bool IsShowMask()
    {
        return imgMask.gameObject.activeSelf;
    }

    public void SetLoadingBarMessage(string _msg)
    {
        // This only stores the text, and the running coroutine shows it on its next tick, within
        // 0.5 s.
        loadingMsg = _msg;
    }

    public void ShowLoadingBar(bool _show)
    {
        tranLoadingBar.gameObject.SetActive(_show);
    }

    public void StartLoadingBar()
    {
        tranLoadingBar.gameObject.SetActive(true);
        // Stopping any earlier coroutine before starting a new one leaves a single ticker writing
        // to txtLoading.
        StopLoadingBar();
        ienumLoading = IEnumUpdateLoadingBar();
        StartCoroutine(ienumLoading);
    }

    public void StopLoadingBar()
    {
        if (ienumLoading != null)
        {
            StopCoroutine(ienumLoading);
            ienumLoading = null;
        }
    }

    IEnumerator IEnumUpdateLoadingBar()
    {
        while (true)
        {
            // dotIndex is kept between restarts, so the cycle resumes where it left off. Starting
            // from 0 it shows one, two, then three dots, then none, changing every 0.5 s for a 2 s
            // cycle.
            dotIndex = (dotIndex + 1) % 4;
            switch (dotIndex)
            {
                case 0:
                    txtLoading.SetText(loadingMsg);
                    break;
                case 1:
                    txtLoading.SetText(loadingMsg + ".");
                    break;
                case 2:
                    txtLoading.SetText(loadingMsg + "..");
                    break;
                case 3:
                    txtLoading.SetText(loadingMsg + "...");
                    break;
                default:
                    txtLoading.SetText(loadingMsg);
                    break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void ShowCloud(bool _show)
    {
        // Cancelling a pending clear stops a show that follows a hide from being undone by the
        // delayed clear.
        if (ienumClound != null)
        {
            StopCoroutine(ienumClound);
            ienumClound = null;
        }

        if(_show)
        {
            tranCloud.gameObject.SetActive(true);
            cloudObjController.StartPlay();
        }
        else
        {
            // Hiding waits 5 s, and until then the clouds keep playing.
            ienumClound = IEnumClearCloud();
            StartCoroutine(ienumClound);
        }
    }

    public void SetCloudSpeed(float _speed)
    {
        cloudObjController.SetSpeed(_speed);
    }

    IEnumerator IEnumClearCloud()
    {
        yield return new WaitForSeconds(5f);
        cloudObjController.StopPlay();
        tranCloud.gameObject.SetActive(false);
    }

    public void ShowPaymentMask(bool _show)
    {
        tranPaymentMask.gameObject.SetActive(_show);
    }
}
