using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gift package panel: one box per gift package, of which one shows at a time.
/// </summary>
public class GiftPackageBox2DUI : MonoBehaviour
{
    [Header("GiftPackageBox")]
    public Transform tranSelf = null;
    public List<Transform> tranPackageBoxs = null;

    [Header("State")]
    public int showedIndex = -1;

    //---------------------------
    /// <summary>
    /// Offers the first gift package.
    /// </summary>
    public void CallShowFirstGiftPackageBox()
    {
        Show(0);
    }

    void Show(int _index)
    {
        showedIndex = _index;
        for (int i = 0; i < tranPackageBoxs.Count; i++)
        {
            tranPackageBoxs[i].gameObject.SetActive(i == _index);
        }
        tranSelf.gameObject.SetActive(true);
    }
}
