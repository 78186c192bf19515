using UnityEngine;

/// <summary>
/// Holds the battle room of the adventure world and sets the camera background colour of each
/// world area.
/// </summary>
public class AdventureBattleController : MonoBehaviour
{
    static AdventureBattleController adventureBattleController = null;

    [Header("Layer")]
    public Transform tranContent = null;

    [Header("Setting")]
    // Background colour presets: 1 main world, 2 adventure world, 3 battle room.
    public Color[] bgColors = null;

    void Awake()
    {
        adventureBattleController = this;
    }

    public static AdventureBattleController Instance()
    {
        return adventureBattleController;
    }
    //---------------------------
    public void Show(bool _show)
    {
        tranContent.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Sets the main camera's background to preset _index of bgColors.
    /// </summary>
    public void SetBGColor(int _index)
    {
        Camera.main.backgroundColor = bgColors[_index];
    }
}
