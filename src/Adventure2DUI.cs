using UnityEngine;

/// <summary>
/// The adventure world's UI: the adventure panel and the battle-room panel.
/// </summary>
public class Adventure2DUI : MonoBehaviour
{
    static Adventure2DUI adventure2DUI = null;

    [Header("UI")]
    public Transform tranAdventureUI = null;
    public Transform tranBattleRoomUI = null;

    void Awake()
    {
        adventure2DUI = this;
    }

    public static Adventure2DUI Instance()
    {
        return adventure2DUI;
    }
    //---------------------------
    /// <summary>
    /// Hides every adventure panel.
    /// </summary>
    public void HoldALL()
    {
        ShowAdventureUI(false);
        ShowBattleRoomUI(false);
    }

    public void ShowAdventureUI(bool _show)
    {
        tranAdventureUI.gameObject.SetActive(_show);
    }

    public void ShowBattleRoomUI(bool _show)
    {
        tranBattleRoomUI.gameObject.SetActive(_show);
    }
}
