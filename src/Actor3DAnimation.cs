using UnityEngine;

/// <summary>
/// Plays an actor's animation by name (an ActorSpriteAnimation.ActionType name such as "MOVE") and
/// keeps the name of the one playing.
/// </summary>
public class Actor3DAnimation : MonoBehaviour
{
    [Header("Animation")]
    public Animation anim = null;

    [Header("State")]
    public string currAnimation = string.Empty;

    public void PlayAnimation(string _name)
    {
        currAnimation = _name;

        if (anim == null)
        {
            anim = GetComponent<Animation>();
        }
        if (anim != null)
        {
            anim.Play(_name);
        }
    }

}
