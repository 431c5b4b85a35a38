/*
 * Drives each prototype and game script through a small hand-built scene using the static World
 * helpers. Every test first calls Fresh, which resets the engine, points PlayerPrefs at a
 * per-process temp file, seeds Random with 1 and sends console error output into Log. Scenes are
 * built from named objects with Cube colliders. They are then advanced by Key presses (press, one
 * frame, release), single Frames or timed Runs. Results are read from fields, transforms, child
 * counts and logged lines, and Near accepts a squared distance under 1e-4.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>
/// Jobs P1 to P16: each prototype script in a small scene of its own, as the editor would hold it.
/// </summary>
public class PrototypeTests
{
    [Fact]
    public void P1_ArrangeQueue_lines_up_six_and_moves_forward_after_delete_while_a_newcomer_keeps_its_slot()
    {
        Fresh();
        Arrange_Queue queue = Add<Arrange_Queue>("Queue");
        // The queue's collider is 20 wide and centred on the origin, so spheres spawned into it
        // are inside from the start.
        Cube(queue.gameObject, 20);
        queue.WaitingBeTakens = new List<GameObject>();
        queue.StartPosition = new Vector3(5, 0, 0);
        queue.Spheres = Make("Spheres").transform;
        queue.pf = Engine.Prefab(Make("pf"));
        Cube(queue.pf, 0.5f);
        queue.pf.AddComponent<test_bool_FirstTime>();
        // Seven presses spawn seven children under Spheres, but only six stay in WaitingBeTakens,
        // as the asserts below show.
        for (int i = 0; i < 7; i++)
        {
            Key(KeyCode.Space);
        }
        Engine.Frame();
        Assert.Equal(7, queue.Spheres.childCount);
        Assert.Equal(6, queue.WaitingBeTakens.Count);
        // Slots step one unit towards the origin from StartPosition. Slot 0 is at x=5, slot 1 at
        // x=4, and so on, so slot 5 sits at x=0.
        Near(new Vector3(5, 0, 0), queue.WaitingBeTakens[0].transform.position);
        Near(new Vector3(4, 0, 0), queue.WaitingBeTakens[1].transform.position);
        GameObject second = queue.WaitingBeTakens[1];

        // The tail is held by reference because the Delete below shifts the list, and its index
        // then points at another object.
        GameObject tail = queue.WaitingBeTakens[5];
        Key(KeyCode.Delete);
        Key(KeyCode.Space);
        // Slots move over about one second. At 0.9 s the former second entry is still at x=4, and
        // by 1.0 s it has reached x=5.
        Engine.Run(0.9f);
        Near(new Vector3(4, 0, 0), second.transform.position);
        GameObject newcomer = queue.WaitingBeTakens[5];
        Engine.Run(0.1f);
        Near(new Vector3(5, 0, 0), second.transform.position);
        // The old tail has moved up one slot from x=0 to x=1. The newcomer from the Space press
        // takes the freed last slot at x=0 without moving.
        Near(new Vector3(1, 0, 0), tail.transform.position);
        Near(new Vector3(0, 0, 0), newcomer.transform.position);
        Assert.Equal(7, queue.Spheres.childCount);

        // With the list emptied, Delete must not throw and must not remove any child from Spheres.
        queue.WaitingBeTakens.Clear();
        Key(KeyCode.Delete);
        Engine.Run(1.1f);
        Assert.Equal(7, queue.Spheres.childCount);
        Assert.DoesNotContain("Exception", Log.ToString());
    }

    [Fact]
    public void P2_CountManager_counts_polluted_and_clean_and_drops_those_that_leave()
    {
        Fresh();
        Count_manager counter = Add<Count_manager>("Counter");
        Cube(counter.gameObject, 10);
        counter.InCounts = new List<GameObject>();
        // The tagged cube and the dirty object both sit at x=20, so they overlap during the first
        // frame.
        Cube(Make("Pollute", 20), 2).tag = "Pollute";
        GameObject dirty = Make("Dirty", 20), clean = Make("Clean", 3);
        foreach (GameObject go in new[] { dirty, clean })
        {
            Cube(go, 1);
            go.AddComponent<testCount>();
        }
        Engine.Frame();
        // Moving the dirty object to the origin puts it inside the counter's 10-wide cube. The
        // clean one at x=3 is already inside.
        dirty.transform.position = Vector3.zero;
        Engine.Run(0.04f);
        Assert.True(dirty.GetComponent<testCount>().IsPollute);
        Assert.Equal(1, counter.IsPolluteCounts);
        Assert.Equal(1, counter.NotPolluteCounts);

        // At x=30 the clean object is outside the counter's cube, which spans -5 to 5, so it is
        // dropped from both the clean tally and InCounts.
        clean.transform.position = new Vector3(30, 0, 0);
        Engine.Run(0.04f);
        Assert.Equal(0, counter.NotPolluteCounts);
        Assert.Single(counter.InCounts);
    }

    [Fact]
    public void P3_CountManager2_tallies_wish_floors_and_skips_floors_outside_1_to_7()
    {
        Fresh();
        Count_manager2 counter = Add<Count_manager2>("Counter");
        Cube(counter.gameObject, 10);
        counter.InCounts = new List<GameObject>();
        // All four objects spawn at the origin inside the counter. Wish 9 is outside 1 to 7 and
        // must land in no floor count.
        foreach (int wish in new[] { 3, 3, 7, 9 })
        {
            Collider c = Cube(Make("Wish" + wish), 1);
            c.gameObject.AddComponent<testCount>().WishFloorNum = wish;
        }
        Engine.Run(0.04f);
        Assert.Equal(new[] { 0, 0, 2, 0, 0, 0, 1 }, new[] { counter.Floor1_Counts, counter.Floor2_Counts, counter.Floor3_Counts,
            counter.Floor4_Counts, counter.Floor5_Counts, counter.Floor6_Counts, counter.Floor7_Counts });
    }

    [Fact]
    public void P4_QueueManager_enqueues_each_entry_and_space_dequeues_one_and_none_when_empty()
    {
        Fresh();
        Queue_manager manager = Add<Queue_manager>("Queue_manager");
        Cube(Make("Gate"), 1).gameObject.AddComponent<collider_Queue>();
        GameObject visitor = Cube(Make("Visitor"), 1).gameObject;
        Engine.Frame();
        visitor.transform.position = new Vector3(5, 0, 0);
        Engine.Frame();
        // Leaving and re-entering the gate gives two entries for the same object, and both are
        // enqueued.
        visitor.transform.position = Vector3.zero;
        Engine.Frame();
        Assert.Equal(2, manager.queue.Count);

        Key(KeyCode.Space);
        Key(KeyCode.Space);
        Assert.Empty(manager.queue);
        // A third Space on the empty queue must log "0" rather than throw.
        Key(KeyCode.Space);
        Engine.Frame();
        Assert.DoesNotContain("Exception", Log.ToString());
        Assert.Equal("0", LogLines().Last());
    }

    [Fact]
    public void P5_SphereMove_moves_up_five_units_a_second()
    {
        Fresh();
        Sphere_move sphere = Add<Sphere_move>("Sphere", 1, 2);
        Engine.Run(1);
        // Starting at y=2, one second at five units a second ends at y=7, while x stays at 1.
        Near(new Vector3(1, 7, 0), sphere.transform.position);
    }

    [Fact]
    public void P6_BirdPlayer_follows_the_mouse_on_the_z0_plane_while_pressed()
    {
        Fresh();
        Camera cam = MainCamera();
        birdPlayer bird = Add<birdPlayer>("Bird");
        Cube(bird.gameObject, 1);
        // The camera sits at z=-10, so WorldToScreenPoint turns points on the z=0 plane into mouse
        // positions for the bird to follow.
        Input.mousePosition = cam.WorldToScreenPoint(Vector3.zero);
        Input.PressMouse();
        Engine.Frame();
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(2, 1, 0));
        Engine.Frame();
        Near(new Vector3(2, 1, 0), bird.transform.position);

        Input.ReleaseMouse();
        Engine.Frame();
        // After release the mouse moves to x=-3, but the bird must stay where it was last dragged.
        Input.mousePosition = cam.WorldToScreenPoint(new Vector3(-3, 0, 0));
        Engine.Frame();
        Near(new Vector3(2, 1, 0), bird.transform.position);
    }

    [Fact]
    public void P7_ChildCount_logs_the_direct_children_at_start()
    {
        Fresh();
        GameObject target = Make("Target");
        for (int i = 0; i < 3; i++)
        {
            Make("Child" + i).transform.SetParent(target.transform);
        }
        // The grandchild hangs under the first child, so only the three direct children are
        // counted, and the count is logged once.
        Make("Grandchild").transform.SetParent(target.transform.GetChild(0));
        Add<childCount>("Counter").counts = target;
        Engine.Frame();
        Assert.Equal(new[] { "3" }, LogLines());
    }

    [Fact]
    public void P8_InputWhileTrue_logs_the_sum_on_space()
    {
        Fresh();
        Add<input_whiletrue>("Summer");
        Engine.Frame();
        Key(KeyCode.Space);
        Assert.Equal(new[] { "sum1830" }, LogLines());
    }

    [Fact]
    public void P9_ScoreManager_spawns_on_whole_positions_and_counts_each_removal()
    {
        Fresh();
        test_score_manager manager = Add<test_score_manager>("Manager");
        manager.pf = Engine.Prefab(Make("pf"));
        manager.pf.AddComponent<test_PFdestroy>();
        Key(KeyCode.Space);
        Transform spawned = manager.transform.GetChild(0);
        Vector3 p = spawned.position;
        // Random was seeded by Fresh, so the spawn point is reproducible. It must have whole
        // coordinates from -10 to 9 on both axes.
        Assert.True(p.x == (int)p.x && p.y == (int)p.y && p.x >= -10 && p.x <= 9 && p.y >= -10 && p.y <= 9);
        Engine.Run(1.9f);
        // The spawned prefab removes itself between 1.9 s and 2.1 s, and the manager counts that
        // one removal.
        Assert.Equal(1, manager.transform.childCount);
        Engine.Run(0.2f);
        Assert.Equal(0, manager.transform.childCount);
        Assert.Equal(1, manager.counts);
    }

    [Fact]
    public void P10_TimeRound_fills_the_image_with_time_over_total()
    {
        Fresh();
        test_TimeRound round = Add<test_TimeRound>("Round");
        round.TimeRound_UI = Make("TimeRound_UI");
        round.TimeRound_UI.AddComponent<Image>();
        Engine.Frame();
        round.Time = 25;
        Engine.Frame();
        // A Time of 25 gives a fill of 25/100 = 0.25, so the total is 100.
        Assert.Equal(0.25f, round.TimeRound_UI.GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void P11_HighestScore_is_saved_read_back_at_restart_and_deleted()
    {
        Fresh();
        string file = PlayerPrefs.FilePath;
        Add<test_highestScore>("Score");
        Key(KeyCode.Space);
        Key(KeyCode.Space);
        // Reset stands in for a restart. The prefs path is set again so that the new script reads
        // the file the two Space presses wrote.
        Engine.Reset();
        PlayerPrefs.FilePath = file;
        test_highestScore restarted = Add<test_highestScore>("Score");
        Engine.Frame();
        Assert.Equal(2, restarted.HighestScore);

        Key(KeyCode.Delete);
        PlayerPrefs.FilePath = file;
        // Delete removes only the HighestScore key, so GetInt falls back to 0. End then clears
        // every key, including Other.
        Assert.Equal(0, PlayerPrefs.GetInt("HighestScore"));
        PlayerPrefs.SetInt("Other", 4);
        Key(KeyCode.End);
        PlayerPrefs.FilePath = file;
        Assert.Equal(0, PlayerPrefs.GetInt("Other"));
    }

    [Fact]
    public void P12_Localscal_mirrors_its_object()
    {
        Fresh();
        test_localscal mirror = Add<test_localscal>("Mirror");
        Engine.Frame();
        Near(new Vector3(-1, 1, 1), mirror.transform.localScale);
    }

    [Fact]
    public void P13_ParentMove_puts_the_object_under_Sphere_or_fuckyou_at_its_origin()
    {
        Fresh();
        Make("Sphere", 3);
        Make("fuckyou", 0, 5);
        // The mover starts away from both targets at (9,9), so arriving at each parent's origin
        // shows that it was moved there.
        test_parent_move mover = Add<test_parent_move>("Mover", 9, 9);
        Key(KeyCode.Space);
        Assert.Equal("Sphere", mover.transform.parent.name);
        Near(new Vector3(3, 0, 0), mover.transform.position);
        Key(KeyCode.T);
        Assert.Equal("fuckyou", mover.transform.parent.name);
        Near(new Vector3(0, 5, 0), mover.transform.position);
    }

    [Fact]
    public void P14_Raycast_logs_the_collider_under_the_mouse_or_Null()
    {
        Fresh();
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<test_raycast>();
        Cube(Make("Cube", 2, 2), 1);
        Engine.Frame();
        // Each click is pressed and released before one frame. The first lands on the cube at
        // (2,2), the second on empty space.
        foreach (Vector3 world in new[] { new Vector3(2, 2, 0), new Vector3(-2, 0, 0) })
        {
            Input.mousePosition = cam.WorldToScreenPoint(world);
            Input.PressMouse();
            Input.ReleaseMouse();
            Engine.Frame();
        }
        Assert.Equal(new[] { "Cube (UnityEngine.Collider)", "Null" }, LogLines());
    }

    [Fact]
    public void P15_UpdateReturn_logs_fewer_lines_while_G_or_Space_is_held()
    {
        Fresh();
        Add<test_update_return>("Returner");
        Engine.Frame();
        // With no key held all three lines are logged. Holding G drops the last one, and holding
        // Space leaves only that last one.
        Assert.Equal(new[] { "666666666666666", "2222222", "aaaaaaaaaaaaaaa" }, LogLines());
        foreach (var (key, lines) in new[] { (KeyCode.G, new[] { "666666666666666", "2222222" }), (KeyCode.Space, new[] { "aaaaaaaaaaaaaaa" }) })
        {
            // Fresh inside the loop clears the log so that each key's lines are compared on their
            // own.
            Fresh();
            Add<test_update_return>("Returner");
            Input.PressKey(key);
            Engine.Frame();
            Assert.Equal(lines, LogLines());
        }
    }

    [Fact]
    public void P16_WhileLoop_logs_1_to_3_each_frame()
    {
        Fresh();
        Add<test_while_loop>("Looper");
        Engine.Run(1);
        string[] lines = LogLines();
        // One second of frames yields 50 lines, each one of 1, 2 or 3, with all three values
        // present.
        Assert.Equal(50, lines.Length);
        Assert.All(lines, l => Assert.Contains(l, new[] { "1", "2", "3" }));
        Assert.Equal(3, lines.Distinct().Count());
    }

    [Fact]
    public void G14_Destroy_removes_its_object_two_seconds_after_start()
    {
        Fresh();
        Add<Destroy>("Teleport_FX");
        // The object is checked 0.02 s before and 0.02 s after the two-second mark.
        Engine.Run(1.98f);
        Assert.NotNull(GameObject.Find("Teleport_FX"));
        Engine.Run(0.04f);
        Assert.Null(GameObject.Find("Teleport_FX"));
    }

    [Fact]
    public void G15_SetFalse_hides_its_object()
    {
        Fresh();
        active_SetFalse hider = Add<active_SetFalse>("Tip");
        Engine.Frame();
        hider.setFalse();
        Assert.False(hider.gameObject.activeSelf);
        // GameObject.Find skips inactive objects, so it returns null once the object is hidden.
        Assert.Null(GameObject.Find("Tip"));
    }

    [Fact]
    public void G16_HpSlider_drains_to_zero_and_stops()
    {
        Fresh();
        Hp_slider bar = Add<Hp_slider>("Bar");
        bar.PatineceHp_slider = Make("Slider").AddComponent<Slider>();
        Engine.Run(1);
        // After one second the slider shows 0.95, a drain of 0.05 a second, so about 20 more
        // seconds reach zero.
        Assert.Equal(0.95f, bar.PatineceHp_slider.value, 3);
        Engine.Run(20);
        float stopped = bar.Patinece_HP;
        Engine.Run(1);
        // Draining stops at the first step that reaches zero or below, overshooting by less than
        // 0.1, and HP then stays put. The message is logged exactly once.
        Assert.True(stopped <= 0 && stopped > -0.1f);
        Assert.Equal(stopped, bar.Patinece_HP);
        Assert.Equal(new[] { "gameover" }, LogLines());
    }
}
