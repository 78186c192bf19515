/*
 * Shows a floating resource-cost marker: an icon and a minus-prefixed count that move up or down
 * and then destroy their root object. Init fills the icon and text, then starts the chosen motion.
 * Each motion hides the child, waits delay seconds, then tweens the child's local y over one
 * second with ease-out. It calls Delete when the tween completes.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class SubObjItem : MonoBehaviour
{

    [Header("Layer")]
    public Transform tranSelf;
    public Transform tranChild;

    [Header("UI")]
    public SpriteRenderer spriteItem;
    public TextMeshPro txtCount;

    [Header("Setting")]
    public ActionType actionType;

    [Header("Effect")]
    public SpriteAnim3DUI spriteAnim;

    public enum ActionType
    {
        MoveUp, MoveDown
    }

    public static float SUBOBJITEM_ANIMATION_TIME = 0.7f;

    private void Start()
    {
      
    }

    /// <summary>
    /// Seconds before the motion starts; Init overwrites this with its own argument.
    /// </summary>
    public float delay = 0.75f;
    public void Init(int _resType, long _count, ActionType _actionType, float _delay = 0.75f)
    {
        spriteItem.sprite = IconLoader.GetResourceTypeIcon(_resType);
        // A minus sign is always prefixed; for example, count 5 shows -5.
        txtCount.text = string.Format("-{0}", _count);
        actionType = _actionType;


        delay = _delay;

        switch (actionType)
        {
            case ActionType.MoveUp:
                MoveUp();
                break;

            case ActionType.MoveDown:
                MoveDown();
                break;
        }
    }

    public void Delete()
    {
        // Destroys the tranSelf object, which removes the whole marker.
        Destroy(tranSelf.gameObject);
    }

    [ContextMenu("SetTextOrderInLayer")]
    public void SetTextOrderInLayer()
    {
        Renderer _ren = txtCount.GetComponent<Renderer>();
        // Puts the label on the named sorting layer at order 2, so it draws above renderers with a
        // lower order on that layer.
        _ren.sortingLayerName = "Object2D_UI";
        _ren.sortingOrder = 2;
    }

    public void MoveUp()
    {
        float fDuration = 1.0f;
        // The child stays hidden during the delay while the sprite animation plays. The KO sound
        // below plays at once, not after the delay.
        tranChild.gameObject.SetActive(false);
        tranChild.localPosition = Vector3.zero;
        spriteAnim.PlayOneTime();
        LeanTween.delayedCall(delay, ()=> {
            tranChild.gameObject.SetActive(true);

            LeanTween.value(tranChild.gameObject, MoveCanvasRenderer, 0.0f, 1.0f, fDuration).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
                Delete();
            });
        });

        SoundController.Instance().PlaySoundWithClip(SoundController.ClipIndex.KO);
    }

    public void MoveDown()
    {
        float fDuration = 1.0f;
        tranChild.gameObject.SetActive(false);
        tranChild.localPosition = Vector3.zero;

        // Full opacity is restored because the fade coroutine lowers alpha from the same delay
        // onward.
        spriteItem.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        txtCount.color= new Color(1.0f, 1.0f, 1.0f, 1.0f);

        LeanTween.delayedCall(delay, () => {
            tranChild.gameObject.SetActive(true);

            LeanTween.value(tranChild.gameObject, MoveCanvasRenderer, 0.0f, -1.0f, fDuration).setEase(LeanTweenType.easeOutQuad).setOnComplete(() => {
                Delete();
            });
        });

        StartCoroutine(IEnumAlpha(delay));
    }


    public void MoveCanvasRenderer(float _val)
    {
        // Tween callback: receives the eased value each update and uses it directly as the child's
        // local y.
        tranChild.localPosition = new Vector3(0, _val, 0);
    }

    IEnumerator IEnumMove(float _value)
    {
        float prevPointY = tranChild.localPosition.y;
        while (true)
        {

            tranChild.localPosition = new Vector3(0, prevPointY, 0);

            yield return new WaitForSeconds(0.03f);


            prevPointY+= _value;
        }
    }

    IEnumerator IEnumAlpha(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        float iAlphaVal = 1.0f;
        // Alpha drops by 0.03 every 0.03 s and reaches 0 after 34 steps, about 1.02 s, close to
        // the one-second move. The loop never exits on its own and keeps setting alpha to 0 until
        // the coroutine is stopped, for example when this object is destroyed.
        while (true)
        {
            spriteItem.color = new Color(1.0f, 1.0f, 1.0f, iAlphaVal);
            txtCount.color = new Color(1.0f, 1.0f, 1.0f, iAlphaVal);

            yield return new WaitForSeconds(0.03f);
            iAlphaVal = Mathf.Max(0.0f, iAlphaVal - 0.03f);
        }
    }
}
