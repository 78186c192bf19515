/*
 * Drives one monster's sprites on a floor box: it tracks hit points, plays short hit and death
 * reactions, and applies flip, tint, sort order and lock styling to its renderers. Hit lowers hp
 * and routes to the HIT or DIE reaction through PlayAnim. The tweens and the flip all move or
 * scale tranChild, so that transform must be assigned. The renderer array must be filled, in the
 * inspector or via InitALLSpriteRenderer, before tint and sort calls have any effect.
 */
using UnityEngine;
using AssemblyCSharp;

public class Monster : MonoBehaviour {

    public MonsterType monsterType;

    public enum MonsterType
    {
        Monster0, Monster1, Monster2, Monster3, Monster4, Monster5
    }

    /// <summary>
    /// hp is lowered by Hit; zero or below counts as dead.
    /// </summary>
    [Header("Setting")]
    public int hp;

    [Header("Layer")]
    public Transform tranChild;
    public Transform tranModel;
    public Transform tranObject;


    [Header("Building")]
    public SpriteRenderer[] sprMonster;


    [Header("FloorBox")]
    public FloorBox floorBox;


    [Header("UIEffect")]
    public SpritesPlusHighlightButton spriteHighlightEffect;

    /// <summary>
    /// Only stores the floor box reference; nothing else is set up here.
    /// </summary>
    public void Init(FloorBox _floorBox) {

        floorBox = _floorBox;
        

	}

    /// <summary>
    /// PlayAnim acts only on HIT and DIE; every other value does nothing.
    /// </summary>
    public enum MonsterAnim {
        NULL, FADE_IN, FADE_OUT, ATTACK, HIT, DIE
    }

    [ContextMenu("InitALLSpriteRenderer")]
    public void InitALLSpriteRenderer()
    {
        // Run from the context menu. With this default overload, renderers on inactive children
        // are left out.
        sprMonster = GetComponentsInChildren<SpriteRenderer>();
    }

    public void LockMonster(bool _lock)
    {
        // The highlight component is fetched from this GameObject on first use and then reused.
        if (spriteHighlightEffect == null)
        {
            spriteHighlightEffect = GetComponent<SpritesPlusHighlightButton>();
        }

        if (_lock)
        {
            spriteHighlightEffect.Lock(SpritesPlusHighlightButton.ColorStyle.Gray);
        }
        else
        {
            spriteHighlightEffect.UnLock(SpritesPlusHighlightButton.ColorStyle.Gray);

        }
    }

    public void SetLockColor(int _index)
    {
        if (spriteHighlightEffect == null)
        {
            spriteHighlightEffect = GetComponent<SpritesPlusHighlightButton>();
        }

        spriteHighlightEffect.SetHue(_index);
    }

    [ContextMenu("Flip")]
    public void Flip()
    {
        // Toggles by reading the current sign of tranChild's x scale.
        Flip(!IsFliped());
    }

    public void Flip(bool _flip)
    {
        // Also resets the y and z scale to 1, so any other scale on tranChild is lost.
        tranChild.localScale = new Vector3(_flip ? -1 : 1, 1, 1);
    }

    /// <summary>
    /// Return true is being hit
    /// </summary>
    public bool Hit(int _power = 1)
    {
        // Only a living monster takes damage, and hp may go below zero. For example, hp 1 hit with
        // power 3 becomes -2 and still counts as dead. Once dead, further hits return false and
        // play nothing.
        if (hp > 0)
        {
            hp -= _power;

            if (IsDie())
            {
                PlayAnim(MonsterAnim.DIE);
            }
            else
            {
                PlayAnim(MonsterAnim.HIT);
            }
            return true;
        }

        return false;

    }

    public void PlayAnim(MonsterAnim _anim) {
        switch (_anim)
        {
            case MonsterAnim.HIT:
                HIT();
                break;

            case MonsterAnim.DIE:
                DIE();
                break;

            default:
                break;
        }
    }

    public void FadeIn()
    {
        // Starts one unit above and drops into place over 0.1 s; the completion handler sets the
        // exact rest position.
        tranChild.localPosition = new Vector3(0, 1.0f, 0);

        LeanTween.moveLocal(tranChild.gameObject, new Vector3(0, 0f, 0), 0.1f).setOnComplete(()=> {
            tranChild.localPosition = new Vector3(0, 0f, 0);
        });
    }

    public void FadeOut()
    {
        tranChild.localPosition = new Vector3(0, 0f, 0);

        // Rises one unit over 0.1 s, then jumps back to the rest position when done.
        LeanTween.moveLocal(tranChild.gameObject, new Vector3(0, 1.0f, 0), 0.1f).setOnComplete(() => {
            tranChild.localPosition = new Vector3(0, 0f, 0);
        });
    }

    public void HIT()
    {
        tranChild.localPosition = new Vector3(0, 0f, 0);

        // Tints red and bounces up half a unit for 0.1 s, then restores the position and a white
        // tint. A second hit during the tween resets the position at once and starts another
        // tween.
        SetColor(Color.red);

        LeanTween.moveLocal(tranChild.gameObject, new Vector3(0, .5f, 0), 0.1f).setOnComplete(() => {
            tranChild.localPosition = new Vector3(0, 0f, 0);
            SetColor(Color.white);
        });
    }

    public void DIE()
    {
        // Death only hides the child visuals; the Monster component and its GameObject stay
        // active.
        tranChild.gameObject.SetActive(false);
    }
    


    public void SetOrderLayer(int _orderLayer)
    {
        // With no renderer array assigned, the sort order is left unchanged.
        if (sprMonster != null)
        {
            for (int i = 0; i < sprMonster.Length; i++)
            {
                sprMonster[i].sortingOrder = _orderLayer;
            }
        }
    }

    public void SetColor(Color _color)
    {
        if (sprMonster != null)
        {
            for (int i = 0; i < sprMonster.Length; i++)
            {
                sprMonster[i].color = _color;
            }
        }
    }

    public SpriteRenderer[] GetSpriteRenderer()
    {
        return sprMonster;
    }

    public int GetOrderLayer()
    {
        // The first renderer's order stands for all of them, since SetOrderLayer gives every
        // renderer the same value; with no renderers it reports 0.
        if ((sprMonster != null) && (sprMonster.Length > 0))
        {
            return sprMonster[0].sortingOrder;
        }

        return 0;
    }


    public bool IsFliped()
    {
        return (tranChild.localScale.x < 0);
    }

    public bool IsDie()
    {
        return (hp <= 0);
    }

}
