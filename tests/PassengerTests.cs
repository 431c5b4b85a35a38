/*
 * Follows passengers through the game scene: spawning at a door, waiting in a floor queue,
 * boarding the lift, delivery, running out of patience, the teleport skill and safe doors. The
 * helpers share the scene set up by Game: FirstPassenger returns a passenger ready to be taken,
 * Board needs such a passenger, and Spawn adds one directly at a chosen point. Clicks go through
 * Program.Command with a one-based level button name. In these tests the score starts at 500, so
 * one lost passenger leaves 400 and a three-delivery prize brings it to 1000.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>
/// Jobs G5 to G10 and G13: passengers in the example's game scene.
/// </summary>
public class PassengerTests
{
    // A click on a floor button; only the first passenger spawned is let out.
    static void Click(int floor)
    {
        Program.Command("click level" + floor + "_logo");
        NpcBorn_manager.instance.CouldBornNpc = false;
    }

    static NpcAI FirstPassenger()
    {
        Game();
        Click(1);
        Engine.Run(1.6f);
        // Children 0 and 1 of the spawn manager exist before any passenger, so index 2 is the
        // first one spawned.
        NpcAI npc = GameObject.Find("NPC_born_manager").transform.GetChild(2).GetComponent<NpcAI>();
        // The passenger may need up to 10 s to walk to its waiting point before it can be taken.
        Assert.True(RunUntil(() => npc.CouldBeTaken, 10));
        return npc;
    }

    static void Board(NpcAI npc)
    {
        // A passenger at door num is picked up through button num + 2; boarding may take up to 12
        // s.
        Click(npc.num + 2);
        Assert.True(RunUntil(() => GameManager.InLiftCount == 1, 12));
    }

    static NpcAI Spawn(float x, float y)
    {
        NpcBorn_manager born = NpcBorn_manager.instance;
        // Copies the first passenger prefab under the spawn manager, so it joins the same child
        // list that FirstPassenger indexes.
        return Object.Instantiate(born.Npcs[0], new Vector3(x, y, 0), Quaternion.identity, born.transform).GetComponent<NpcAI>();
    }

    [Fact]
    public void G5_The_teleport_skill_fills_then_space_even_on_a_frame_without_a_physics_step_delivers_the_passengers_in_the_lift()
    {
        NpcAI npc = FirstPassenger();
        Board(npc);
        lift_controller lift = lift_controller.Instance;
        Assert.False(lift.PressKey_TipShow_UI.activeSelf);
        float fill = lift.TimFillAmount_UI.GetComponent<Image>().fillAmount;
        // While the teleport timer fills, its fill lies strictly between empty and full; 0.2 to
        // 0.99 is the window checked.
        Assert.InRange(fill, 0.2f, 0.99f);
        Assert.True(RunUntil(() => lift.CouldUseTeleport, 20));
        Engine.Frame();
        Assert.True(lift.PressKey_TipShow_UI.activeSelf);
        Assert.Equal("CouldUseSkill", lift.UseSkillTip.state);
        int wish = npc.NpcWishFloorNum, score = GameManager.Score;

        // At time scale 0.5 Space lands on a frame without a physics step: the skill is still
        // ready right after the command and is used on the next frame, which resets
        // TeleportVarTime to 20 and adds Teleport_FX as the lift's last child.
        Time.timeScale = 0.5f;
        Program.Command("key Space");
        Assert.True(lift.CouldUseTeleport);
        Engine.Frame();
        Time.timeScale = 1;
        Assert.False(lift.CouldUseTeleport);
        Assert.Equal(20, lift.TeleportVarTime, 1);
        Assert.Equal("Teleport_FX", lift.transform.GetChild(lift.transform.childCount - 1).name);
        // 1.3 s later the passenger is hidden and placed at Teleport_position[wish - 1], wishes
        // being one-based; the delivery then counts once and adds its rounded patience to the
        // score.
        Engine.Run(1.3f);
        Assert.False(npc.childPic.activeSelf);
        Near(GameManager.instance.Teleport_position[wish - 1].position, npc.transform.position);
        Assert.True(RunUntil(() => GameManager.TransportCounts == 1, 6));
        Assert.Equal(0, GameManager.InLiftCount);
        Assert.Equal(score + Mathf.RoundToInt(npc.Patinece_Hp), GameManager.Score);
    }

    [Fact]
    public void G6_A_door_opens_and_an_npc_appears_below_it_every_interval()
    {
        Game();
        NpcBorn_manager born = NpcBorn_manager.instance;
        Program.Command("click level1_logo");
        // The door used is the one at born.num; its animator gets open_door at the click, and the
        // passenger appears between 1.48 s and 1.52 s as child 2, 0.1 below the door.
        GameObject door = born.NpcBorn_doors[born.num];
        Animator doorAnimator = door.GetComponent<Animator>();
        Assert.Equal(new[] { "open_door" }, doorAnimator.triggers);
        Assert.True(born.SoundClip_OpenDoor.isPlaying);
        Engine.Run(1.48f);
        Assert.Equal(2, born.transform.childCount);
        Engine.Run(0.04f);
        Assert.Equal(new[] { "open_door", "close_door" }, doorAnimator.triggers);
        Transform npc = born.transform.GetChild(2);
        Assert.NotNull(npc.GetComponent<NpcAI>());
        Assert.Equal(door.transform.position.x, npc.position.x, 1);
        Assert.Equal(door.transform.position.y - 0.1f, npc.position.y, 1);
        // 6.1 s later two more have appeared, making four children.
        Engine.Run(6.1f);
        Assert.Equal(4, born.transform.childCount);
    }

    [Fact]
    public void G7_A_passenger_waits_boards_and_is_delivered_at_its_wish_floor_for_its_patience()
    {
        NpcAI npc = FirstPassenger();
        // The waiting passenger stands at its goal_positionA point and wishes for a floor other
        // than its own, num + 2.
        Near(npc.goal_positionA[npc.num].position, npc.transform.position);
        Assert.NotEqual(npc.num + 2, npc.NpcWishFloorNum);
        Assert.Equal(npc.NpcWishFloorNum.ToString(), npc.UI_WishNum.GetComponent<Text>().text);
        Engine.Run(1);
        Assert.True(npc.Patinece_Hp < 100);
        // The patience ring shows Patinece_Hp over 100: at 80 it is 0.8.
        Assert.Equal(npc.Patinece_Hp / 100, npc.PatienceRound_UI.GetComponent<Image>().fillAmount, 3);

        Board(npc);
        Assert.Equal("carriage _Scipts", npc.transform.parent.name);
        Assert.Contains(npc.gameObject, GameManager.instance.InLiftNpcs);
        // Points are the patience at boarding, rounded, so 73.6 gives 74; the score and the +74
        // label both use that value.
        int score = GameManager.Score, points = Mathf.RoundToInt(npc.Patinece_Hp);
        Click(npc.NpcWishFloorNum);
        Assert.True(RunUntil(() => GameManager.InLiftCount == 0, 12));
        Assert.Equal(score + points, GameManager.Score);
        Assert.Equal("+" + points, GameManager.instance.AddScore_UI.GetComponent<Text>().text);
        // TransportCounts rises up to 2.6 s after the passenger leaves the lift and its label a
        // frame later; by then the passenger is destroyed.
        Assert.Equal(0, GameManager.TransportCounts);
        Assert.True(RunUntil(() => GameManager.TransportCounts == 1, 2.6f));
        Engine.Frame();
        Assert.Equal("1", GameManager.instance.TransportCounts_UI.GetComponent<Text>().text);
        Assert.Null(GameObject.Find(npc.name));
    }

    [Fact]
    public void G7_A_passenger_boards_only_while_the_lift_holds_no_more_than_its_limit()
    {
        NpcAI npc = FirstPassenger();
        // With six aboard the passenger does not board even after 6 s; lowering the count to 5
        // lets it board and the count returns to 6.
        GameManager.InLiftCount = 6;
        Click(npc.num + 2);
        Engine.Run(6);
        Assert.False(npc.NpcHasBeTaken);
        Assert.Equal("NPC_born_manager", npc.transform.parent.name);
        GameManager.InLiftCount = 5;
        Assert.True(RunUntil(() => GameManager.InLiftCount == 6, 3));
        Assert.Equal("carriage _Scipts", npc.transform.parent.name);
    }

    [Fact]
    public void G8_A_passenger_out_of_patience_costs_100_once_and_walks_off()
    {
        NpcAI npc = FirstPassenger();
        GameManager gm = GameManager.instance;
        // Up to eight rounds of 3 s wait for patience to run out, with a click on floor 1 between
        // rounds.
        for (int i = 0; i < 8 && !RunUntil(() => npc.Patinece_Hp <= 0, 3); i++)
        {
            Click(1);
        }
        // The loss is 100 from the starting 500, and the score is still 400 after the passenger
        // has walked off and been removed, so it is charged once.
        Assert.Equal(400, GameManager.Score);
        Assert.True(gm.ReduceScore_UI.activeSelf);
        Assert.Equal("-100", gm.ReduceScore_UI.GetComponent<Text>().text);
        Assert.True(npc.Npc_Angery_UI.activeSelf);
        Assert.True(RunUntil(() => GameObject.Find("NPC_born_manager").transform.childCount == 2, 10));
        Assert.Equal(400, GameManager.Score);
        Assert.Equal(0, GameManager.TransportCounts);
    }

    [Fact]
    public void G9_Passengers_line_up_at_the_waiting_point_and_step_forward_when_the_front_boards()
    {
        Game();
        // Spawned on the floor of queue 3, the passenger at x 10 reaches the line first; slots run
        // from x 15 down one unit each, so the second waits at 14.
        NpcAI first = Spawn(10, 7), second = Spawn(7, 7);
        Floor_ArrangeQueue queue = GameObject.Find("Floor_ArrangeQueue_3").GetComponent<Floor_ArrangeQueue>();
        Assert.True(RunUntil(() => queue.WaitingBeTakens.Count == 2, 8));
        Assert.Same(first.gameObject, queue.WaitingBeTakens[0]);
        Near(new Vector3(14, 7, 0), second.transform.position);

        Click(3);
        Assert.True(RunUntil(() => first.NpcHasBeTaken, 10));
        Engine.Frame();
        Assert.Equal(new[] { second.gameObject }, queue.WaitingBeTakens);
        // After the front passenger boards, the second steps forward between 0.6 s and 0.66 s
        // later.
        Engine.Run(0.6f);
        Near(new Vector3(14, 7, 0), second.transform.position);
        Engine.Run(0.06f);
        Near(new Vector3(15, 7, 0), second.transform.position);
    }

    [Fact]
    public void G9_A_passenger_who_joins_while_the_queue_steps_forward_stands_behind()
    {
        Game();
        NpcAI first = Spawn(10, 7), second = Spawn(7, 7);
        Floor_ArrangeQueue queue = GameObject.Find("Floor_ArrangeQueue_3").GetComponent<Floor_ArrangeQueue>();
        Assert.True(RunUntil(() => queue.WaitingBeTakens.Count == 2, 8));
        // Zero patience removes the front passenger within 0.1 s; a passenger spawned at the front
        // slot, x 15, while the second steps up still takes the slot behind, x 14.
        first.Patinece_Hp = 0;
        Assert.True(RunUntil(() => queue.WaitingBeTakens.Count == 1, 0.1f));
        NpcAI third = Spawn(15, 7);
        Assert.True(RunUntil(() => queue.WaitingBeTakens.Count == 2, 0.5f));
        Engine.Run(0.7f);
        Near(new Vector3(15, 7, 0), second.transform.position);
        Near(new Vector3(14, 7, 0), third.transform.position);
    }

    [Fact]
    public void G9_A_queue_holds_ten_and_the_eleventh_keeps_waiting()
    {
        Game();
        List<NpcAI> npcs = new List<NpcAI>();
        for (int i = 0; i < 11; i++)
        {
            npcs.Add(Spawn(10, 7));
        }
        Floor_ArrangeQueue queue = GameObject.Find("Floor_ArrangeQueue_3").GetComponent<Floor_ArrangeQueue>();
        // Ten slots fill from x 15 down to x 6; the eleventh passenger is the only one still
        // isWaiting.
        Engine.Run(4);
        Assert.Equal(10, queue.WaitingBeTakens.Count);
        Near(new Vector3(6, 7, 0), queue.WaitingBeTakens[9].transform.position);
        Assert.Single(npcs, n => n.isWaiting);
    }

    [Fact]
    public void G10_The_hud_shows_clock_load_and_best_and_colours_the_wished_floors()
    {
        Game();
        GameManager gm = GameManager.instance;
        Engine.Run(0.5f);
        // After 0.5 s the clock reads 23:59.
        Assert.Equal("23:59", gm.RoundTimeCount_UI.GetComponent<Text>().text);
        Assert.Equal("Target:1000", gm.GoalScore_UI.GetComponent<Text>().text);
        // The best record follows a higher score, 700, and keeps it when the score drops to 600;
        // both labels show that record.
        GameManager.Score = 700;
        Engine.Frame();
        Assert.Equal(700, PlayerPrefs.GetInt("BestScoreRecord"));
        Assert.Equal("700", gm.BestScoreRecord2_UI.GetComponent<Text>().text);
        GameManager.Score = 600;
        Engine.Frame();
        Assert.Equal("700", gm.BestScoreRecord_UI.GetComponent<Text>().text);

        // Wishes 2, 2, 2, 5, 6 and 6 fill the lift to six, so the count label turns red; tip wish
        // - 1 is tinted for each wished floor, with red 0.463 for floor 2, 0.91 for floor 5 and
        // 0.84 for floor 6, while the rest stay 0.5.
        foreach (int wish in new[] { 2, 2, 2, 5, 6, 6 })
        {
            NpcAI npc = Spawn(40, 40);
            npc.NpcWishFloorNum = wish;
            gm.InLiftNpcs.Add(npc.gameObject);
        }
        GameManager.InLiftCount = 6;
        Engine.Frame();
        Assert.Equal("6/6", gm.InLiftCount_UI.GetComponent<Text>().text);
        Assert.Equal(new Color(1, 0, 0, 1), gm.InLiftCount_UI.GetComponent<Text>().color);
        List<float> reds = new List<float>();
        foreach (GameObject tip in gm.PriorityColorTips)
        {
            reds.Add((float)System.Math.Round(tip.GetComponent<Image>().color.r, 3));
        }
        Assert.Equal(new[] { 0.5f, 0.463f, 0.5f, 0.5f, 0.91f, 0.84f, 0.5f }, reds);
    }

    [Fact]
    public void G10_Three_deliveries_within_a_second_add_the_prize_and_fewer_add_nothing()
    {
        Game();
        GameManager gm = GameManager.instance;
        gm.IsStartToSentNPC = true;
        // Two deliveries within a second add nothing, and tempCount is cleared after 1.1 s; three
        // deliveries 0.4 s apart add 500 and clear it too.
        gm.tempCount = 2;
        Engine.Run(1.1f);
        Assert.Equal(500, GameManager.Score);
        Assert.Equal(0, gm.tempCount);

        for (int i = 0; i < 3; i++)
        {
            gm.IsStartToSentNPC = true;
            gm.tempCount += 1;
            Engine.Run(0.4f);
        }
        Assert.Equal(1000, GameManager.Score);
        Assert.Equal(0, gm.tempCount);
    }

    [Fact]
    public void G13_An_npc_entering_a_safe_door_opens_it_then_the_floor_1_door()
    {
        Game();
        safeDoor_openAndClose door = GameObject.Find("safeDoor_4").GetComponent<safeDoor_openAndClose>();
        // A passenger spawned at (2, 10) enters safeDoor_4: it opens at once and closes a second
        // later; five seconds on, the floor 1 door opens, then closes after another second.
        Spawn(2, 10);
        Engine.Frame();
        Assert.Equal(new[] { "open_door" }, door.GetComponent<Animator>().triggers);
        Engine.Run(1);
        Assert.Equal(new[] { "open_door", "close_door" }, door.GetComponent<Animator>().triggers);
        Assert.Empty(door.Floor1_safeDoor.triggers);
        Engine.Run(5);
        Assert.Equal(new[] { "open_door" }, door.Floor1_safeDoor.triggers);
        Engine.Run(1);
        Assert.Equal(new[] { "open_door", "close_door" }, door.Floor1_safeDoor.triggers);
    }
}
