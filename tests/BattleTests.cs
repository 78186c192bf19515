/*
 * Runs the built game through its player loop and checks the army refill timer, the battle ground
 * and its sounds. Each test starts with StartGame. It then advances frames with RunTo or
 * PlayerLoop.Step, moves the device clock with Away, or sends messages through
 * PlayerLoop.Broadcast, where "test" sets up a ground. Results are read back either from the
 * profile's setting map or from the scene objects. In that map, setting 1000 is the count that
 * starts at five and setting 1010 is a Java-time stamp. Each test ends with NoExceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

/// <summary>Army recovery and the battle ground, through the main scene the program builds.</summary>
public class BattleTests : EngineTest
{
    /// <summary>
    /// Settings is keyed by ObscuredInt, so Setting passes a plain int id through its implicit
    /// conversion; an id that is absent throws KeyNotFoundException.
    /// </summary>
    static Dictionary<ObscuredInt, DataObject.UserSetting> Settings { get { return StaticHelper.GetUserProfile().getUserSettingMap(); } }
    static long Setting(int _id) { return Settings[_id].getCount(); }
    /// <summary>Java time of the device clock's start plus s seconds.</summary>
    static long Ms(double _s) { return StaticHelper.getTimeInJavaLong(UnbiasedTime.StartTime.AddSeconds(_s)); }
    /// <summary>
    /// Adds to UnbiasedTime.Away, so the clock the program reads moves by that much; a negative
    /// value, as in the focus test, sets it back.
    /// </summary>
    static void Away(double _s) { UnbiasedTime.Away += TimeSpan.FromSeconds(_s); }
    static BattleGroundScript Ground { get { return BattleGroundScript.GetInstance(); } }

    /// <summary>
    /// Counts only direct children with the given name; the null test skips children whose
    /// GameObject compares equal to null, as a destroyed object does.
    /// </summary>
    static int Clones(Component _parent, string _name)
    {
        int n = 0;
        foreach (Transform c in _parent.transform) if (c.gameObject != null && c.name == _name) n++;
        return n;
    }

    /// <summary>
    /// Positions come from stepped motion, so a distance under 1e-3 counts as equal.
    /// </summary>
    static bool Near(Vector3 _a, Vector3 _b) { return (_a - _b).magnitude < 1e-3f; }

    [Fact]
    public void Army_NewProfile_StartsWithFive_ThenOnePerInterval()
    {
        StartGame();                                       // a new profile, stamped when made at ~7 s
        Assert.Equal(5, Setting(1000));
        Assert.InRange(Setting(1010), Ms(6), Ms(8));

        Away(300);                                         // a 300 s interval passes before the ~12.05 s tick
        RunTo(14f);
        Assert.Equal(6, Setting(1000));
        Assert.InRange(Setting(1010), Ms(312), Ms(314));   // restarted from now
        // No further 300 s interval passes by 17 s, so the count stays at six.
        RunTo(17f);
        Assert.Equal(6, Setting(1000));
        NoExceptions();
    }

    [Fact]
    public void Army_Focus_CatchesUp_Capped_AndStopEndsLoop()
    {
        StartGame();
        long t0 = Setting(1010);
        Away(1000);
        PlayerLoop.Broadcast("OnApplicationFocus", false);
        // Losing focus adds nothing, even after 1000 s away.
        Assert.Equal(5, Setting(1000));
        PlayerLoop.Broadcast("OnApplicationFocus", true);   // ~1005 s: 3 troops, ~105 s kept
        Assert.Equal(8, Setting(1000));
        // The stamp moves by whole intervals only, 3 × 300 000 ms = 900 000, so the leftover time
        // counts toward the next troop.
        Assert.Equal(t0 + 900000, Setting(1010));

        Away(3000);                                         // 10 intervals, cap 10
        PlayerLoop.Broadcast("OnApplicationFocus", true);
        Assert.Equal(10, Setting(1000));
        // About 3105 s since the stamp gives 10 intervals, so the stamp moves 3 000 000 ms more,
        // while the count, 8 + 10, is held at the cap of 10.
        Assert.Equal(t0 + 3900000, Setting(1010));

        Away(-9999);                                        // last time ahead of now: nothing
        PlayerLoop.Broadcast("OnApplicationFocus", true);
        RunTo(14f);
        Assert.Equal(10, Setting(1000));
        Assert.Equal(t0 + 3900000, Setting(1010));

        // Stop cancels the repeating Loop1s call, so even 20 000 s away and more frames leave the
        // stamp unchanged.
        ArmyBG.GetInstance().Stop();
        Assert.False(ArmyBG.GetInstance().IsInvoking("Loop1s"));
        Away(20000);
        RunTo(16f);
        Assert.Equal(t0 + 3900000, Setting(1010));
        NoExceptions();
    }

    [Fact]
    public void BattleGround_Setup_GoFight_CloseWin_Exit()
    {
        StartGame();
        PlayerPrefs.SetFloat("SONG", 0.5f);
        BattleGroundScript g = Ground;
        Assert.False(g.Movable.activeSelf);
        PlayerLoop.Broadcast("test");                       // Setup(explore box 5 of the new profile): 5 men, 3 monsters
        Assert.True(g.Movable.activeSelf);
        Assert.Equal(0.2f, g.DiceAudio[0].volume, 4);

        // Expected building id of each of the 20 tiles; -999 marks no building, and such tiles
        // keep the building renderer hidden.
        int[] buildings = { -999, 1, 7, -999, -999, 2, -999, -999, 3, -999, -999, 4, -999, -999, 5, -999, -999, 7, -999, 6 };
        for (int i = 0; i < 20; i++)
        {
            FloorBoxP tile = g.TheLand[i].GetComponentInChildren<FloorBoxP>();
            bool special = i == 11 || i == 14 || i == 17 || i == 19;
            Assert.Equal(Floor.FloorType.Floor2, tile.floorType);
            Assert.Equal(buildings[i], tile.buildingID);
            Assert.Equal(buildings[i] >= 0, tile.buildingRenderer.gameObject.activeSelf);
            Assert.Equal(1000 + 10 * i, tile.floorRenderer.sortingOrder);
            // Each tile sorts 10 apart from the one before, and its building sorts one above its
            // floor, or 100 above on tiles 11, 14, 17 and 19: tile 1 gives 1010 and 1011, tile 11
            // gives 1110 and 1210.
            Assert.Equal(1000 + 10 * i + (special ? 100 : 1), tile.buildingRenderer.sortingOrder);
        }

        // The prefab's two polygon colliders mark the areas every spawned man and monster must
        // stand in.
        BattleManScript pf = g.BattleMan_pf.GetComponent<BattleManScript>();
        Assert.Equal(new[] { 1, 2, 3, 4, 5 }, g.Man_List.Keys.ToArray());
        Assert.Equal(new[] { 1, 2, 3 }, g.Enemy_List.Keys.ToArray());
        foreach (BattleManScript m in g.Man_List.Values)
        {
            Assert.True(pf.PolyColl_army.OverlapPoint(m.transform.position));
            Assert.Equal("Man_0(Clone)", m.Anima3D.name);
            // Army models are mirrored with a z scale of -1, while enemies keep +1.
            Assert.Equal(-1f, m.Anima.transform.localScale.z);
        }
        foreach (BattleManScript e in g.Enemy_List.Values)
        {
            Assert.True(pf.PolyColl_enemy.OverlapPoint(e.transform.position));
            Assert.StartsWith("Enemy_", e.Anima3D.name);       // no worker 1: picked at random
            Assert.Equal(1f, e.Anima.transform.localScale.z);
        }
        Assert.All(g.TheMoMo, mo => Assert.Equal(Vector3.zero, mo.transform.localScale));

        // Positions are taken before GoFight so the march can be checked: by 5.1 s man 1 has moved
        // by (3.5, 2, 0) and enemy 1 by the opposite.
        Vector3 man = g.Man_List[1].transform.localPosition, enemy = g.Enemy_List[1].transform.localPosition;
        float t0 = Time.time;
        g.GoFight();
        Assert.Equal("MOVE", g.Man_List[4].Anima3D.currAnimation);
        Assert.Equal("MOVE", g.Enemy_List[3].Anima3D.currAnimation);
        RunTo(t0 + 4.4f);
        // No smoke is out at 4.4 s; by 5.1 s there are one to six smoke and star clones and
        // TheMoMo[0] has grown to about full scale.
        Assert.Equal(0, Clones(g.smokeStarFlyer, "Smoke(Clone)"));
        RunTo(t0 + 5.1f);
        Assert.True(Near(man + new Vector3(3.5f, 2f, 0f), g.Man_List[1].transform.localPosition));
        Assert.True(Near(enemy - new Vector3(3.5f, 2f, 0f), g.Enemy_List[1].transform.localPosition));
        Assert.InRange(Clones(g.smokeStarFlyer, "Smoke(Clone)"), 1, 6);
        Assert.InRange(Clones(g.smokeStarFlyer, "Star(Clone)"), 1, 6);
        Assert.InRange(g.TheMoMo[0].transform.localScale.x, 0.97f, 1.03f);

        BattleManScript first = g.Man_List[1];
        g.Closing(true, 0.25f);                             // 5 men × 0.25: man 1; every enemy
        // With 5 men and a ratio of 0.25, 1.25 men are due to go, and the asserts expect one, the
        // one with the lowest key.
        Assert.Equal(new[] { 2, 3, 4, 5 }, g.Man_List.Keys.ToArray());
        Assert.Empty(g.Enemy_List);
        Assert.Equal(Vector3.zero, g.TheMoMo[1].transform.localScale);
        RunTo(t0 + 6f);
        // By 6 s the removed man and every smoke and star clone are destroyed, so the kept
        // reference compares equal to null.
        Assert.True(first == null);
        Assert.Equal(0, Clones(g.smokeStarFlyer, "Smoke(Clone)") + Clones(g.smokeStarFlyer, "Star(Clone)"));

        FloorBoxP tile0 = g.TheLand[0].GetComponentInChildren<FloorBoxP>();
        g.Exit();
        // Exit destroys the ground's tiles, and the checks wait one Step for that to happen.
        PlayerLoop.Step();
        Assert.True(tile0 == null);
        Assert.False(g.Movable.activeSelf);
        Assert.Equal(4, g.Man_List.Count);                  // Exit leaves the men; Clear takes them
        g.Clear();
        PlayerLoop.Step();
        Assert.Empty(g.Man_List);
        // The true argument makes inactive men count too, so none may remain even hidden.
        Assert.Empty(g.Army.gameObject.GetComponentsInChildren<BattleManScript>(true));
        NoExceptions();
    }

    [Fact]
    public void BattleGround_CloseLoss_Clear()
    {
        StartGame();
        BattleGroundScript g = Ground;
        PlayerLoop.Broadcast("test");
        g.Closing(false, 0.5f);                             // loss: every man; 3 × 0.5 enemies: enemy 1
        Assert.Empty(g.Man_List);
        Assert.Equal(new[] { 2, 3 }, g.Enemy_List.Keys.ToArray());

        // The surviving enemies are copied out so their destruction can be checked after Clear
        // empties the list.
        List<BattleManScript> left = g.Enemy_List.Values.ToList();
        g.Clear();
        PlayerLoop.Step();
        Assert.Empty(g.Enemy_List);
        Assert.All(left, e => Assert.True(e == null));
        Assert.Empty(g.Army.GetComponentsInChildren<BattleManScript>());
        Assert.Empty(g.Land.GetComponentsInChildren<FloorBoxP>());

        // A cleared ground can be set up again and rebuilds all 20 tiles.
        PlayerLoop.Broadcast("test");
        Assert.Equal(20, g.Land.GetComponentsInChildren<FloorBoxP>().Length);
        g.Closing(true, 0.01f);                             // win: at least one man goes
        // As with 1.25 men and 1.5 enemies, 5 × 0.01 = 0.05 still removes one man, the one with
        // key 1.
        Assert.Equal(4, g.Man_List.Count);
        Assert.False(g.Man_List.ContainsKey(1));
        NoExceptions();
    }

    [Fact]
    public void SmokeStarFlyer_ThrowsModels_FromDieSpawn()
    {
        StartGame();
        PlayerLoop.Broadcast("test");
        SmokeStarFlyer flyer = Ground.smokeStarFlyer;
        flyer.ThrowArmy();
        flyer.ThrowEnemy();
        // The army model is thrown first, so it is the first child found and the enemy is the
        // second.
        BattleManScript[] thrown = flyer.GetComponentsInChildren<BattleManScript>();
        Assert.Equal("Man_0(Clone)", thrown[0].Anima3D.name);      // the army's man id picks an army model
        Assert.Equal(-1f, thrown[0].Anima.transform.localScale.z);
        Assert.StartsWith("Enemy_", thrown[1].Anima3D.name);
        Assert.All(thrown, t => Assert.Equal("MOVE", t.Anima3D.currAnimation));
        Assert.All(thrown, t => Assert.True(flyer.DieSpwan.OverlapPoint(t.transform.position)));

        float t0 = Time.time;
        RunTo(t0 + 0.42f);
        Assert.All(thrown, t => Assert.InRange(t.transform.localPosition.y, 1.9f, 3.5f));
        RunTo(t0 + 1.1f);
        Assert.All(thrown, t => Assert.True(t == null));

        flyer.Stop();                                       // ids back to -1: random models
        flyer.ThrowArmy();
        Assert.StartsWith("Man_", flyer.GetComponentInChildren<BattleManScript>().Anima3D.name);
        NoExceptions();
    }

    [Fact]
    public void SoundForBattle_SwitchesMusicAndMarch()
    {
        StartGame();
        // The battle track takes the SONG level, 0.6, and the march takes half of it, 0.3.
        PlayerPrefs.SetFloat("MUSIC", 0.4f);
        PlayerPrefs.SetFloat("SONG", 0.6f);
        SoundController sc = SoundController.Instance();
        SoundForBattle s = SoundForBattle.GetInstance();
        s.PlayBattle();
        Assert.False(sc.bgMusicSource.isPlaying);
        Assert.True(s.BattleInWin_AS.isPlaying);
        Assert.Equal(0.6f, s.BattleInWin_AS.volume, 4);
        s.OpenMarch();
        Assert.True(s.March_AS.isPlaying);
        Assert.Equal(0.3f, s.March_AS.volume, 4);
        s.CloseMarch();
        Assert.False(s.March_AS.isPlaying);
        s.CloseBattle();
        Assert.False(s.BattleInWin_AS.isPlaying);
        Assert.True(sc.bgMusicSource.isPlaying);
        // Closing the battle restarts the background music with the core track.
        Assert.Equal(SoundController.BGClipIndex.Music_Tower_CoreBGM, sc.currBGClip);

        sc.playBGMusic = false;                             // music off: silent battle, no resume
        sc.playSound = false;
        s.PlayBattle();
        Assert.False(sc.bgMusicSource.isPlaying);
        Assert.False(s.BattleInWin_AS.isPlaying);
        s.CloseBattle();
        Assert.False(sc.bgMusicSource.isPlaying);
        s.OpenMarch();
        Assert.False(s.March_AS.isPlaying);
        NoExceptions();
    }
}
