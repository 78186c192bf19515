/*
 * Drives a battle dust-cloud effect. Play starts two spawners that reschedule themselves. Every
 * 0.1–0.3 s each one clones the smoke or star template at the centre, flings it over 0.6 s to a
 * random local point within ±5 by ±2.5 while fading it, and then destroys it. Stop cancels the
 * pending spawns and resets the ids that Setup stored. ThrowArmy and ThrowEnemy clone a character
 * model, hand it Aid or Eid through PickEnemy, place it at a sampled point in DieSpwan and toss it
 * in a one-second arc sideways before destroying it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SmokeStarFlyer : MonoBehaviour
{
    public BattleManScript battleMan;

    [Header("Animate")]
    public GameObject Smoke_pf;
    public GameObject Star_pf;

    [Header("3D model")]
    public GameObject Throw_army;
    public GameObject Throw_enemy;

    private float _time = 0.6f;
    /// <summary>
    /// Both ids start at -1 and return to -1 on Stop, and the throw methods pass them to PickEnemy.
    /// </summary>
    private int Aid = -1, Eid = -1;
    private List<GameObject> Smoke_list = new List<GameObject>();
    private List<GameObject> throw_list = new List<GameObject>();
    public PolygonCollider2D DieSpwan;

    void Start()
    {
        // The templates stay hidden, and each clone is switched back on with SetActive(true).
        Star_pf.gameObject.SetActive(false);
        Smoke_pf.gameObject.SetActive(false);
    }

    public void Setup(int _Aid, int _Eid)
    {
        Aid = _Aid;
        Eid = _Eid;
    }

    public void Play()
    {
        FlySmoke();
        FlyStar();
    }

    public void Stop()
    {
        if (IsInvoking("FlySmoke")) {
            // Pieces already in flight are not touched here; each one destroys itself when its
            // move tween completes.
            CancelInvoke("FlySmoke");
        }

        if (IsInvoking("FlyStar")) {
            CancelInvoke("FlyStar");
        }

        Aid = -1;
        Eid = -1;
    }

    //-----
    public void FlySmoke()
    {
        GameObject _go = Instantiate(Smoke_pf) as GameObject;
        _go.transform.parent = transform;
        _go.transform.localPosition = new Vector3(0, 0, -2);
        // Smoke clones spawn at scale 0.4, and star clones spawn at 0.8.
        _go.transform.localScale = Vector3.one * 0.4f;
        _go.SetActive(true);

        LeanTween.moveLocal(_go, new Vector3(Random.Range(-5f, 5f), Random.Range(-2.5f, 2.5f), 0), _time)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => {
                Destroy(_go);
            });

        // The fade to 0.4 alpha runs in parallel with the move and takes the same 0.6 s.
        LeanTween.alpha(_go, 0.4f, _time).setEase(LeanTweenType.easeOutCubic);

        // This method reschedules itself by name, so smoke keeps spawning until Stop cancels it.
        Invoke("FlySmoke", Random.Range(0.1f, 0.3f));
    }

    public void FlyStar()
    {
        GameObject _go = Instantiate(Star_pf) as GameObject;
        _go.transform.parent = transform;
        _go.transform.localPosition = new Vector3(0, 0, -2);
        _go.transform.localScale = Vector3.one * 0.8f;
        _go.SetActive(true);

        LeanTween.moveLocal(_go, new Vector3(Random.Range(-5f, 5f), Random.Range(-2.5f, 2.5f), 0), _time)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => {
                Destroy(_go);
            });

        LeanTween.alpha(_go, 0.4f, _time).setEase(LeanTweenType.easeOutCubic);
        // The integer range gives 1080 to 2159 degrees, which is three to almost six turns within
        // the 0.6 s flight.
        LeanTween.rotateZ(_go, Random.Range(1080, 2160), _time);

        Invoke("FlyStar", Random.Range(0.1f, 0.3f));
    }

    public void ThrowArmy()
    {
        GameObject _go = Instantiate(Throw_army) as GameObject;
        _go.transform.parent = transform;
        _go.transform.localScale = Vector3.one;
        _go.GetComponent<BattleManScript>().PickEnemy(Aid);
        _go.GetComponent<BattleManScript>().Anima3D.PlayAnimation(ActorSpriteAnimation.ActionType.MOVE.ToString());
        // The army model's Anima gets z scale -1, and the enemy model's gets 1.
        _go.GetComponent<BattleManScript>().Anima.transform.localScale = new Vector3(1, 1, -1);

        // Points are drawn from the collider's bounding box. The loop ends only after at least 101
        // draws, and only when the latest draw lies inside the polygon.
        var bounds = DieSpwan.bounds;
        var v3 = bounds.center;
        float _x = 0;
        float _y = 0;
        int i = 0;
        do {
            _x = Random.Range(v3.x - bounds.extents.x, v3.x + bounds.extents.x);
            _y = Random.Range(v3.y - bounds.extents.y, v3.y + bounds.extents.y);

            i++;
        } while ((!DieSpwan.OverlapPoint(new Vector2(_x, _y))) || i <= 100);

        _go.transform.localPosition = new Vector3(_x, _y, -2);

        // The model rises from _y to a random height of 2–3.5 in 0.4 s, then falls to -3 in 0.6 s.
        // That adds up to the same 1 s as the horizontal tween, after which it is destroyed.
        LeanTween.moveLocalY(_go, Random.Range(2f, 3.5f), 0.4f).setFrom(_y)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => {
                LeanTween.moveLocalY(_go, -3, 0.6f)
                    .setEase(LeanTweenType.easeInCubic)
                    .setOnComplete(() => {
                        Destroy(_go);
                    });
            });

        // Army models drift linearly to x between -9 and -4 over one second.
        LeanTween.moveLocalX(_go, Random.Range(-9f, -4f), 1f)
            .setFrom(_x)
            .setEase(LeanTweenType.linear);
    }

    public void ThrowEnemy()
    {
        GameObject _go = Instantiate(Throw_enemy) as GameObject;
        _go.transform.parent = transform;
        _go.transform.localScale = Vector3.one;
        _go.GetComponent<BattleManScript>().PickEnemy(Eid);
        _go.GetComponent<BattleManScript>().Anima3D.PlayAnimation(ActorSpriteAnimation.ActionType.MOVE.ToString());
        _go.GetComponent<BattleManScript>().Anima.transform.localScale = new Vector3(1, 1, 1);

        var bounds = DieSpwan.bounds;
        var v3 = bounds.center;
        float _x = 0;
        float _y = 0;
        int i = 0;
        do {
            _x = UnityEngine.Random.Range(v3.x - bounds.extents.x, v3.x + bounds.extents.x);
            _y = UnityEngine.Random.Range(v3.y - bounds.extents.y, v3.y + bounds.extents.y);
            i++;
        } while ((!DieSpwan.OverlapPoint(new Vector2(_x, _y))) || i <= 100);

        _go.transform.localPosition = new Vector3(_x, _y, -2);

        LeanTween.moveLocalY(_go, Random.Range(2f, 3.5f), 0.4f).setFrom(_y)
            .setEase(LeanTweenType.easeOutCubic)
            .setOnComplete(() => {
                LeanTween.moveLocalY(_go, -3, 0.6f)
                    .setEase(LeanTweenType.easeInCubic)
                    .setOnComplete(() => {
                        Destroy(_go);
                    });
            });

        // Enemy models drift toward positive x, the mirror of ThrowArmy.
        LeanTween.moveLocalX(_go, Random.Range(9f, 4f), 1f)
            .setFrom(_x)
            .setEase(LeanTweenType.linear);
    }
}
