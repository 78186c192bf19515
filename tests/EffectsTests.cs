/*
 * Builds visual effect components with Build, so their references and speeds are set before they
 * start. It then advances the engine clock with RunTo or single PlayerLoop.Step frames and
 * compares transforms, colours and alphas against values worked out by hand from elapsed time.
 * Each test then disables or deactivates the effects, runs on, and checks which values hold still
 * and which snap back. The Near overloads compare within a tolerance because every value comes
 * from float time. NoExceptions closes each test and fails it if any frame threw.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Each effect changes what its comments say while enabled and stops on disable.
/// Coroutine effects that wait 0.03 s step every second 0.02 s frame: at 0, 0.04, 0.08 ...</summary>
public class EffectsTests : EngineTest
{
    /// <summary>
    /// Passes when actual lies between expected - tol and expected + tol, both ends included,
    /// because Assert.InRange is inclusive.
    /// </summary>
    static void Near(float expected, float actual, float tol = 1e-3f) { Assert.InRange(actual, expected - tol, expected + tol); }
    /// <summary>
    /// Checks the four channels one at a time, alpha included, and fails on the first channel out
    /// of range.
    /// </summary>
    static void Near(Color e, Color a, float tol = 1e-3f) { Near(e.r, a.r, tol); Near(e.g, a.g, tol); Near(e.b, a.b, tol); Near(e.a, a.a, tol); }
    /// <summary>
    /// Vector2 arguments, such as anchoredPosition or a rigidbody velocity, reach this overload
    /// through Unity's implicit Vector2 to Vector3 conversion, which sets z to 0.
    /// </summary>
    static void Near(Vector3 e, Vector3 a, float tol = 1e-3f) { Near(e.x, a.x, tol); Near(e.y, a.y, tol); Near(e.z, a.z, tol); }

    [Fact]
    public void PulsesFadeBobAndSwingFollowTimeThenFreezeOnDisable()
    {
        // Declared null outside the lambda so Build's delegate can assign them and the assertions
        // after it can read them.
        Alpha2DUI group = null, imgs = null; Alpha3DUI spr = null; Arrow2DUI a2 = null; Arrow3DUI a3 = null;
        ColorBar2DUI bar = null; Rotate3DUI rot = null; LightBG2DUI l2 = null; LightBG3DUI l3 = null; SnowObj snow = null;
        Build(() =>
        {
            // With speed 2 and subTime 0.25, the group's input at 0.4 s is 0.4 * 2 + 0.25 = 1.05.
            // PingPong(1.05, 1) = 2 - 1.05 = 0.95, the value checked at 0.4 s.
            group = Add<Alpha2DUI>("group"); group.canvasGroup = group.gameObject.AddComponent<CanvasGroup>(); group.speed = 2; group.subTime = 0.25f;
            imgs = Add<Alpha2DUI>("imgs"); imgs.animType = Alpha2DUI.AnimType.Image;
            // The first image is tinted red so the check at 0.4 s can show that the effect writes
            // the whole colour, not only alpha.
            imgs.images = new List<Image> { AddUI<Image>("i1"), AddUI<Image>("i2") }; imgs.images[0].color = Color.red;
            spr = Add<Alpha3DUI>("spr"); spr.sprites = new List<SpriteRenderer> { Add<SpriteRenderer>("s1") };
            a2 = Add<Arrow2DUI>("a2"); a2.tranChild = GameObject.CreateUI("c").GetComponent<RectTransform>();
            a3 = Add<Arrow3DUI>("a3"); a3.tranChild = new GameObject("c").transform; a3.frequencyVal = 1f;
            // Red 0.1 and alpha 0.7 of defineColor survive. Its green 0.5 never shows, because
            // green is replaced by 0.8 plus the pulse.
            bar = Add<ColorBar2DUI>("bar"); bar.imgBar = AddUI<Image>("b"); bar.defineColor = new Color(0.1f, 0.5f, 0.3f, 0.7f);
            rot = Add<Rotate3DUI>("rot"); rot.tranChild = new GameObject("c").transform;
            l2 = Add<LightBG2DUI>("l2"); l2.tranChild = new GameObject("c").transform;
            // scaleSpeed 2 doubles the time given to PingPong: 0.4 s becomes 0.8, PingPong(0.8,
            // 0.5) = 0.2, and 0.5 + 0.2 = 0.7.
            l3 = Add<LightBG3DUI>("l3"); l3.tranChild = new GameObject("c").transform; l3.scaleSpeed = 2;
            snow = Add<SnowObj>("snow"); snow.tranChild = new GameObject("c").transform;
            // Both the single sprite and the list are given so one check can show they receive the
            // same colour.
            snow.sprite = Add<SpriteRenderer>("s"); snow.sprites = new List<SpriteRenderer> { Add<SpriteRenderer>("s2") };
        });
        // At 0.32 s the bar's pulse is past its 0.2 peak and falling: 0.32 lies in the second half
        // of the 0.4 period, so PingPong gives 0.4 - 0.32 = 0.08.
        RunTo(0.32f);
        Near(0.8f + 0.08f, bar.imgBar.color.g); // 0.8 + PingPong(0.32, 0.2)
        Near(0.1f, bar.imgBar.color.r); Near(0.7f, bar.imgBar.color.a);
        // 0.4 s is reached after 20 frames of 0.02 s.
        RunTo(0.4f);
        Near(0.95f, group.canvasGroup.alpha);                       // PingPong(0.4*2 + 0.25, 1)
        foreach (Image i in imgs.images) Near(new Color(1, 1, 1, 0.4f), i.color); // tint replaced by white
        Near(new Color(1, 1, 1, 0.4f), spr.sprites[0].color);
        Near(new Vector2(0, 20), a2.tranChild.anchoredPosition);   // PingPong(0.4, 1) * 50
        Near(0.6f, a3.tranChild.localPosition.y);                   // |1 - PingPong(0.4, 0.5)|
        // -45 + 36 = -9 degrees. Unity reports localEulerAngles in the 0 to 360 range, so it reads
        // back as 351.
        Near(351f, rot.tranChild.localEulerAngles.z);               // -45 + 90 * 0.4
        Near(0.9f, l2.tranChild.localScale.x);                      // 0.5 + PingPong(0.4, 0.5)
        // Steps at 0, 0.04, ..., 0.40 make 11, so the angle is -3.3 degrees, read back as 356.7.
        Near(360f - 11 * 0.3f, l2.tranChild.localEulerAngles.z, 0.01f); // 11 steps of -0.3 degrees
        Near(0.7f, l3.tranChild.localScale.x);                      // 0.5 + PingPong(0.8, 0.5)
        Near(360f - 11 * 0.3f, l3.tranChild.localEulerAngles.z, 0.01f);
        Near(0.15f, snow.tranChild.localPosition.y);                // 10 steps of 0.03, times 0.5
        Near(0.012f, snow.tranChild.localPosition.x);               // PingPong(0.4 * 0.03, 0.4)
        Near(new Color(1, 1, 1, 0.85f), snow.sprite.color); Near(snow.sprite.color, snow.sprites[0].color);

        var all = new MonoBehaviour[] { group, imgs, spr, a2, a3, bar, rot, l2, l3, snow };
        // The checks at 0.6 s expect most values to stay exactly at their 0.4 s reading, frozen by
        // the disable.
        foreach (MonoBehaviour m in all) m.enabled = false;
        RunTo(0.6f);
        // A running group would read PingPong(0.6 * 2 + 0.25, 1) = PingPong(1.45, 1) = 0.55 here,
        // so 0.95 proves it stopped.
        Near(0.95f, group.canvasGroup.alpha);
        Near(0.4f, imgs.images[1].color.a); Near(0.4f, spr.sprites[0].color.a);
        Near(new Vector2(0, 20), a2.tranChild.anchoredPosition);
        // Unlike the others, the bar does not freeze: its green returns to 0.8, the base without
        // the pulse.
        Near(0.6f, a3.tranChild.localPosition.y); Near(0.8f, bar.imgBar.color.g); Near(351f, rot.tranChild.localEulerAngles.z);
        Near(0.9f, l2.tranChild.localScale.x); Near(0.7f, l3.tranChild.localScale.x); Near(0.15f, snow.tranChild.localPosition.y);
        // Exceptions thrown inside frames are collected in PlayerLoop.Exceptions rather than
        // ending the step, so the test has to check that list itself.
        NoExceptions();
    }

    [Fact]
    public void BlinkColourCycleSpriteRotateScaleAndOrbit()
    {
        ColorEffect blink = null; ColorFlashImage fi = null; ColorFlashFont ff = null; ColorFlashSprite fs = null;
        ImageAnim2DUI anim = null, turn = null, grow = null; RotationTarget2DUI orbit = null;
        // The order of the three sprites matters: anim.index picks from this list and wraps past
        // the last one.
        var sprites = new List<Sprite> { Resources.Load<Sprite>("a"), Resources.Load<Sprite>("b"), Resources.Load<Sprite>("c") };
        Color c1 = new Color(0.2f, 0.3f, 0.4f), c2 = new Color(0.9f, 0.8f, 0.7f);
        Build(() =>
        {
            blink = Add<ColorEffect>("blink"); blink.imgBar = AddUI<Image>("i"); blink.defineColor = c1; blink.targetColor = c2;
            // Speed 0.25 moves one channel a quarter of the way each frame. From red, green takes
            // 4 frames to reach 1, red takes 4 more to fall to 0, and blue gains 0.25 on the
            // ninth, giving (0, 1, 0.25).
            fi = Add<ColorFlashImage>("fi"); fi.image = AddUI<Image>("i"); fi.speed = 0.25f;
            ff = Add<ColorFlashFont>("ff"); ff.text = AddUI<Text>("t"); ff.speed = 0.25f;
            fs = Add<ColorFlashSprite>("fs"); fs.spriteRenderer = Add<SpriteRenderer>("s"); fs.speed = 0.25f;
            anim = Add<ImageAnim2DUI>("anim"); anim.imageActor = AddUI<Image>("i"); anim.sprites = sprites; anim.speed = 0.1f;
            turn = Add<ImageAnim2DUI>("turn"); turn.imageActor = AddUI<Image>("i"); turn.animType = ImageAnim2DUI.AnimType.Rotation; turn.speed = 0.1f;
            grow = Add<ImageAnim2DUI>("grow"); grow.imageActor = AddUI<Image>("i"); grow.animType = ImageAnim2DUI.AnimType.Scale; grow.speed = 0.1f;
            orbit = Add<RotationTarget2DUI>("orbit"); orbit.tranChild = GameObject.CreateUI("c").GetComponent<RectTransform>(); orbit.height = 30;
        });
        // Before any frame runs, the blink shows defineColor.
        Assert.Equal(c1, blink.imgBar.color);
        // The text and sprite flashes share the image's speed, so after 4 frames they match the
        // image's colour at the same point.
        for (int i = 0; i < 4; i++) PlayerLoop.Step();
        Assert.Equal(new Color(1, 1, 0), ff.text.color);             // green rose to 1 in 4 frames
        Assert.Equal(new Color(1, 1, 0), fs.spriteRenderer.color);
        for (int i = 0; i < 5; i++) PlayerLoop.Step();
        Assert.Equal(new Color(0, 1, 0.25f), fi.image.color);       // then red fell, then blue rises
        RunTo(0.2f);
        // The blink alternates between the two colours: targetColor at 0.2 s, back to defineColor
        // at 0.4 s.
        Assert.Equal(c2, blink.imgBar.color);
        // Speed 0.1 advances the frame by 0.1 s per sprite: index 2 at 0.2 s, index 3 wraps to 0
        // at 0.3 s, and index 4 gives 4 mod 3 = 1 at 0.4 s.
        Assert.Same(sprites[2], anim.imageActor.sprite); Assert.Equal(2, anim.index);
        Near(2f, turn.imageActor.transform.localEulerAngles.z);     // one degree per step
        RunTo(0.3f);
        Assert.Same(sprites[0], anim.imageActor.sprite);             // wrapped
        // 0.3 mod 0.2 = 0.1, which is the top of the ping-pong, so the scale is 1.1.
        Near(1.1f, grow.imageActor.transform.localScale.x, 1e-4f);   // 1 + PingPong(0.3, 0.1)
        RunTo(0.4f);
        Assert.Equal(c1, blink.imgBar.color);
        // orbit: each step adds the time since the last, 0.04 s at 0.02 s frames
        Near(50 * Mathf.Cos(0.4f), orbit.tranChild.localPosition.x); Near(30 * Mathf.Sin(0.4f), orbit.tranChild.localPosition.y);

        Assert.Same(sprites[1], anim.imageActor.sprite); Near(4f, turn.imageActor.transform.localEulerAngles.z);
        // The flash colour is kept so the later check can prove it stops changing once disabled.
        Color flash = fi.image.color;
        foreach (MonoBehaviour m in new MonoBehaviour[] { blink, fi, ff, fs, anim, turn, grow, orbit }) m.enabled = false;
        RunTo(0.8f);
        // The blink is caught on defineColor at 0.4 s and stays there.
        Assert.Equal(c1, blink.imgBar.color); Assert.Equal(flash, fi.image.color);
        Assert.Same(sprites[1], anim.imageActor.sprite); Near(4f, turn.imageActor.transform.localEulerAngles.z);
        Near(1f, grow.imageActor.transform.localScale.x, 1e-4f);   // last step at 0.4: 1 + PingPong(0.4, 0.1)
        Near(50 * Mathf.Cos(0.4f), orbit.tranChild.localPosition.x);
        // Only the blink and the orbit are turned back on. The checks that follow run without a
        // frame in between, so they show what OnEnable alone sets.
        blink.enabled = true; orbit.enabled = true;
        Assert.Equal(c2, blink.imgBar.color);                        // colorIndex kept: restarts on targetColor
        Near(50 * Mathf.Cos(0.4f), orbit.tranChild.localPosition.x);  // resumes where it stopped
        NoExceptions();
    }

    [Fact]
    public void MonkeyMoveStarShotAndTimedHideOrDestroy()
    {
        MonkeySpriteAnimation ping = null, rep = null, ease = null; StarObj star = null;
        ActiveEffect active = null; DestroyEffect boom = null, idle = null; OnEnableAction hide = null;
        Build(() =>
        {
            // Looping with pingpong, the object climbs and falls through a height of 1. The next
            // object loops with a repeat height of 0.5, and the third does neither and eases once
            // toward 1.
            ping = Add<MonkeySpriteAnimation>("ping"); ping.tranSelf = ping.transform; ping.loop = ping.pingpong = true;
            rep = Add<MonkeySpriteAnimation>("rep"); rep.tranSelf = rep.transform; rep.loop = true; rep.moveUpDownValue = 0.5f;
            ease = Add<MonkeySpriteAnimation>("ease"); ease.tranSelf = ease.transform;
            // autoPlay starts the star by itself. Its Rigidbody2D is what the checks at 0.3 s and
            // after deactivation inspect.
            star = Add<StarObj>("star"); star.autoPlay = true; star.tranChild = new GameObject("c").transform;
            star.sprite = Add<SpriteRenderer>("s"); star.selfRigidboy = star.gameObject.AddComponent<Rigidbody2D>();
            active = Add<ActiveEffect>("active");
            // idle is disabled before it starts, and the last check shows it is still alive at 2.2
            // s.
            boom = Add<DestroyEffect>("boom"); idle = Add<DestroyEffect>("idle"); idle.enabled = false;
            // With a duration of 0.25 and checks every 0.1 s, the child is first seen hidden at
            // the 0.3 s check.
            hide = Add<OnEnableAction>("hide"); hide.child = new GameObject("child"); hide.duration = 0.25f;
        });
        // At 0.2 s both timers are still pending, and one more 0.02 s frame fires them. So their
        // deadline falls after 0.2 and by 0.22.
        RunTo(0.2f);
        Assert.True(active.gameObject.activeSelf); Assert.True(boom != null);
        PlayerLoop.Step();
        // boom == null relies on Unity's overloaded equality, which is true for a destroyed object
        // even though the C# reference is still held.
        Assert.False(active.gameObject.activeSelf); Assert.True(boom == null); Assert.True(idle != null);
        Assert.True(hide.child.activeSelf);
        RunTo(0.3f);
        Assert.False(hide.child.activeSelf);                        // checked every 0.1 s
        Assert.True(star.transform.position.x < 0);                 // pushed left
        Assert.True(star.transform.position.y > 0);                 // and up
        RunTo(0.42f);
        Near(0.42f, ping.transform.localPosition.y);                // PingPong(t, 1), steps from Start at 0.02
        // Repeat(0.42, 0.5) is still in the first climb, so it equals the ping-pong reading.
        Near(0.42f, rep.transform.localPosition.y);                 // Repeat(0.42, 0.5)
        RunTo(0.5f);
        float angle = star.tranChild.localEulerAngles.z;            // first spin after 0.5 s
        Assert.InRange(angle, 10f, 20f); Assert.Equal(1f, star.sprite.color.a);
        RunTo(0.62f);
        // Repeat(0.62, 0.5) = 0.12: the repeat object dropped back to 0 at 0.5 s.
        Near(0.12f, rep.transform.localPosition.y);                 // snapped back and climbing
        RunTo(0.9f);
        Near(0.7f, star.sprite.color.a);                            // 10 steps of -0.03
        // By 0.9 s the child has been turned by the first spin's angle 11 times, wrapped into 0 to
        // 360 as euler angles read back.
        Near((angle * 11) % 360f, star.tranChild.localEulerAngles.z, 0.01f);
        float y = ease.transform.localPosition.y;
        Assert.InRange(y, 0.001f, 1f);                              // eases toward 1 above the start
        RunTo(1.5f);
        // The eased object is still rising slightly at 1.5 s but never passes 1.
        Assert.InRange(ease.transform.localPosition.y, y + 1e-4f, 1f);

        // re-enabled effects start their timers again
        active.gameObject.SetActive(true); hide.gameObject.SetActive(false); hide.gameObject.SetActive(true); hide.child.SetActive(true);
        // The active object was re-enabled at 1.5 s, is still on at 1.6 and is off again by 1.8.
        // That matches the roughly 0.2 s delay seen the first time.
        RunTo(1.6f);
        Assert.True(active.gameObject.activeSelf);
        RunTo(1.7f);
        // The child was shown at 1.5 s. With the 0.25 s duration it stays shown at 1.7 and is
        // hidden by 1.8.
        Assert.True(hide.child.activeSelf);
        RunTo(1.8f);
        Assert.False(hide.child.activeSelf); Assert.False(active.gameObject.activeSelf);
        ping.StopMove();
        // Deactivating the star makes its rigidbody kinematic with zero velocity, so it stops
        // drifting.
        star.gameObject.SetActive(false);
        Assert.True(star.selfRigidboy.isKinematic); Near(Vector2.zero, star.selfRigidboy.velocity);
        // Position and alpha are recorded to show both hold still from here to 2.2 s.
        Vector3 at = ping.transform.localPosition; float alpha = star.sprite.color.a;
        RunTo(2.2f);
        Near(at, ping.transform.localPosition); Assert.Equal(alpha, star.sprite.color.a);
        Assert.True(idle != null);
        NoExceptions();
    }

    [Fact]
    public void MoMoMoMoReadyPulsesCloseShrinksStopSnaps()
    {
        MoMoMoMo mo = null;
        Build(() => { mo = Add<MoMoMoMo>("mo"); });
        // Setup collapses the scale to zero, the starting point Ready grows from.
        mo.Setup();
        Near(Vector3.zero, mo.transform.localScale);
        // Ready's grow lasts 0.5 s: at 0.3 s, 0.6 of the time, easeOutCubic gives 1 - 0.4^3 =
        // 0.936, and at 0.5 s it is complete.
        mo.Ready();
        RunTo(0.3f);
        Near(1f - 0.4f * 0.4f * 0.4f, mo.transform.localScale.x);  // easeOutCubic at 0.6 of the time
        RunTo(0.5f);
        Near(Vector3.one, mo.transform.localScale);
        // lo starts above and hi below any reachable scale, so the first sample sets both.
        float lo = 2, hi = 0;
        for (int i = 0; i < 30; i++)
        {
            PlayerLoop.Step();
            Vector3 s = mo.transform.localScale;
            // The pulse keeps x + y at 2, trading one axis against the other.
            Near(2f, s.x + s.y, 1e-4f); lo = Mathf.Min(lo, s.x); hi = Mathf.Max(hi, s.x);
        }
        Near(0.98f, lo); Near(1.02f, hi);                           // squash and stretch between the two
        // Close shrinks to zero within 0.5 s, and a further 0.5 s shows the pulse does not restart
        // it.
        mo.Close();
        RunTo(Time.time + 0.5f);
        Near(Vector3.zero, mo.transform.localScale);
        RunTo(Time.time + 0.5f);
        Near(Vector3.zero, mo.transform.localScale);       // the pulse does not come back
        // The scale is reset to one by hand so any change Play makes is visible.
        mo.transform.localScale = Vector3.one;
        mo.Play();
        RunTo(Time.time + 0.06f);
        Assert.NotEqual(Vector3.one, mo.transform.localScale);
        // Stop snaps the scale to zero at once, with no frame run, and a later wait shows it stays
        // there.
        mo.Stop();
        Near(Vector3.zero, mo.transform.localScale);
        RunTo(Time.time + 0.5f);
        Near(Vector3.zero, mo.transform.localScale);
        // Seeding Random makes the random delay the same on every run.
        Random.InitState(1);
        mo.WithRanDelay = true;
        mo.Ready();
        // After 0.5 s the grow from Ready is done, but the delayed Play has not started yet.
        RunTo(Time.time + 0.5f);                                    // grown back, Play waits its random delay
        mo.Stop();
        RunTo(Time.time + 1f);
        Near(Vector3.zero, mo.transform.localScale);                // the waiting Play is dropped too
        NoExceptions();
    }

    [Fact]
    public void CloudStopsAfterTenSecondsCutoffTweensInHouseScales()
    {
        CloudObj cloud = null; CutOutShaderCaller cut = null; InHouseBoxObj house = null;
        Build(() =>
        {
            // The cloud is placed at y -50. The checks near 10 s show it moving further down with
            // x held at 0.
            cloud = AddUI<CloudObj>("cloud"); cloud.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
            cut = Add<CutOutShaderCaller>("cut"); cut.selfRenderer = cut.gameObject.AddComponent<MeshRenderer>();
            house = AddUI<InHouseBoxObj>("house"); house.tranChild = GameObject.CreateUI("c").GetComponent<RectTransform>();
        });
        cloud.StartMove();
        // The timer runs the cutoff linearly from 0.0001 to 1 over 1 s: at 0.4 s, 0.0001 + 0.9999
        // * 0.4 = 0.40006.
        cut.StartTimer(1f);
        RunTo(0.4f);
        Near(0.0001f + 0.9999f * 0.4f, cut.selfRenderer.material.GetFloat("_Cutoff"));
        // cut.val mirrors the value written to the material.
        Near(cut.val, cut.selfRenderer.material.GetFloat("_Cutoff"), 1e-6f);
        Near(new Vector3(1.4942529f, 1.492891f, 1f), house.tranChild.localScale);
        RunTo(1.2f);
        // Past the 1 s timer the cutoff stays clamped at 1.
        Near(1f, cut.selfRenderer.material.GetFloat("_Cutoff"), 1e-6f);

        RunTo(9.9f);
        Vector2 before = cloud.tranSelf.anchoredPosition;
        // The two readings around 10 s bracket the moment the drift ends.
        RunTo(10.2f);
        Vector2 end = cloud.tranSelf.anchoredPosition;
        Assert.True(end.y < before.y && end.x == 0);               // still drifting outward near 10 s
        RunTo(11f);
        Near(end, cloud.tranSelf.anchoredPosition);                 // then stops by itself
        NoExceptions();
    }
}
