/*
 * Displays one mission icon with finished and New badges. Init stores the mission ID, display day
 * and flags, then InitUI looks up the icon from the mission list data and sizes it by resource
 * type. Clicked clears the New badge, and Show plays a grow-in animation on the child transform.
 * Callers get the clickable button, finish state and size through the getters.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using AssemblyCSharp;

public class MissionBoxObj : MonoBehaviour
{
    public Transform tranSelf;
    public RectTransform tranChild;

    public RectTransform rectSize;
    [Header( "UI" )]
    public Image imgIcon;
    public Image imgFinish;
    public Image imgNew;
    public Button btnClick;


    public bool finish;
    public bool newMission;
    /// <summary>
    /// Stored by Init but not used by this class.
    /// </summary>
    public long displayDay;

    [Header( "State" )]
    public int missionID = -1;

    void Start()
    {
    }

    public void Init()
    {

    }

    public void Init( int _missionID, long _displayDay, bool _finish, bool _new = false )
    {
        this.missionID = _missionID;

        this.finish = _finish;
        this.newMission = _new;
        this.displayDay = _displayDay;
        // The UI is redrawn from the stored fields, so InitUI can be called again without
        // re-passing arguments.
        InitUI();
    }

    public void InitUI()
    {
        int missionIcon = GameData_MissionListData.GetMissionListValue( missionID, GameData_MissionListData.MissionListDataEnum.MissionIcon );
        imgIcon.sprite = IconLoader.GetMissionIcon( missionIcon );
        imgIcon.SetNativeSize();

        ResourceType resType = (ResourceType)StaticHelper.GetResourceType( missionIcon );
        // Icons for the listed resource types keep full size, and any other type is drawn at half
        // scale.
        switch( resType )
        {
            case ResourceType.Star:
            case ResourceType.Coins:
            case ResourceType.Gems:
            case ResourceType.Civil:
            case ResourceType.Defence:
            case ResourceType.Item:
                imgIcon.transform.localScale = new Vector3( 1f, 1f, 1f );
                break;
            case ResourceType.Action:
                imgIcon.transform.localScale = new Vector3( 1f, 1f, 1f );
                break;
            default:
                imgIcon.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
                break;
        }

        // Both badges mirror the flags passed to the last Init.
        imgFinish.gameObject.SetActive( finish );
        imgNew.gameObject.SetActive( newMission );
    }

    public void Clicked()
    {
        // Only hides the New badge; newMission itself stays unchanged.
        if( imgNew.gameObject.activeSelf )
            imgNew.gameObject.SetActive( false );
    }

    #region LeanTween Operation
    [ContextMenu( "Show" )]
    public void Show()
    {
        // Cancels any running tween on the child so a repeated Show restarts from scale 0.
        LeanTween.pause( tranChild.gameObject );
        LeanTween.cancel( tranChild.gameObject );

        // Scales from 0 to 1 over one second with easeOutQuad, then sets exactly Vector3.one on
        // completion.
        LeanTween.value( tranChild.gameObject, ScaleSize, 0, 1, 1f ).setEase( LeanTweenType.easeOutQuad ).setOnComplete( () =>
        {
            tranChild.localScale = Vector3.one;
        } );
    }

    /// <summary>
    /// Moves the child along x only, resetting y and z to 0.
    /// </summary>
    public void MovePointX( float _val )
    {
        tranChild.anchoredPosition3D = new Vector3( _val, 0f, 0f );
    }

    public void ScaleSize( float _val )
    {
        tranChild.localScale = new Vector3( _val, _val, _val );
    }
    #endregion

    public bool IsFinish()
    {
        return finish;
    }

    /// <summary>
    /// Returns the layout size from rectSize, which may differ from this object's own transform.
    /// </summary>
    public Vector2 GetSize2()
    {
        return rectSize.sizeDelta;
    }

    #region
    public Button GetMainButton()
    {
        return btnClick;
    }
    #endregion
}
