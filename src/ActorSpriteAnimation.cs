/// <summary>
/// Names of the actor animations; ActionType.ToString() is the clip name passed to
/// Actor3DAnimation.PlayAnimation.
/// </summary>
public class ActorSpriteAnimation
{
    public enum ActionType
    {
        IDLE,
        MOVE,
        WORK,
    }
}
