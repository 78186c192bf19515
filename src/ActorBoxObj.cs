using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Row of the actor list for one actor: its number, the building it works in with the time left,
/// or, while free, its total worked time.
/// </summary>
public class ActorBoxObj : MonoBehaviour
{
    [Header("UI")]
    public MainFont txtName = null;
    public MainFont txtTime = null;
    public Image imgBuilding = null;

    [Header("State")]
    public ActorObject actor = null;

    public void Init(ActorObject _actor)
    {
        actor = _actor;
        UpdateBox();
    }

    /// <summary>
    /// Shows the actor's present state.
    /// </summary>
    public void UpdateBox()
    {
        txtName.SetText(string.Format("#{0}", actor.GetActorID() + 1));

        FloorBox floorBox = actor.GetWorkFloorBox();
        bool working = actor.IsWorking() && floorBox != null && floorBox.HasBuilding();

        imgBuilding.gameObject.SetActive(working);
        if (working)
        {
            imgBuilding.sprite = IconLoader.GetBuildingIcon(floorBox.GetBuilding().GetBuildingType());
            txtTime.SetText(string.Format("{0} : {1}",
                GameText.getInstance().GetOther(5),
                MonkeyTimer.TimeFormatYYMMDDHHMMSS_TryParseExact(actor.GetEndWorkTime(), true)));
        }
        else
        {
            txtTime.SetText(string.Format("{0} : {1}",
                GameText.getInstance().GetOther(5),
                MonkeyTimer.TimeFormatYYMMDDHHMMSS_Exact(actor.GetTotalWorkedTime(), true)));
        }
    }
}
