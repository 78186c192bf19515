using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds the game's play state (such as buying a floor), the last pressed button and the selected
/// floor box with the one selected before it.
/// </summary>
public class GameManager : MonoBehaviour
{
    static GameManager gameManager = null;

    /// <summary>
    /// NULL is the normal play state; any other value is a mode that changes what taps do.
    /// </summary>
    public enum State
    {
        NULL,
        BUYING_FLOOR,
    }

    [Header("State")]
    public State state = State.NULL;
    public Button selectedButton = null;

    [Space(5)]
    public FloorBox selectActiveFloorBox = null;
    public FloorBox prevSelectionActiveFloorBox = null;

    void Awake()
    {
        gameManager = this;
    }

    public static GameManager Instance()
    {
        return gameManager;
    }
    //---------------------------
    public void SetState(State _state)
    {
        state = _state;
    }

    public State GetState()
    {
        return state;
    }

    /// <summary>
    /// True while a mode other than NULL is active.
    /// </summary>
    public bool HadState()
    {
        return state != State.NULL;
    }
    //---------------------------
    /// <summary>
    /// Records the last pressed button; every button handler calls this first.
    /// </summary>
    public void SetSelectedButton(Button _btn)
    {
        selectedButton = _btn;
    }
    //---------------------------
    public void SetSelectionActiveFloorBox(FloorBox _floorBox)
    {
        selectActiveFloorBox = _floorBox;
    }

    public FloorBox GetSelectionActiveFloorBox()
    {
        return selectActiveFloorBox;
    }

    public void SetPrevSelectionActiveFloorBox(FloorBox _floorBox)
    {
        prevSelectionActiveFloorBox = _floorBox;
    }
}
