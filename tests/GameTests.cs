/*
 * Checks the example's scenes by building one, advancing time with Engine.Run and Engine.Frame,
 * and feeding input as text through Program.Command. Each test then asserts on the public state of
 * the lift, the game manager, the camera, Time.timeScale and SceneManager.activeSceneIndex. Static
 * values such as Time.timeScale, PlayerPrefs and GameManager.Score persist between steps, so tests
 * that loop start each pass again with Fresh or Game. Most durations are picked to fall just
 * before and just after a threshold, so a change in a script's wait moves these asserts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static World;

/// <summary>
/// Jobs G1 to G4, G11 and G12: the scenes as the example builds them, driven by its commands.
/// </summary>
public class GameTests
{
    [Fact]
    public void G1_Loading_resets_time_scale_and_best_score_then_loads_the_logo_after_a_second()
    {
        Fresh();
        Scenes.Register();
        // A non-zero best score and a zero time scale are set first so that loading scene 0
        // visibly resets them to 0 and 1.
        PlayerPrefs.SetInt("BestScoreRecord", 900);
        Time.timeScale = 0;
        SceneManager.LoadScene(0);
        // One frame applies the pending load, because LoadScene only records the index.
        Engine.Frame();
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0, PlayerPrefs.GetInt("BestScoreRecord"));
        // 0.96 s and then 0.04 s bracket the one-second wait: scene 0 is still active after the
        // first run and scene 1 after the second.
        Engine.Run(0.96f);
        Assert.Equal(0, SceneManager.activeSceneIndex);
        Engine.Run(0.04f);
        Assert.Equal(1, SceneManager.activeSceneIndex);
    }

    [Fact]
    public void G2_Logo_loads_the_game_on_any_key_or_mouse_button()
    {
        // Each command gets a fresh scene, so the first pass's load of scene 2 does not carry into
        // the second pass.
        foreach (string command in new[] { "key A", "click 10 10" })
        {
            Fresh();
            Scenes.Register();
            Time.timeScale = 0;
            SceneManager.LoadScene(1);
            // After a second the logo scene has restored the time scale to 1 from the 0 set above.
            Engine.Run(1);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, SceneManager.activeSceneIndex);
            Program.Command(command);
            Assert.Equal(2, SceneManager.activeSceneIndex);
        }
    }

    [Fact]
    public void G3_A_floor_button_brings_the_lift_to_that_floor_and_a_click_while_moving_keeps_the_destination()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        Engine.Run(2);
        Assert.Equal(1, lift.LiftReachNum);
        // Button labels are one-based and DestFloorNum is zero-based, so level4_logo gives 3.
        Program.Command("click level4_logo");
        Assert.Equal(3, lift.DestFloorNum);
        Assert.True(lift.Sound_PressFloorNum.isPlaying);
        Assert.True(lift.HitFloorFxs[3].activeSelf);
        Assert.False(lift.NewPlayer_Guide.activeSelf);
        Assert.True(NpcBorn_manager.instance.CouldBornNpc);
        Assert.Contains("close_liftdoor", lift.liftDoor_animatior.triggers);
        // After 1.4 s the lift still stands at its start point (16, 1, 0) while the door closes;
        // 0.2 s later it has left, so y is above 1, the button effect is off and LiftReachNum is 0
        // between floors.
        Engine.Run(1.4f);
        Near(new Vector3(16, 1, 0), lift.transform.position);
        Engine.Run(0.2f);
        Assert.False(lift.HitFloorFxs[3].activeSelf);
        Assert.True(lift.transform.position.y > 1);
        Assert.Equal(0, lift.LiftReachNum);

        // A second button while moving leaves DestFloorNum at 3; on arrival LiftReachNum is the
        // one-based 4, matching Floors[3].
        Program.Command("click level7_logo");
        Assert.Equal(3, lift.DestFloorNum);
        Assert.True(RunUntil(() => lift.LiftReachNum == 4, 5));
        Near(lift.Floors[3].position, lift.transform.position);
        Assert.Equal("getting4", lift.LiftState);
        Assert.True(lift.LiftDoorHasOpen);
        Assert.Equal("open_liftdoor", lift.liftDoor_animatior.triggers[lift.liftDoor_animatior.triggers.Count - 1]);
    }

    [Fact]
    public void G3_A_click_that_hits_nothing_changes_nothing()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        Engine.Run(2);
        // The screen centre (400, 300) hits no button, so destination, guide, spawning and sound
        // keep their start values.
        Program.Command("click 400 300");
        Assert.Equal(0, lift.DestFloorNum);
        Assert.True(lift.NewPlayer_Guide.activeSelf);
        Assert.False(NpcBorn_manager.instance.CouldBornNpc);
        Assert.False(lift.Sound_PressFloorNum.isPlaying);
    }

    [Fact]
    public void G3_After_a_change_the_destination_is_held_for_a_second()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        Engine.Run(2);
        Program.Command("click level4_logo");
        // A click 0.9 s after the last change is ignored and one at 1.0 s is taken, so level6_logo
        // then sets 5.
        Engine.Run(0.9f);
        Program.Command("click level6_logo");
        Assert.Equal(3, lift.DestFloorNum);
        Engine.Run(0.1f);
        Program.Command("click level6_logo");
        Assert.Equal(5, lift.DestFloorNum);
    }

    [Fact]
    public void G3_At_half_game_speed_a_click_on_a_frame_without_a_physics_step_still_counts()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        Engine.Run(2);
        Time.timeScale = 0.5f;
        // At time scale 0.5 the click is not applied during the command itself; the next
        // Engine.Frame applies it.
        Program.Command("click level4_logo");
        Assert.Equal(0, lift.DestFloorNum);
        Engine.Frame();
        Assert.Equal(3, lift.DestFloorNum);
    }

    [Fact]
    public void G5_The_skill_button_before_the_skill_is_ready_does_nothing()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        Engine.Run(1);
        float left = lift.TeleportVarTime;
        // TeleportVarTime counts down, so a smaller value after the press shows the timer kept
        // running while the skill stayed off.
        Program.Command("button skill");
        Assert.False(lift.UseSpaceKey);
        Assert.True(lift.TeleportVarTime < left);
        Assert.Null(GameObject.Find("Teleport_FX"));
    }

    [Fact]
    public void G4_Left_alone_the_lift_runs_up_to_7_and_down_at_half_speed()
    {
        Game();
        lift_controller lift = lift_controller.Instance;
        // Hand control ends between 4.9 s and 5.1 s, after which the lift moves on its own.
        Engine.Run(4.9f);
        Assert.True(lift.IsHandMoving);
        Engine.Run(0.2f);
        Assert.False(lift.IsHandMoving);
        Assert.True(lift.AutoMoving_Fx.activeSelf);
        // stops starts at 1 because the lift begins at floor 1; a floor is recorded only when
        // LiftReachNum is non-zero and differs from the last entry, and the loop ends after 8
        // stops or 3000 frames.
        List<int> stops = new List<int> { 1 };
        float step = 0;
        for (int i = 0; i < 3000 && stops.Count < 8; i++)
        {
            float y = lift.transform.position.y;
            Engine.Frame();
            // step keeps the largest change in y over one frame, which must be 0.05.
            step = System.Math.Max(step, System.Math.Abs(lift.transform.position.y - y));
            if (lift.LiftReachNum != 0 && lift.LiftReachNum != stops[stops.Count - 1])
            {
                stops.Add(lift.LiftReachNum);
            }
        }
        Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 6 }, stops);
        Assert.Equal(0.05f, step, 4);
        // A floor button hands control back: IsHandMoving is set again and the auto effect is
        // hidden.
        Program.Command("click level1_logo");
        Assert.True(lift.IsHandMoving);
        Assert.False(lift.AutoMoving_Fx.activeSelf);
    }

    [Fact]
    public void G11_Reaching_the_goal_shows_the_win_panel_pauses_and_a_key_loads_scene_0()
    {
        Game();
        GameManager gm = GameManager.instance;
        // With the goal reached at about 3 s, the cost time shows 3; the pause comes a second
        // after the win panel.
        Engine.Run(3);
        GameManager.Score = gm.GoalScore;
        Engine.Run(0.04f);
        Assert.True(gm.win_UI.activeSelf);
        Assert.True(gm.CostTime_UI.activeSelf);
        Assert.Equal("3", gm.CostTime_UI.GetComponent<Text>().text);
        Assert.Equal(1, Time.timeScale);
        Engine.Run(1);
        Assert.Equal(0, Time.timeScale);
        Program.Command("key Return");
        Assert.Equal(0, SceneManager.activeSceneIndex);
    }

    [Fact]
    public void G11_No_points_or_no_time_shows_game_over_pauses_a_second_later_and_a_key_loads_scene_1()
    {
        foreach (bool byClock in new[] { false, true })
        {
            Game();
            GameManager gm = GameManager.instance;
            if (byClock)
            {
                // By clock the round ends between 0.48 s and 0.54 s; otherwise a score of 0 ends
                // it within the next 0.06 s.
                gm.RoundTime = 0.5f;
                Engine.Run(0.48f);
                Assert.False(gm.gameover_UI.activeSelf);
            }
            else
            {
                GameManager.Score = 0;
            }
            Engine.Run(0.06f);
            Assert.True(gm.gameover_UI.activeSelf);
            Assert.False(gm.EasyTouch_UI_part.activeSelf);
            Assert.Equal(1, Time.timeScale);
            Engine.Run(1);
            Assert.Equal(0, Time.timeScale);
            Program.Command("click 10 10");
            Assert.Equal(1, SceneManager.activeSceneIndex);
        }
    }

    [Fact]
    public void G12_The_camera_pans_and_zooms_inside_its_limits_and_eases_back_outside()
    {
        Game();
        Camera cam = Camera.main;
        // Panning right for 0.98 s ends at (11, 4, -10), and scrolling for 0.98 s brings the size
        // to 4; the three buttons then leave it at 3.98.
        Program.Command("axis Horizontal 1");
        Engine.Run(0.98f);
        Program.Command("axis Horizontal 0");
        Near(new Vector3(11, 4, -10), cam.transform.position);
        Program.Command("axis Mouse ScrollWheel 1");
        Engine.Run(0.98f);
        Program.Command("axis Mouse ScrollWheel 0");
        Assert.Equal(4, cam.orthographicSize, 4);
        Program.Command("button zoom_in");
        Program.Command("button zoom_out");
        Program.Command("button zoom_out");
        Assert.Equal(3.98f, cam.orthographicSize, 4);

        // x = 12.4 lies outside the pan limit, so input is refused and x already moves back during
        // the command; a size of 11 is brought to 10 within a single frame.
        cam.transform.position = new Vector3(12.4f, 4, -10);
        Program.Command("axis Horizontal 1");
        Assert.True(cam.GetComponent<camera_controller>().CanNotControl);
        Assert.True(cam.transform.position.x < 12.4f);
        cam.orthographicSize = 11;
        Engine.Frame();
        Assert.Equal(10, cam.orthographicSize, 4);
    }
}
