using UnityEngine;

/// <summary>
/// Holds the floors of the adventure world and shows or hides them.
/// </summary>
public class AdventureFloorController : MonoBehaviour
{
    static AdventureFloorController adventureFloorController = null;

    [Header("Layer")]
    public Transform tranContent = null;
    public Transform tranFloorLayer = null;

    void Awake()
    {
        adventureFloorController = this;
    }

    public static AdventureFloorController Instance()
    {
        return adventureFloorController;
    }
    //---------------------------
    /// <summary>
    /// Shows or hides the adventure world. The second argument is passed without a stated
    /// meaning; it changes nothing.
    /// </summary>
    public void Show(bool _show, bool _flag)
    {
        tranContent.gameObject.SetActive(_show);
    }

    /// <summary>
    /// Number of adventure floors (the children of the floor layer).
    /// </summary>
    public int GetLayerValue()
    {
        return tranFloorLayer.childCount;
    }
}
