/*
 * Floating tip: Init places tranTilpSelf at the mouse or at a world object, sets its text and
 * optional resource icon, then MoveUp raises the inner child and destroys the whole tip when the
 * rise ends, so each tip is used once.
 */
using UnityEngine;
using UnityEngine.UI;

public class TilpObj : MonoBehaviour
{
    public CanvasScaler canvasScaler;
    public RectTransform tranTilpSelf;
    public RectTransform tranTilpChild;
    public MainFont txtTilpMsg;
    public Image imgItem;

    void Start()
    {

    }

    public void Init(Transform _point, string _msg , int _resType)
    {
        // imgItem may be unassigned on tips without an icon; the rest of Init still runs.
        if (imgItem != null)
        {
            imgItem.sprite = IconLoader.GetResourceTypeIcon(_resType);
        }

        Init(_point, _msg);
    }

    public void Init(Transform _point, string _msg)
    {
        //如果傳入_point ==null, 則顯示的座標為滑鼠座標
        if (_point == null)
        {
            Vector3 _screenPt = Input.mousePosition;

            // Maps screen pixels to reference-resolution units offset from the centre. Example:
            // reference 1920x1080 on a 960x540 screen, with the mouse at (480, 270), gives (0, 0);
            // at (960, 540) it gives (960, 540).
            float _newX = _screenPt.x / Screen.width * canvasScaler.referenceResolution.x - (canvasScaler.referenceResolution.x / 2);
            float _newY = _screenPt.y / Screen.height * canvasScaler.referenceResolution.y - (canvasScaler.referenceResolution.y / 2);

            tranTilpSelf.anchoredPosition3D = new Vector3(_newX, _newY, 0);
        }
        //反之： 顯示的座標為_point的轉換顯示
        else
        {
            // Camera.main must exist, because the world point is projected through it before the
            // same mapping.
            Vector3 _screenPt = Camera.main.WorldToScreenPoint(_point.position);

            float _newX = _screenPt.x / Screen.width * canvasScaler.referenceResolution.x - (canvasScaler.referenceResolution.x / 2);
            float _newY = _screenPt.y / Screen.height * canvasScaler.referenceResolution.y - (canvasScaler.referenceResolution.y / 2);

            tranTilpSelf.anchoredPosition3D = new Vector3(_newX, _newY, 0);
        }

        //顯示文字
        if (string.IsNullOrEmpty(_msg) == true || _msg == string.Empty)
        {
            txtTilpMsg.SetText("null");
        }
        else
        {
            txtTilpMsg.SetText(GameText.getInstance().GetStringNewLineFormat(_msg));
        }

        //播放動畫
        MoveUp();
    }

    public void Delete()
    {
        Destroy(tranTilpSelf.gameObject);
    }

    /// <summary>
    /// 將Tilp 往上移動
    /// </summary>
    public void MoveUp()
    {

        float _sec = 1.0f;


        // tranTilpChild rises from y 0 to 100 over one second with ease-out, then Delete destroys
        // tranTilpSelf's GameObject.
        LeanTween.value(tranTilpChild.gameObject, MoveCanvasRenderer, 0, 100, _sec).setEase(LeanTweenType.easeOutQuad)
            .setOnComplete(delegate ()
            {
                Delete();
            }
            );
    }

    public void MoveCanvasRenderer(float _val)
    {
        tranTilpChild.anchoredPosition3D = new Vector3(0, _val, 0);
    }

}
