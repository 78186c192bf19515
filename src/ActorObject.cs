using UnityEngine;

/// <summary>
/// One actor (worker) of the island. A free actor stands at its idle point; given work it walks
/// to the floor box's sit point and has arrived when it gets there; sent away it walks back and
/// adds the job's time to its total worked time.
/// </summary>
public class ActorObject : MonoBehaviour
{
    [Header("Animation")]
    public Actor3DAnimation anim3D = null;

    [Header("Setting")]
    // Walking speed in world units per second.
    public float moveSpeed = 2f;

    [Header("State")]
    public int actorID = -1;
    public Vector3 idlePosition = Vector3.zero;
    public FloorBox workFloorBox = null;
    public bool isArrived = false;
    public long totalWorkedTime = 0;

    /// <summary>
    /// Places the actor at its idle point.
    /// </summary>
    public void Init(int _actorID, Vector3 _idlePosition)
    {
        actorID = _actorID;
        idlePosition = _idlePosition;
        transform.position = _idlePosition;
        PlayAnimation(ActorSpriteAnimation.ActionType.IDLE);
    }
    //---------------------------
    /// <summary>
    /// Sends the actor to work in the floor box: it walks to the sit point, or with _walk false
    /// is put there at once (a saved job).
    /// </summary>
    public void WorkInBuilding(FloorBox _floorBox, bool _walk)
    {
        workFloorBox = _floorBox;
        isArrived = false;

        MoveTo(_floorBox.GetSitPoint().position, _walk, Arrive);
    }

    /// <summary>
    /// Frees the actor from its floor box: the job's time (start to end, or to now when it ended
    /// early) is added to the total worked time and the actor walks back to its idle point.
    /// </summary>
    public void LeaveBuilding()
    {
        if (workFloorBox == null) return;

        long startTime = workFloorBox.GetStartWorkTime();
        long endTime = System.Math.Min(workFloorBox.GetEndWorkTime(), MonkeyTimer.GetTimeYMDHMSLong());
        if (startTime > 0 && endTime > startTime)
        {
            totalWorkedTime += MonkeyTimer.GetSubTotoralSec_YYMMDDHHMMSS(endTime, startTime);
        }

        workFloorBox = null;
        isArrived = false;

        MoveTo(idlePosition, true, () => PlayAnimation(ActorSpriteAnimation.ActionType.IDLE));
    }

    public bool IsWorking()
    {
        return workFloorBox != null;
    }

    public bool IsArrived()
    {
        return isArrived;
    }

    public int GetActorID()
    {
        return actorID;
    }

    public FloorBox GetWorkFloorBox()
    {
        return workFloorBox;
    }

    /// <summary>
    /// End of the actor's job (yyyyMMddHHmmss); 0 when it has none.
    /// </summary>
    public long GetEndWorkTime()
    {
        return workFloorBox != null ? workFloorBox.GetEndWorkTime() : 0;
    }

    /// <summary>
    /// Seconds worked in the jobs the actor has left.
    /// </summary>
    public long GetTotalWorkedTime()
    {
        return totalWorkedTime;
    }
    //---------------------------
    void Arrive()
    {
        isArrived = true;
        PlayAnimation(ActorSpriteAnimation.ActionType.WORK);
    }

    void MoveTo(Vector3 _target, bool _walk, System.Action _onArrive)
    {
        LeanTween.cancel(gameObject);

        float moveTime = moveSpeed > 0f ? Vector3.Distance(transform.position, _target) / moveSpeed : 0f;
        if (_walk == false || moveTime <= 0f)
        {
            transform.position = _target;
            _onArrive();
            return;
        }

        PlayAnimation(ActorSpriteAnimation.ActionType.MOVE);
        LeanTween.move(gameObject, _target, moveTime).setOnComplete(() => {
            transform.position = _target;
            _onArrive();
        });
    }

    void PlayAnimation(ActorSpriteAnimation.ActionType _action)
    {
        if (anim3D != null)
        {
            anim3D.PlayAnimation(_action.ToString());
        }
    }
}
