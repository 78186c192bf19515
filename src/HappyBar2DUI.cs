/*
 * Holds the happy bar's main and child transforms, and its Start and Init are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class HappyBar2DUI : MonoBehaviour
{
    [Header("HappyBar")]
    public Transform tranMain = null;
    public Transform tranChild = null;

    void Start()
    {
    }

    public void Init()
    {
    }

}
