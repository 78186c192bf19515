/*
 * Drives a layered world background. At startup it picks a time-of-day setting from the current
 * hour and swaps the sky, sea, hill, cloud and sun art to match. After that, each frame it shifts
 * the background layers against the camera position to give a parallax effect. bgSettings, the
 * three texture lists and the three sprite lists are shared by these steps, and settingIndex
 * records the chosen setting. Context-menu entries let the editor force a setting by index or by a
 * random hour.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BGController : MonoBehaviour
{
    /// <summary>
    /// Set in Start, which Unity runs before the first Update that reads it.
    /// </summary>
    private CameraMove cameraMove;

    [Header("MainCamera")]
    public Camera camera;
    public SpriteRenderer gameBG;
    [Header("BGCamera")]
    public Camera bgCamera;

    [Header("SkyColor")]
    public List<BGSetting> bgSettings;

    
    [Header("WorldBG")]
    public Transform tranWBGSea;//world bg 
    public Transform tranWBGFloor;
    public Transform tranWBGHill;
    public Transform tranWBGHill2;
    public Transform tranWBGCloud;
    [Header("WorldBG2")]
    public MeshRenderer skyBGRenderer;
    public MeshRenderer skyBGRenderer2;
    public MeshRenderer seaBGRenderer;
    public MeshRenderer seaBGRenderer2;
    //hill
    [Space(5)]
    public SpriteRenderer hillRenderer;
    public SpriteRenderer hillRenderer2;
    public SpriteRenderer hillRenderer3;
    public List<SpriteRenderer> cloudRenderer;
    public List<SpriteRenderer> cloudRenderer2;
    public List<SpriteRenderer> cloudRenderer3;
    public SpriteRenderer sunRenderer;
    public SpriteRenderer sunRenderer2;
    //texture , sprite
    [Space(5)]
    public List<Texture> morningTextures;
    public List<Texture> noonTextures;
    public List<Texture> nightTextures;
    /// <summary>
    /// Each sprite list needs at least six entries: 0 for all three hills, 1, 3 and 2 for the three
    /// cloud groups, and 4 and 5 for the two suns.
    /// </summary>
    public List<Sprite> morningSprites;
    public List<Sprite> noonSprites;
    public List<Sprite> nightSprites;

    [Header("State")]
    public int settingIndex;
    /// <summary>
    /// Last camera point applied to the layers. A frame whose camera point equals it skips
    /// repositioning, and so does the first frame if the camera starts at the serialized value.
    /// </summary>
    public Vector2 prevCameraPoint;

    // Use this for initialization
    void Start()
    {
        cameraMove = CameraMove.Instance();
        // The hour-based setting is applied only here in this class; afterwards only the
        // context-menu methods change the art.
        UpdateWorldBG2();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateWorldBGLayer();
    }

    

    private void UpdateColorBG()
    {
        int hour = MonkeyTimer.GetTime().Hour;

        for (int i = 0; i < bgSettings.Count; i++)
        {
            if (hour >= bgSettings[i].timeHead && hour <= bgSettings[i].timeTail)
            {
                settingIndex = i;
                break;
            }
        }
        camera.backgroundColor = bgSettings[settingIndex].bgColor;
        gameBG.color = bgSettings[settingIndex].bgColor;
    }

    /// <summary>
    /// Editor shortcuts that skip the hour lookup and force a bgSettings index directly; the index
    /// must exist in bgSettings.
    /// </summary>
    [ContextMenu("SetColor1")]
    public void SetColor1()
    {
        UpdateWorldBG2(0);
    }

    [ContextMenu("SetColor2")]
    public void SetColor2()
    {
        UpdateWorldBG2(1);
    }

    [ContextMenu("SetColor3")]
    public void SetColor3()
    {
        UpdateWorldBG2(3);
    }
    [ContextMenu("SetColorWithRandomTime")]
    public void SetColorWithRandomTime()
    {
        // The integer Range excludes its max, so the hour is 0 to 24; if no setting covers it, the
        // previous settingIndex is reused.
        int timeHour = UnityEngine.Random.Range(0,25);
        Debug.Log("Hour : "+timeHour);
        for (int i = 0; i < bgSettings.Count; i++)
        {
            if (timeHour >= bgSettings[i].timeHead && timeHour <= bgSettings[i].timeTail)
            {
                settingIndex = i;
                break;
            }
        }
        UpdateWorldBG2(settingIndex);
    }

    private void UpdateWorldBG()
    {
        bgCamera.orthographicSize = camera.orthographicSize;
        Vector2 newCameraPoint = cameraMove.GetCameraPosition_Vector2();
        if (prevCameraPoint != newCameraPoint)
        {
            prevCameraPoint = newCameraPoint;

            tranWBGSea.localPosition = new Vector3(-newCameraPoint.x * 0.5f, -newCameraPoint.y * 1, 0);
            tranWBGFloor.localPosition = new Vector3(-newCameraPoint.x * 0.4f, -newCameraPoint.y * 0.8f, 0);
            tranWBGHill.localPosition = new Vector3(-newCameraPoint.x * 0.3f, -newCameraPoint.y * 0.7f, 0);
            tranWBGHill2.localPosition = new Vector3(-newCameraPoint.x * 0.2f, -newCameraPoint.y * 0.6f, 0);
            tranWBGCloud.localPosition = new Vector3(-newCameraPoint.x * 0.1f, -newCameraPoint.y * 0.5f, 0);
        }
    }

    /// <summary>
    /// An _index of -1 derives the setting from MonkeyTimer's current hour; any other value is used
    /// as the index unchecked. Example: with Morning 5–11, Noon 12–17, Night 18–23 and hour 14, the
    /// loop stops at i = 1 and the Noon art is applied.
    /// </summary>
    private void UpdateWorldBG2(int _index = -1)
    {
        if (_index == -1)
        {
            int hour = MonkeyTimer.GetTime().Hour;
            for (int i = 0; i < bgSettings.Count; i++)
            {
                if (hour >= bgSettings[i].timeHead && hour <= bgSettings[i].timeTail)
                {
                    settingIndex = i;
                    break;
                }
            }
        }
        else
        {
            settingIndex = _index;
        }
        

        // Only the setting's timeState picks the art; its bgColor is not used by this method.
        switch (bgSettings[settingIndex].timeState)
        {
            case BGSetting.Time.Morning:

                // texture
                skyBGRenderer.material.SetTexture("_MainTex", morningTextures[0]);
                skyBGRenderer2.material.SetTexture("_MainTex", morningTextures[1]);
                // Index 3 feeds the first sea renderer and index 2 the second, and this holds in
                // all three time cases.
                seaBGRenderer.material.SetTexture("_MainTex", morningTextures[3]);
                seaBGRenderer2.material.SetTexture("_MainTex", morningTextures[2]);
                // sprite
                hillRenderer.sprite = morningSprites[0];
                hillRenderer2.sprite = morningSprites[0];
                hillRenderer3.sprite = morningSprites[0];

                // Every renderer in a cloud group gets the same sprite; an empty list is passed
                // over.
                for (int i = 0; i < cloudRenderer.Count; i++)
                {
                    cloudRenderer[i].sprite = morningSprites[1];
                }
                for (int i = 0; i < cloudRenderer2.Count; i++)
                {
                    cloudRenderer2[i].sprite = morningSprites[3];
                }
                for (int i = 0; i < cloudRenderer3.Count; i++)
                {
                    cloudRenderer3[i].sprite = morningSprites[2];
                }
                sunRenderer.sprite = morningSprites[4];
                sunRenderer2.sprite = morningSprites[5];
                break;

            case BGSetting.Time.Noon:

                // texture
                skyBGRenderer.material.SetTexture("_MainTex", noonTextures[0]);
                skyBGRenderer2.material.SetTexture("_MainTex", noonTextures[1]);
                seaBGRenderer.material.SetTexture("_MainTex", noonTextures[3]);
                seaBGRenderer2.material.SetTexture("_MainTex", noonTextures[2]);
                // sprite
                hillRenderer.sprite = noonSprites[0];
                hillRenderer2.sprite = noonSprites[0];
                hillRenderer3.sprite = noonSprites[0];

                for (int i = 0; i < cloudRenderer.Count; i++)
                {
                    cloudRenderer[i].sprite = noonSprites[1];
                }
                for (int i = 0; i < cloudRenderer2.Count; i++)
                {
                    cloudRenderer2[i].sprite = noonSprites[3];
                }
                for (int i = 0; i < cloudRenderer3.Count; i++)
                {
                    cloudRenderer3[i].sprite = noonSprites[2];
                }
                sunRenderer.sprite = noonSprites[4];
                sunRenderer2.sprite = noonSprites[5];
                break;

            case BGSetting.Time.Night:

                // texture
                skyBGRenderer.material.SetTexture("_MainTex", nightTextures[0]);
                skyBGRenderer2.material.SetTexture("_MainTex", nightTextures[1]);
                seaBGRenderer.material.SetTexture("_MainTex", nightTextures[3]);
                seaBGRenderer2.material.SetTexture("_MainTex", nightTextures[2]);
                // sprite
                hillRenderer.sprite = nightSprites[0];
                hillRenderer2.sprite = nightSprites[0];
                hillRenderer3.sprite = nightSprites[0];

                for (int i = 0; i < cloudRenderer.Count; i++)
                {
                    cloudRenderer[i].sprite = nightSprites[1];
                }
                for (int i = 0; i < cloudRenderer2.Count; i++)
                {
                    cloudRenderer2[i].sprite = nightSprites[3];
                }
                for (int i = 0; i < cloudRenderer3.Count; i++)
                {
                    cloudRenderer3[i].sprite = nightSprites[2];
                }
                sunRenderer.sprite = nightSprites[4];
                sunRenderer2.sprite = nightSprites[5];

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Moves each layer opposite to the camera, scaled per axis, so smaller factors move less and
    /// read as farther away. Example: a camera at (10, 5) places the sea at (-3, -5), the floor at
    /// (-1, -5), the hill at (-0.9, -4.5) and hill2 at (-0.8, -4). The cloud transform is not moved
    /// here.
    /// </summary>
    private void UpdateWorldBGLayer()
    {
        // Runs before the change check, so a zoom change reaches the background camera even when
        // the camera has not moved.
        bgCamera.orthographicSize = camera.orthographicSize;
        Vector2 newCameraPoint = cameraMove.GetCameraPosition_Vector2();
        if (prevCameraPoint != newCameraPoint)
        {
            prevCameraPoint = newCameraPoint;

            tranWBGSea.localPosition = new Vector3(-newCameraPoint.x * 0.3f, -newCameraPoint.y * 1, 0);
            tranWBGFloor.localPosition = new Vector3(-newCameraPoint.x * 0.1f, -newCameraPoint.y * 1, 0);
            tranWBGHill.localPosition = new Vector3(-newCameraPoint.x * 0.09f, -newCameraPoint.y * 0.9f, 0);
            tranWBGHill2.localPosition = new Vector3(-newCameraPoint.x * 0.08f, -newCameraPoint.y * 0.8f, 0);
        }
    }
}

/// <summary>
/// One time-of-day band: hours timeHead through timeTail inclusive select timeState's art. The
/// float bounds are compared with the integer hour, so 6 and 11 match hours 6 to 11.
/// </summary>
[Serializable]
public class BGSetting
{
    public enum Time
    {
        Morning,
        Noon,
        Night
    }
    public Time timeState ;
    public float timeHead ;
    public float timeTail ;
    public Color bgColor;
}
