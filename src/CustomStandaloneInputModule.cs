using UnityEngine.EventSystems;

/// <summary>
/// The standalone input module with its pointer data open to the debug overlay: the data of the
/// mouse or of a touch (by finger id). IsPointerOverGameObject(int) is the module's own.
/// </summary>
public class CustomStandaloneInputModule : StandaloneInputModule
{
    // Pointer id of the left mouse button in Unity's event system.
    const int MOUSE_LEFT_ID = -1;

    /// <summary>
    /// Pointer data of the left mouse button.
    /// </summary>
    public PointerEventData GetPointerData()
    {
        return GetPointerData(MOUSE_LEFT_ID);
    }

    /// <summary>
    /// Pointer data of a pointer id, made when the pointer has none yet.
    /// </summary>
    public PointerEventData GetPointerData(int _pointerId)
    {
        PointerEventData data;
        GetPointerData(_pointerId, out data, true);
        return data;
    }
}
