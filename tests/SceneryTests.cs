/*
 * Runs the built main scene and checks four parts of it: the time-of-day background, the sorted
 * and scrolling actor list, a stand-alone monster, and the on-screen log overlay. Each test sets
 * the start-up clock with StartAt or builds its own object, drives frames through RunTo or
 * PlayerLoop.Step, and reads public fields directly. AssertArt is shared by both background tests.
 * It fixes the naming rule that every texture and sprite carries the time-of-day prefix. Each test
 * ends with NoExceptions, so an exception logged during the run fails the test even when every
 * assertion passed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Day-time background, actor list, monster and debug log overlay, through the
/// main scene the program builds.</summary>
public class SceneryTests : EngineTest
{
    /// <summary>Starts the game with the device clock at _hour:_minute and runs past the main start-up.</summary>
    static void StartAt(int _hour, int _minute = 0)
    {
        // Only the hour and minute vary between these tests; the date is held constant, so the
        // background setting depends on the time of day alone.
        UnbiasedTime.StartTime = new DateTime(2024, 3, 1, _hour, _minute, 0);
        // The clock has to be set before StartGame, because the background choice is checked
        // straight after start-up with no further clock change.
        StartGame();
    }

    /// <summary>
    /// Compares by the length of the difference vector, so a position passes when it is within 1e-4
    /// of the expected one in all axes together.
    /// </summary>
    static void Near(Vector3 e, Vector3 a) { Assert.True((e - a).magnitude < 1e-4f, e + " != " + a); }
    static BGController BG { get { return UnityEngine.Object.FindObjectOfType<BGController>(); } }
    /// <summary>
    /// Reads the texture name from the renderer's material. An art check therefore sees the texture
    /// actually applied, not the one held in a field.
    /// </summary>
    static string Tex(MeshRenderer r) { return r.material.GetTexture("_MainTex").name; }

    /// <summary>
    /// Expects four mesh textures (sky, sky2, sea, sea2) and nine sprites, all named with the same
    /// time prefix. For "Night", the sun sprite must be "Night_Sun".
    /// </summary>
    static void AssertArt(BGController bg, string time)
    {
        // The order of the expected names must match the order of the renderers listed below.
        Assert.Equal(new[] { time + "_Sky", time + "_Sky2", time + "_Sea", time + "_Sea2" },
            new[] { Tex(bg.skyBGRenderer), Tex(bg.skyBGRenderer2), Tex(bg.seaBGRenderer), Tex(bg.seaBGRenderer2) });
        // Only cloudRenderer has two entries checked; cloudRenderer2 and cloudRenderer3 are
        // checked at index 0 only.
        var sprites = new List<SpriteRenderer> { bg.hillRenderer, bg.hillRenderer2, bg.hillRenderer3, bg.cloudRenderer[0], bg.cloudRenderer[1],
            bg.cloudRenderer2[0], bg.cloudRenderer3[0], bg.sunRenderer, bg.sunRenderer2 };
        Assert.Equal(new List<string> { "Hill", "Hill", "Hill", "Cloud", "Cloud", "Cloud2", "Cloud3", "Sun", "Sun2" }.ConvertAll(n => time + "_" + n),
            sprites.ConvertAll(s => s.sprite.name));
    }

    //---------------------------------------------------------------- day-time background
    [Fact]
    public void Background_Start_PicksMorning_AndLayersFollowCamera()
    {
        // Hour 8 falls in the morning range 5..10, so settingIndex is expected to be 0.
        StartAt(8);
        BGController bg = BG;
        Assert.Equal(0, bg.settingIndex);
        AssertArt(bg, "Morning");

        // Moving the main camera makes the background follow it on the next frame. The background
        // camera copies the orthographic size, and each layer is offset by its own share of the
        // move.
        Camera cam = CameraMove.Instance().mainCamera;
        cam.orthographicSize = 7f;
        CameraMove.Instance().SetCameraPosition(new Vector3(10f, 4f, 0f));
        // One frame is needed for the background to react to the camera change; without it, every
        // value below would still be the start-up value.
        PlayerLoop.Step();
        Assert.Equal(7f, bg.bgCamera.orthographicSize);
        Assert.Equal(new Vector2(10f, 4f), bg.prevCameraPoint);
        // With the camera at (10, 4): floor x is −0.1 × 10 = −1; the hill gets 0.9 of the floor
        // offset (−0.9, −3.6) and hill2 gets 0.8 (−0.8, −3.2). The sea takes −3 in x, and all of
        // these layers take −4 in y.
        Near(new Vector3(-3f, -4f, 0f), bg.tranWBGSea.localPosition);
        Near(new Vector3(-1f, -4f, 0f), bg.tranWBGFloor.localPosition);
        Near(new Vector3(-0.9f, -3.6f, 0f), bg.tranWBGHill.localPosition);
        Near(new Vector3(-0.8f, -3.2f, 0f), bg.tranWBGHill2.localPosition);
        // The cloud layer is expected to stay at the origin whatever the camera move.
        Assert.Equal(Vector3.zero, bg.tranWBGCloud.localPosition);
        NoExceptions();
    }

    [Fact]
    public void Background_HourRangesInclusive_SetColors_AndRandomHour()
    {
        // The noon range is expected to run up to and including hour 16, so 16:59 still maps to
        // setting 1.
        StartAt(16, 59);                                    // tail hour 16 still noon
        BGController bg = BG;
        Assert.Equal(1, bg.settingIndex);
        AssertArt(bg, "Noon");

        // The three setters switch the setting in any order and swap the art immediately.
        // SetColor3 gives index 3, which uses the "Night" art.
        bg.SetColor3(); Assert.Equal(3, bg.settingIndex); AssertArt(bg, "Night");
        bg.SetColor1(); Assert.Equal(0, bg.settingIndex); AssertArt(bg, "Morning");
        bg.SetColor2(); Assert.Equal(1, bg.settingIndex); AssertArt(bg, "Noon");

        // a random hour 0..24 picks the first setting holding it; 24 holds none and keeps the last one
        UnityEngine.Random.InitState(3);
        // Records which hours the random picker produced, so the range ends can be checked as
        // actually exercised.
        var seen = new HashSet<int>();
        for (int i = 0; i < 80; i++)
        {
            int before = bg.settingIndex;
            // Clearing the log first makes Log[0] the "Hour : n" line written by this call.
            Log.Clear();
            bg.SetColorWithRandomTime();
            // Cuts off the "Hour : " prefix and parses the rest. A different log format would make
            // int.Parse throw.
            int hour = int.Parse(Log[0].Substring("Hour : ".Length));
            // Worked cases: hour 3 gives 3, hour 10 gives 0, hour 16 gives 1, hour 20 gives 2.
            // Hour 24 belongs to no range, so the previous index stays.
            int expected = hour == 24 ? before : hour <= 4 ? 3 : hour <= 10 ? 0 : hour <= 16 ? 1 : 2;
            Assert.Equal(expected, bg.settingIndex);
            // Settings 2 and 3 share the "Night" art, so both indices map to "Night".
            AssertArt(bg, new[] { "Morning", "Noon", "Night", "Night" }[expected]);
            seen.Add(hour);
        }
        // With seed 3 and 80 draws, the sequence is expected to hit 24, both ends of the night
        // range (0, 4) and the first morning hour (5). This makes the boundary cases above really
        // run.
        Assert.Contains(24, seen); Assert.Contains(0, seen); Assert.Contains(4, seen); Assert.Contains(5, seen);
        NoExceptions();
    }

    //---------------------------------------------------------------- actor list
    static ShowActorBox2DUI ActorBox { get { return MainGame2DUI.Instance().gameObject.GetComponentsInChildren<ShowActorBox2DUI>(true)[0]; } }

    [Fact]
    public void ActorList_Show_ListsTheIslandsActors()
    {
        // A start at hour 9 gives the default island, whose single House provides the two actors
        // listed below.
        StartAt(9);
        ShowActorBox2DUI box = ActorBox;
        box.Show(true);
        // One box is created per actor, and the header shows the same count.
        Assert.Equal(2, box.actorBoxObjs.Count);
        Assert.Equal("Actors : 2", box.txtActorCount.GetText());
        List<string> names = box.actorBoxObjs.ConvertAll(b => b.txtName.GetText());
        // The names are sorted before comparing, because the box order depends on the list's own
        // sort, not on actor ID.
        names.Sort();
        Assert.Equal(new List<string> { "#1", "#2" }, names);
        // An idle actor with no worked time shows zero, formatted as HH:mm:ss.
        Assert.Equal("Time : 00:00:00", box.actorBoxObjs[0].txtTime.GetText());
        // Boxes are parented under tranContent, the scrolled content rectangle.
        Assert.Same(box.tranContent, box.actorBoxObjs[1].transform.parent);
        NoExceptions();
    }

    [Fact]
    public void ActorList_SortsWorkingByEndThenIdleByWorked_ScrollAddsOneBox_HoldClears()
    {
        StartAt(9);
        // The House from start-up plus these two more gives three Houses at two actors each: 6.
        StaticHelper.GetFloorBox(2).setBuildingID(1);       // two more houses: 6 actors
        StaticHelper.GetFloorBox(3).setBuildingID(1);
        ActorController ac = ActorController.Instance();
        // The actor count does not follow building changes by itself; UpdateActorCount must run
        // before the list is shown.
        ac.UpdateActorCount();
        Assert.Equal(6, ac.GetActorCount());

        List<FloorBox> fb = FloorController.Instance().GetFloorBoxs();
        long now = MonkeyTimer.GetTimeYMDHMSLong();
        // Actor 0 works in box 2 ending in 600 s, and actor 1 in box 3 ending in 60 s. Actor 1
        // therefore finishes first.
        fb[2].endWorkTime = MonkeyTimer.NextTimeYMDHMSLong(600, now);
        fb[3].endWorkTime = MonkeyTimer.NextTimeYMDHMSLong(60, now);
        ac.GetActor(0).WorkInBuilding(fb[2], false);
        ac.GetActor(1).WorkInBuilding(fb[3], false);
        long[] worked = { 0, 0, 30, 3661, 0, 90 };
        // Idle actors 2..5 get worked times 30, 3661, 0 and 90, so by worked time, highest first,
        // the order is 3, 5, 2, 4.
        for (int i = 2; i < 6; i++) ac.GetActor(i).totalWorkedTime = worked[i];

        ShowActorBox2DUI box = ActorBox;
        box.Show(true);
        Assert.Equal("Actors : 6", box.txtActorCount.GetText());
        // Working actors come first, ordered by end time (1, then 0), followed by idle actors by
        // worked time. Only the first four boxes are created on Show.
        Assert.Equal(new[] { 1, 0, 3, 5 }, box.actorBoxObjs.ConvertAll(b => b.actor.GetActorID()).ToArray());
        Assert.True(box.actorBoxObjs[0].imgBuilding.gameObject.activeSelf);
        // A working actor shows its remaining time (60 s, so 00:01:00) and the building icon; an
        // idle actor shows its total worked time, so 3661 s reads 01:01:01.
        Assert.Equal("Time : 00:01:00", box.actorBoxObjs[0].txtTime.GetText());
        Assert.False(box.actorBoxObjs[2].imgBuilding.gameObject.activeSelf);
        Assert.Equal("Time : 01:01:01", box.actorBoxObjs[2].txtTime.GetText());

        // scrolling right or less than a box width adds nothing; each further box width adds one
        box.tranContent.anchoredPosition = new Vector2(100f, 0f); box.OnValueChange();
        box.tranContent.anchoredPosition = new Vector2(-250f, 0f); box.OnValueChange();
        Assert.Equal(4, box.actorBoxObjs.Count);
        // At −900 each call adds at most one box, the next actor in sort order (actor 2). The two
        // calls that follow add actor 4, completing all six.
        box.tranContent.anchoredPosition = new Vector2(-900f, 0f); box.OnValueChange();
        Assert.Equal(5, box.actorBoxObjs.Count);
        Assert.Equal(2, box.actorBoxObjs[4].actor.GetActorID());
        box.OnValueChange(); box.OnValueChange();
        Assert.Equal(new[] { 1, 0, 3, 5, 2, 4 }, box.actorBoxObjs.ConvertAll(b => b.actor.GetActorID()).ToArray());
        // After six boxes, tailPoint is expected to be 750.
        Assert.Equal(750f, box.tailPoint);

        // Box 3's job was set 60 s after start-up, and at 42 s its box reads 00:00:30. Show
        // therefore rebuilds the list with fresh remaining times and now creates all six boxes.
        RunTo(42f);                                          // Show again refreshes the boxes
        box.Show(true);
        Assert.Equal(6, box.actorBoxObjs.Count);
        Assert.Equal("Time : 00:00:30", box.actorBoxObjs[0].txtTime.GetText());

        List<ActorBoxObj> old = box.actorBoxObjs;
        // Hold(false) leaves the list object itself untouched.
        box.Hold(false);
        Assert.Same(old, box.actorBoxObjs);
        // Hold(true) clears the list at once. The box objects are destroyed, which takes effect
        // after the next frame, so the Unity null check on old[0] only holds after the step.
        box.Hold(true);
        PlayerLoop.Step();
        Assert.Empty(box.actorBoxObjs);
        Assert.True(old[0] == null);
        // Holding also scrolls the content back to zero and resets tailPoint to 250, so a later
        // Show starts from the first box.
        Assert.Equal(Vector2.zero, box.tranContent.anchoredPosition);
        Assert.Equal(250f, box.tailPoint);
        NoExceptions();
    }

    //---------------------------------------------------------------- monster
    /// <summary>A monster as its prefab holds it: child with model and object parts, each with a sprite.</summary>
    static Monster BuildMonster(int _hp, bool _highlightField)
    {
        // Build runs the setup inside the test engine's scene builder; the monster is captured
        // from the closure and returned.
        Monster m = null;
        Build(() =>
        {
            m = Add<Monster>("Monster");
            SpritesPlusHighlightButton hl = m.gameObject.AddComponent<SpritesPlusHighlightButton>();
            // When _highlightField is false, the highlight component exists but is not assigned,
            // and the monster must find it by itself.
            if (_highlightField) m.spriteHighlightEffect = hl;
            m.hp = _hp;
            // The hierarchy is Monster → Child → Model and Object. Flip and hop act on tranChild,
            // so model and object move together.
            m.tranChild = new GameObject("Child").transform; m.tranChild.SetParent(m.transform, false);
            m.tranModel = new GameObject("Model").transform; m.tranModel.SetParent(m.tranChild, false);
            m.tranObject = new GameObject("Object").transform; m.tranObject.SetParent(m.tranChild, false);
            m.tranModel.gameObject.AddComponent<SpriteRenderer>(); m.tranObject.gameObject.AddComponent<SpriteRenderer>();
            // Must run after both sprite renderers exist; sprMonster then holds the model and
            // object renderers, used as indices 0 and 1 below.
            m.InitALLSpriteRenderer();
        });
        return m;
    }

    [Fact]
    public void MonsterOnFloorBox_HitThenDies()
    {
        StartAt(9);
        FloorBox den = FloorController.Instance().GetFloorBoxs()[4];
        Monster m = BuildMonster(3, true);
        // Init ties the monster to the floor box it stands on.
        m.Init(den);
        Assert.Same(den, m.floorBox);

        // Hit returns true while the monster is alive and takes 1 hp by default: 3 becomes 2. It
        // also tints the sprites red.
        Assert.True(m.Hit());
        Assert.Equal(2, m.hp);
        Assert.Equal(Color.red, m.sprMonster[1].color);
        // At 12.06 s the hop is in progress, and by 12.2 s the child is back at zero with the
        // white tint restored.
        RunTo(12.06f);
        Assert.InRange(m.tranChild.localPosition.y, 0.1f, 0.5f);          // hopping
        RunTo(12.2f);
        Assert.Equal(Vector3.zero, m.tranChild.localPosition);
        Assert.Equal(Color.white, m.sprMonster[0].color);

        // Hit(5) on 2 hp leaves −3. The loss is not clamped to zero, and the child object is
        // hidden on death.
        Assert.True(m.Hit(5));                                             // more than hp: dead
        Assert.Equal(-3, m.hp);
        Assert.False(m.tranChild.gameObject.activeSelf);
        Assert.True(m.IsDie());
        // A dead monster refuses further hits: Hit returns false and hp stays at −3.
        Assert.False(m.Hit());
        Assert.Equal(-3, m.hp);
        NoExceptions();
    }

    [Fact]
    public void Monster_FlipLockHueAndOrderLayer()
    {
        Monster m = BuildMonster(1, false);                                // highlight found lazily
        // Flip with no argument toggles the facing and mirrors the child's x scale to −1.
        m.Flip();
        Assert.True(m.IsFliped()); Assert.Equal(-1f, m.tranChild.localScale.x);
        m.Flip();
        Assert.False(m.IsFliped());
        // Flip(true) sets the facing rather than toggling it, so calling it twice leaves the
        // monster flipped.
        m.Flip(true); m.Flip(true);
        Assert.True(m.IsFliped());

        Color gray = new Color(0.5f, 0.5f, 0.5f, 1f);
        // Locking paints every sprite mid-gray. SetLockColor while locked changes the stored hue
        // but keeps the gray showing.
        m.LockMonster(true);
        Assert.All(m.GetSpriteRenderer(), s => Assert.Equal(gray, s.color));
        m.SetLockColor(2);                                                  // the lock stays over the hue
        Assert.Equal(gray, m.sprMonster[0].color);
        m.LockMonster(false);
        // Unlocking shows the hue picked while locked; preset 2 is light green.
        Assert.All(m.GetSpriteRenderer(), s => Assert.Equal(new Color(0.6f, 1f, 0.6f, 1f), s.color));
        // An index past the last preset is clamped, so 9 gives the last preset, light blue.
        m.SetLockColor(9);                                                  // past the presets: the last
        Assert.Equal(new Color(0.6f, 0.6f, 1f, 1f), m.sprMonster[1].color);

        // The sorting order goes to every renderer, and GetOrderLayer reads it back.
        m.SetOrderLayer(7);
        Assert.All(m.GetSpriteRenderer(), s => Assert.Equal(7, s.sortingOrder));
        Assert.Equal(7, m.GetOrderLayer());
        m.SetColor(Color.red);
        Assert.Equal(Color.red, m.sprMonster[1].color);
        // With no renderers, GetOrderLayer falls back to 0.
        m.sprMonster = new SpriteRenderer[0];
        Assert.Equal(0, m.GetOrderLayer());
        NoExceptions();
    }

    //---------------------------------------------------------------- debug log overlay
    static TestMessage2DUI Overlay { get { return UnityEngine.Object.FindObjectOfType<TestMessage2DUI>(); } }

    [Fact]
    public void LogOverlay_ShowsLastElevenLogLines()
    {
        StartAt(9);
        TestMessage2DUI t = Overlay;
        // The overlay is active after start-up and already holds the lines logged during start-up.
        Assert.True(t.tranSelf.gameObject.activeSelf);
        Assert.NotEmpty(t.logMsgs);                                         // the start-up's own lines
        for (int i = 1; i <= 12; i++) Debug.Log("line " + i);
        Assert.Equal(11, t.logMsgs.Count);
        string expected = "";
        // Each shown line ends in "\r\n", including the last one.
        for (int i = 2; i <= 12; i++) expected += "line " + i + "\r\n";
        Assert.Equal(expected, t.txtMsg.GetText());

        // While disabled, the overlay does not receive log lines, so "away" never appears.
        t.gameObject.SetActive(false);                                      // not listening while disabled
        Debug.Log("away");
        t.gameObject.SetActive(true);
        Debug.Log("back");
        string shown = t.txtMsg.GetText();
        Assert.Equal(expected.Replace("line 2\r\n", "") + "back\r\n", shown);
        // A line logged from another thread is expected to leave the shown text unchanged.
        var worker = new System.Threading.Thread(() => Debug.Log("worker"));  // only main-thread lines
        worker.Start(); worker.Join();
        Assert.Equal(shown, t.txtMsg.GetText());
        NoExceptions();
    }
}
