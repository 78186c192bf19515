/*
 * Runs the startup splash. Start asks the data checker to load static game data and shows a red
 * message and stops if that fails. Otherwise a coroutine frees unused assets, waits, swaps the
 * logo for the main page and fills a loading bar over nextScreenTime seconds. It then loads the
 * main scene, fades this canvas out and destroys its own object. The static firstScene reference,
 * together with DontDestroyOnLoad, keeps one instance alive across scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class FirstSceneView : MonoBehaviour
{
    [Header("UI")]
    public CanvasGroup canvsGroup = null;
    public Image imgBG = null;
    public Transform tranLogo = null;
    public Transform tranMainPage = null;
    public Image imgLoadingBar = null;
    public Color[] bgColor = null;

    [Header("Other")]
    public GameData_Checker gameDataChecker = null;
    public TMPro.TextMeshProUGUI txtMsg = null;

    [Header("Setting")] 
    public float loadScreenTime = 2f;
    public float nextScreenTime = 5f;
    public float fadeOutTime = 0.5f;
    public float autoDelTime = 2f;

    public static FirstSceneView firstScene = null;
    private void Awake()
    {
        // A later copy finds firstScene already set and removes its own object, so only the first
        // splash keeps running.
        if (firstScene != null)
        {
            Destroy(transform.gameObject);
            return;
        }

        firstScene = this;
        DontDestroyOnLoad(this);
    }
    
    void Start()
    {
        if (gameDataChecker.LoadAllStaticClassData(false) == false)
        {
            txtMsg.text = "<color=red>Fail : Can't Load GameData...</color>";
            txtMsg.gameObject.SetActive(true);
            Debug.Log("<color=red>Fail : Can't Load GameData...</color>");
            return;
        }

        StartCoroutine(IEnumLoadGame());
    }

    IEnumerator IEnumLoadGame()
    {
        // The unload finishes before GC.Collect, so the memory printed afterwards is measured
        // after both.
        AsyncOperation unloadOperation = Resources.UnloadUnusedAssets();
        while (unloadOperation.isDone == false)
        {
            yield return unloadOperation;
        }
        System.GC.Collect();
        PrintMemory();
        
        yield return new WaitForSeconds(loadScreenTime);

        // bgColor needs at least two entries, and index 1 is the main-page background.
        imgBG.color = bgColor[1];
        tranLogo.gameObject.SetActive(false);
        tranMainPage.gameObject.SetActive(true);

        float iStartTime = Time.time;
        while (true)
        {
            imgLoadingBar.fillAmount = (Time.time - iStartTime) / nextScreenTime;
            yield return new WaitForSeconds(0.03f);
            if (Time.time - iStartTime >= nextScreenTime)
            {
                break;
            }
        }
        imgLoadingBar.fillAmount = 1.0f;
        // The scene loads before the fade, and this object survives the load, so the fade plays
        // over the new scene.
        SceneManager.LoadScene(GameConfig.MAIN_SCREEN);

        iStartTime = Time.time;
        while (true)
        {
            // The clamp keeps alpha in 0..1. For example, with fadeOutTime 0.5 and 0.25 s elapsed,
            // alpha is 0.5.
            canvsGroup.alpha = 1 - Mathf.Clamp((Time.time - iStartTime) / fadeOutTime, 0f, 1f);
            yield return new WaitForSeconds(0.03f);
            if (Time.time - iStartTime >= fadeOutTime)
            {
                break;
            }
        }
        canvsGroup.alpha = 0f;

        // After the fade the object lingers 1 s plus autoDelTime, polled every 0.03 s, which is
        // about 3 s with the defaults.
        yield return new WaitForSeconds(1f);
        iStartTime = Time.time;
        while (true)
        {
            yield return new WaitForSeconds(0.03f);
            if (Time.time - iStartTime > autoDelTime)
            {
                break;
            }
        }
        Destroy(transform.gameObject);
    }

    public void StartMainPage()
    {
        SceneManager.LoadScene(GameConfig.MAIN_SCREEN);
    }

    public void PrintMemory()
    {
        string mem = System.GC.GetTotalMemory(false).ToString();
        // graphicsMemorySize is in megabytes, and GetTotalMemory(false) gives managed bytes
        // without forcing a collection.
        string log = "VRAM " + SystemInfo.graphicsMemorySize.ToString() + "MB\n" + " SYS_MEM " + mem + "Byte";
        Debug.Log(log);
    }
}
