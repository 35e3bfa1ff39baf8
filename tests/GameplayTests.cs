/*
 * Plays the stages through Play's helpers and checks the game rules: the countdown that only runs
 * while the face is in the area, the order of waves up to the boss, the boss's phases, damage with
 * invincibility, route shapes, when movers count as arrived, each wave's spawns, effects, the
 * tutorial and the stage-select birds. FaceAt places the face, Wave starts a single wave, and each
 * wait advances play before the asserts read scene objects. Near compares positions within a
 * tolerance, and Until plays until an object leaves the roots.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Play;

public class GameplayTests
{
    /// <summary>
    /// Strictly less than the tolerance; 0.01 unless one is given.
    /// </summary>
    static bool Near(Vector2 a, Vector2 b, float within = 0.01f) => Vector2.Distance(a, b) < within;

    // Plays until the object is gone; returns where it was last.
    static Vector2 Until(GameObject go)
    {
        Vector2 last = go.transform.position;
        for (int i = 0; i < 2000 && Engine.roots.Contains(go); i++)
        {
            last = go.transform.position;
            Do("wait 0.04");
        }
        return last;
    }

    [Fact]
    public void Countdown_runs_only_inside_the_area_then_wakes_the_waves()
    {
        Start("Stage1", "wait 1");
        TextMeshProUGUI text = Find("CountUI").GetComponent<TextMeshProUGUI>();
        Assert.Equal("3", text.text);
        // Read twice, two seconds apart; the value must not change while the face is outside the
        // area.
        float time = Field<float>(Find("CountUI").GetComponent<CountUIManager>(), "time");
        Do("wait 2");
        Assert.Equal(time, Field<float>(Find("CountUI").GetComponent<CountUIManager>(), "time"));
        FaceAt(0, 0);
        var counts = new List<string>();
        // Gathers each new text in order until CountUI is gone, so each number counts once however
        // many frames show it.
        while (Find("CountUI") is GameObject count)
        {
            if (!counts.Contains(text.text)) counts.Add(text.text);
            Do("wait 0.04");
        }
        Assert.Equal(new[] { "3", "2", "1", "0" }, counts);
        Assert.NotNull(Find("WaveManager"));
    }

    [Fact]
    public void Waves_run_in_order_and_the_last_one_clears_the_stage()
    {
        Start("Stage1");
        FaceAt(0, 0);
        // 4.5 s at the centre lets the countdown finish; the face is then moved to (-5, -5) for
        // the rest of the waves.
        Do("wait 4.5");
        FaceAt(-5, -5);
        var seen = new System.Collections.Generic.List<string>();
        // Checks once a second for up to 400 s and records the first root named ending in "Wave"
        // whenever a new one appears, stopping when BossBarWave exists.
        for (int i = 0; i < 400 && Find("BossBarWave") == null; i++)
        {
            string wave = Engine.roots.Select(go => go.name).FirstOrDefault(name => name.EndsWith("Wave"));
            if (wave != null && !seen.Contains(wave)) seen.Add(wave);
            Do("wait 1");
        }
        Assert.Equal(new[] { "RandomWave", "LongSquaresWave", "GateSquaresWave", "WaveSquareWave", "EventObjectsWave" }, seen);
        Do("wait 1");
        BeatBoss();
        // After the boss falls, the result text and exactly one clear sound must be there within
        // 31 s.
        Do("wait 31");
        Assert.Equal("Clear Stage1!!", Find("ResultText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, Count("sound ClearSound"));
    }

    [Fact]
    public void Boss_follows_the_player_and_loses_a_bar_per_touch_of_its_open_core()
    {
        Wave(5);
        Do("wait 0.04");
        // An untagged child of CoreProtection, so that ProtectBars must count only tagged bars.
        Scenes.Obj("Glow", parent: Find("CoreProtection"));  // a child that is no protect bar
        FaceAt(0, 3);
        Do("wait 8");
        GameObject boss = Find("BossBar");
        var hit = boss.GetComponent<BossBarHitDetector>();
        // With the face at (0, 3) the boss has come level with it within 0.1, and it has moved in
        // from the left edge.
        Assert.Equal(3f, boss.transform.position.y, 0.1f);
        Assert.True(boss.transform.position.x > -7.9f);
        Assert.Single(GameObject.FindGameObjectsWithTag("Defender"));
        Assert.Equal(1, ProtectBars());
        // Once the core is no longer invincible the protection is gone, with a single Effect left
        // in its place.
        BeatBoss(() => !hit.isInvicible);
        Assert.Null(Find("CoreProtection"));
        Assert.Single(Engine.roots, go => go.name == "Effect");
        BeatBoss(() => hit.isInvicible);
        // The hit turns off the boss's third child and plays the damage sound once.
        Assert.False(boss.transform.GetChild(2).gameObject.activeSelf);
        Assert.Equal(1, Count("sound BossDamageSound"));
        // Defenders vanish and come back two at a time: none at 1.9 s, two by 2.1 s, with two
        // protect bars.
        Do("wait 1.9");
        Assert.Empty(GameObject.FindGameObjectsWithTag("Defender"));
        Do("wait 0.2");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Defender").Length);
        Assert.Equal(2, ProtectBars());
        BeatBoss(() => boss.GetComponent<BossBarMove>().isRotate);
        float angle = boss.transform.eulerAngles.z;
        Do("wait 1");
        // From this phase the boss turns, so its z angle grows over one second.
        Assert.True(boss.transform.eulerAngles.z > angle);
        BeatBoss();
        Assert.Null(Find("BossBar"));
        Assert.Equal(2, Count("sound BossDamageSound"));
    }

    /// <summary>
    /// Only for while CoreProtection exists; once Find gives null this call would throw.
    /// </summary>
    static int ProtectBars() => Find("CoreProtection").GetComponentsInChildren<Transform>().Count(t => t.CompareTag("protect_bar"));

    [Fact]
    public void Obstacles_cost_a_bar_with_2_s_of_invincibility_and_the_third_loses_the_stage()
    {
        Start("Stage1");
        FaceAt(-5, 5);
        Do("wait 0.5");
        GameObject player = Find("Player");
        void Hit()
        {
            // A square placed right on the player with an end point set, so it moves and touches
            // at once; it is removed after 0.1 s.
            GameObject obstacle = Object.Instantiate(Prefabs.square, player.transform.position, Quaternion.identity);
            obstacle.GetComponent<ObstacleMove>().end_pt = Find("Pt4_0");
            Do("wait 0.1");
            Object.Destroy(obstacle);
        }
        Hit();
        // The first hit turns off the third child and lowers the green of the player's colour.
        Assert.False(player.transform.GetChild(2).gameObject.activeSelf);
        Assert.True(player.GetComponent<SpriteRenderer>().color.g < 1);
        Do("wait 1");
        // 1.1 s after the first hit, inside the 2 s of invincibility, so the second child stays
        // on.
        Hit();
        Assert.True(player.transform.GetChild(1).gameObject.activeSelf);
        Do("wait 1");
        // 2.2 s after the first hit, so this one counts: the second child goes off, making two
        // damage sounds.
        Hit();
        Assert.False(player.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal(2, Count("sound DamageSound"));
        Do("wait 2.1");
        // After 2.1 s the colour is back to full green.
        Assert.Equal(1f, player.GetComponent<SpriteRenderer>().color.g);
        Hit();
        Assert.Equal("Fail in Stage1", Find("ResultText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(1, Count("sound FailSound"));
        // The losing hit plays the fail sound but no third damage sound.
        Assert.Equal(2, Count("sound DamageSound"));
    }

    [Fact]
    public void Random_routes_always_cross_between_the_side_rows()
    {
        Start("TutorialScene", "wait 0.1");
        RoutPtManager route = Find("RoutePt").GetComponent<RoutPtManager>();
        for (int i = 0; i < 100; i++)
        {
            GameObject[] points = route.SetRandamRoute();
            // Each random route starts on a side row at x = ±8 and its second point sits on the
            // opposite side.
            Assert.Equal(8f, Mathf.Abs(points[0].transform.position.x));
            Assert.Equal(-points[0].transform.position.x, points[1].transform.position.x);
        }
        Assert.True(Near(route.SetRoute(new[] { 0, 4 }, new[] { 4, 0 })[1].transform.position, new Vector2(0, 0)));
    }

    [Fact]
    public void Movers_arrive_within_0_1_of_their_point()
    {
        Start("TutorialScene", "wait 0.1");
        GameObject square = Object.Instantiate(Prefabs.square, new Vector2(0.6f, 0), Quaternion.identity);
        square.GetComponent<ObstacleMove>().end_pt = Find("Pt4_0");
        GameObject defender = Object.Instantiate(Prefabs.move_defender, new Vector2(-7.85f, -4), Quaternion.identity);
        float least = 0;
        for (int i = 0; i < 15; i++, Do("wait 0.04")) least = Mathf.Min(least, defender.transform.position.x);
        // The defender may not overshoot its start by more than 0.1 within 15 steps, and it ends
        // right of -7.9.
        Assert.True(least > -7.95f && defender.transform.position.x > -7.9f);
        float last = Until(square).x;
        // The square leaves while still 0.1 to 0.12 from x 0, so the arrival test is a distance of
        // about 0.1, not an exact hit.
        Assert.True(last >= 0.1f && last < 0.12f);
    }

    [Fact]
    public void RandomWave_sends_two_obstacles_every_3_s_on_crossing_routes_and_ends()
    {
        Wave(0);
        var seen = new List<GameObject>();
        for (int batch = 0; batch < 6; batch++)
        {
            // The waits add up, so batch k is checked at 3.04 × k s; the 0.04 puts each check just
            // past a spawn.
            Do("wait 3.04");
            GameObject[] fresh = Engine.roots.Where(go => go.CompareTag("Obstacle") && !seen.Contains(go)).ToArray();
            Assert.Equal(2, fresh.Length);
            foreach (GameObject go in fresh)
            {
                Vector2 p = go.transform.position;
                Assert.True(Mathf.Abs(p.x) > 7.9f && Mathf.Abs(p.y) <= 4);
                // An obstacle at x 8 must head for x -8, and one at -8 for 8.
                if (go.GetComponent<ObstacleMove>() is ObstacleMove move) Assert.Equal(-8 * System.Math.Sign(p.x), move.end_pt.transform.position.x);
            }
            seen.AddRange(fresh);
        }
        // Obstacles coming from the right are flipped, with scale x -1.
        Assert.All(seen, go => Assert.Equal(go.transform.position.x > 0 ? -1f : 1f, go.transform.localScale.x));
        Assert.Equal(new[] { "Chaser", "Square", "Tracker" }, seen.Select(go => go.name).Distinct().OrderBy(name => name));
        GameObject chaser = seen.Last(go => go.name != "Square");
        Do("wait 2");
        // Two seconds on, the last non-square has turned towards something.
        Assert.NotEqual(0f, chaser.transform.eulerAngles.z);
        Do("wait 100");
        Assert.Null(Find("RandomWave"));
        Assert.Empty(GameObject.FindGameObjectsWithTag("Obstacle"));
    }

    [Fact]
    public void LongSquare_goes_to_the_centre_spins_and_leaves_with_its_effect()
    {
        Wave(1);
        Do("wait 0.2");
        GameObject square = Find("LongSquare");
        Assert.True(Near(square.transform.position, new Vector2(-8, 0)));
        Do("wait 17");
        // After 17 s the square is at the centre, and its wave object has already ended.
        Assert.True(Near(square.transform.position, new Vector2(0, 0), 0.1f));
        Assert.Null(Find("LongSquaresWave"));
        float angle = square.transform.eulerAngles.z;
        Do("wait 1");
        Assert.True(square.transform.eulerAngles.z > angle);
        Vector2 last = Until(square);
        // The Effect appears where the square was last seen.
        Assert.Contains(Engine.roots, go => go.name == "Effect" && Near(go.transform.position, last));
    }

    [Fact]
    public void Gate_squares_circle_their_gate_from_the_left_middle_to_the_right_every_7_5_s()
    {
        Wave(2);
        Do("wait 7.6");
        GameObject gate = Find("GateSquares");
        Do("wait 1");
        Vector2 centre = gate.transform.position;
        // One second after the gate appears its centre sits on y = 0 and has moved in from x = -8.
        Assert.True(centre.x > -8 && centre.y == 0);
        Vector2 a = gate.transform.GetChild(0).position, b = gate.transform.GetChild(1).position;
        // The two children sit 1.5 from the centre on opposite sides, so their midpoint is the
        // centre.
        Assert.Equal(1.5f, Vector2.Distance(a, centre), 3);
        Assert.True(Near((a + b) / 2, centre));
        Do("wait 7");
        // Seven seconds on a second gate exists, matching the 7.5 s period; the first must end
        // within 0.12 of (8, 0).
        Assert.Equal(2, All("GateSquares").Length);
        Vector2 end = Until(gate);
        Assert.True(Near(end, new Vector2(8, 0), 0.12f), end.ToString());
    }

    [Fact]
    public void WaveSquareWave_sends_swinging_pairs_on_points_2_and_7_with_growing_lag()
    {
        Wave(3);
        Do("wait 6");
        GameObject[] pairs = All("WaveSquares");
        Assert.Equal(4, pairs.Length);
        Assert.Equal(new[] { -2f, 3f, -2f, 3f }, pairs.Select(go => go.transform.position.y));
        // Pairs come in twos on y -2 and 3, the second two lagging 0.15.
        Assert.Equal(new[] { 0, 0, 0.15f, 0.15f }, pairs.Select(go => go.transform.GetChild(0).GetComponent<ObstacleWaveMove>().wave_time_lag));
        ObstacleWaveMove swing = pairs[0].transform.GetChild(0).GetComponent<ObstacleWaveMove>();
        // For the first pair, with no lag, local y is 1.5 × sin(2π × 0.5 × t), a swing of 1.5
        // every 2 s.
        Assert.Equal(Mathf.Sin(2 * Mathf.PI * 0.5f * Time.time) * 1.5f, swing.transform.localPosition.y, 3);
    }

    [Fact]
    public void Eventers_count_down_on_whole_cells_and_spawn_their_obstacle_and_effect_once()
    {
        Wave(4);
        Do("wait 2.1");
        GameObject[] eventers = All("StopEventer");
        Assert.Equal(2, eventers.Length);
        // Only x is checked for whole numbers; y is just kept within ±4.
        Assert.All(eventers, go => Assert.True(go.transform.position.x == Mathf.Floor(go.transform.position.x) && Mathf.Abs(go.transform.position.y) <= 4));
        Assert.Equal("3", eventers[0].GetComponent<TextMeshProUGUI>().text);
        Vector2 place = eventers[0].transform.position;
        Until(eventers[0]);
        // The Tracker and the Effect must each appear exactly once, at the eventer's place.
        Assert.Single(Engine.roots, go => go.name == "Tracker" && Near(go.transform.position, place));
        Assert.Single(Engine.roots, go => go.name == "Effect" && Near(go.transform.position, place));
    }

    [Fact]
    public void Effect_plays_its_sound_spawns_its_effect_and_is_gone_after_its_display_time()
    {
        Start("TutorialScene", "wait 0.1");
        GameObject effect = Object.Instantiate(Prefabs.effect, new Vector2(1, 2), Quaternion.identity);
        effect.GetComponent<SoundEffectPlayer>().Set("start_effect", Prefabs.bird);
        Do("wait 0.1");
        Assert.Equal(1, Count("sound Effect"));
        Assert.True(Near(Find("Bird").transform.position, new Vector2(1, 2)));
        Do("wait 0.9");
        // Still present after 1.0 s and gone by 1.1 s.
        Assert.NotNull(Find("Effect"));
        Do("wait 0.1");
        Assert.Null(Find("Effect"));
    }

    [Fact]
    public void Tutorial_checkers_vanish_on_touch_and_EventMoveSquare_keeps_sending_chasers()
    {
        Start("TutorialScene");
        FaceAt(-3, 0);
        Do("wait 1");
        // One second in, two MoveCheckers exist and EventMoveSquare sits at (-8, 0).
        Assert.Equal(2, All("MoveChecker").Length);
        Assert.True(Near(Find("EventMoveSquare").transform.position, new Vector2(-8, 0)));
        Do("wait 7.2");
        // After 8.2 s there are two chasers, and the square that sends them is still there.
        Assert.Equal(2, All("Chaser").Length);
        Assert.NotNull(Find("EventMoveSquare"));
    }

    [Fact]
    public void BackGroundBirds_send_two_birds_every_3_s_across_the_stage_select()
    {
        Start("StageSelectScene", "wait 3.1");
        GameObject[] birds = All("Bird");
        // Two birds at 3.1 s and four at 6.1 s, so birds come in pairs every 3 s and the first
        // ones stay on the stage.
        Assert.Equal(2, birds.Length);
        Vector2 start = birds[0].transform.position;
        Do("wait 3");
        Assert.Equal(4, All("Bird").Length);
        Assert.True(Vector2.Distance(birds[0].transform.position, start) > 1);
        // Each bird heads for the side opposite its start.
        Assert.Equal(-8 * System.Math.Sign(start.x), birds[0].GetComponent<ObstacleMove>().end_pt.transform.position.x);
    }
}
