/*
 * Shows one leaderboard row: Init parses a '>'-separated record, fills the labels, tints the
 * background by row parity and starts a slide-in. The slide runs as a coroutine kept in ienumMove,
 * which PlayAction restarts and StopAction cancels, so only one coroutine moves tranChild at a
 * time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class RankBoxObj : MonoBehaviour
{
    public Transform tranChild;
    [Header("UI")]
    public Image imgIcon;
    public Image imgBG;

    public MainFont txtRank;
    public MainFont txtName;
    public MainFont txtLevel;
    public MainFont txtScore;

    [Space(10)]
    public int rankId = -1;
    public string uid = string.Empty;
    public string islaneName = string.Empty;

    [Header("Setting")]
    public float startPointX = 100;
    public float speed = 100;

    float timeCounter = 0;
    IEnumerator ienumMove;

    void Start()
    {

    }

    public void Init(int _index , string _data)
    {
        // Fields are: 0 rank, 1 uid, 2 level, 3 score, 4 island name. Fewer than five fields
        // throws, and field 0 must parse as an int.
        string[] _strData = _data.Split(new char[] { '>' });

        rankId = int.Parse(_strData[0]);
        uid = _strData[1];
        islaneName = _strData[4];

        txtRank.SetText(string.Format("{0}", _strData[0]));
        txtLevel.SetText(string.Format("{0} : <color=grey>{1}</color>", GameText.getInstance().GetOther(3), _strData[2]));
        txtScore.SetText(string.Format("{0} : <color=grey>{1:0.0}</color>", GameText.getInstance().GetOther(17), _strData[3]));

        string _islaneName = FontFilter.Filte(_strData[4]);
        _islaneName = FontFilter.SubStringLength(_islaneName, 15);

        txtName.SetText(_islaneName);

        // The icon is shown only when rankId is 3 or less.
        imgIcon.gameObject.SetActive(rankId <= 3);

        // Even indexes are white and odd ones light grey (200/255).
        SetColor((_index % 2 == 0 ? Color.white : new Color(200.0f / 255.0f, 200.0f / 255.0f, 200.0f / 255.0f, 1.0f)));

        // Rows start 0.05s apart, capped at 1s: index 4 waits 0.2s, and index 20 and later wait
        // 1s.
        PlayAction(Mathf.Min(1.0f, _index * 0.05f));
    }

    [ContextMenu("PlayAnim")]
    public void PlayAction(float _delay = 0)
    {
        StopAction();
        ienumMove = IEnumMove(_delay);
        StartCoroutine(ienumMove);
    }

    private IEnumerator IEnumMove(float _delay)
    {
        tranChild.localPosition = new Vector3(startPointX, 0, 0);

        yield return new WaitForSeconds(_delay);

        while (true)
        {
            Vector3 _point = tranChild.localPosition;

            _point.x = _point.x - (Time.deltaTime * speed);

            tranChild.localPosition = _point;

            // Stops once x reaches or passes 0; the line after the loop snaps any overshoot back
            // to exactly 0.
            if (_point.x <= 0)
            {
                break;
            }
            else
            {
                yield return new WaitForEndOfFrame();
            }
        }

        tranChild.localPosition = Vector3.zero;

        yield break;
    }

    /// <summary>
    /// Stop ALL Timer Corotine
    /// </summary>
    public void StopAction()
    {
        if (ienumMove != null)
        {
            StopCoroutine(ienumMove);
            ienumMove = null;
        }
    }

    public void SetColor(Color _color)
    {
        imgBG.color = _color;
    }

    /// <summary>
    /// Highlights the row in red, overriding the parity tint set in Init.
    /// </summary>
    public void SetSelfBoxState()
    {
        SetColor(Color.red);
    }
}
