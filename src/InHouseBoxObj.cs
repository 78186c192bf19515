/*
 * Holds the anchor transforms for a house entry, namely actor, house, requirement and reward
 * points, for other code to place content at. Start applies a fixed scale to the child.
 */
using UnityEngine;
using UnityEngine.UI;

public class InHouseBoxObj : MonoBehaviour
{
    public RectTransform tranSelf;
    public RectTransform tranChild;
    public RectTransform tranActorPoint;
    public RectTransform tranHousePoint;
    public RectTransform tranRequirePoint;
    public RectTransform tranRewardPoint;

    void Start()
    {
        tranChild.localScale = new Vector3( 1.4942529f, 1.492891f, 1f );
    }

    public RectTransform GetActorPoint()
    {
        return tranActorPoint;
    }

    public RectTransform GetHousePoint()
    {
        return tranHousePoint;
    }

    public RectTransform GetRequirePoint()
    {
        return tranRequirePoint;
    }

    public RectTransform GetRewardPoint()
    {
        return tranRewardPoint;
    }
}
