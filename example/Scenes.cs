using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the game's three scenes in code, as the editor would hold them: objects, components and
/// field values, no art. Floor n stands at y = 3n - 2 and the lift shaft at x = 16.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register(0, () => new GameObject("Loading").AddComponent<LoadingAndResetSave>());
        SceneManager.Register(1, () => new GameObject("Logo").AddComponent<logo_manager>());
        SceneManager.Register(2, BuildGame);
    }

    static GameObject Make(string name, Transform parent, float x, float y, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static GameObject Box(GameObject go, float width, float height)
    {
        go.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        return go;
    }

    static AudioSource Sound(string name, Transform parent, bool loop = false)
    {
        AudioSource sound = Make(name, parent, 0, 0).AddComponent<AudioSource>();
        sound.loop = loop;
        return sound;
    }

    static GameObject Label(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, 0, 0, active);
        go.AddComponent<Text>();
        return go;
    }

    static void BuildGame()
    {
        Transform canvas = Make("Canvas", null, 0, 0).transform;
        GameObject cam = Make("Main Camera", null, 10, 4);
        cam.transform.position = new Vector3(10, 4, -10);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<camera_controller>();

        Transform[] floors = new Transform[7], teleports = new Transform[7], waits = new Transform[6], exits = new Transform[6];
        GameObject[] tips = new GameObject[7], hitFxs = new GameObject[7], movingFxs = new GameObject[7], doors = new GameObject[18];
        GameObject lift = Make("lift", null, 16, 1);
        Animator safeDoor1 = Make("safeDoor_1", null, 2, 1).AddComponent<Animator>();
        for (int n = 1; n <= 7; n++)
        {
            float y = 3 * n - 2;
            // The floor buttons are 3D colliders under the camera, so they stay on screen.
            GameObject button = Make("level" + n + "_logo", cam.transform, 0, 0);
            button.transform.localPosition = new Vector3(-5.5f, n - 4, 10);
            button.AddComponent<Collider>().size = new Vector3(0.8f, 0.8f, 0.2f);
            hitFxs[n - 1] = Make("HitFloorFx_" + n, button.transform, 0, 0, false);
            Box(Make("floor_Trigger_00" + n, null, 9, y), 16, 2.8f);
            floors[n - 1] = Make("Floor_" + n, null, 16, y).transform;
            teleports[n - 1] = Make("Teleport_position_" + n, null, 14, y).transform;
            movingFxs[n - 1] = Make("floor_moving_fx_" + n, lift.transform, 16, 1, false);
            tips[n - 1] = Make("PriorityColorTip_" + n, canvas, 0, 0);
            tips[n - 1].AddComponent<Image>();
            if (n == 1)
            {
                continue;
            }
            // Floors 2 to 7: three doors, the waiting point beside the shaft with its queue, and
            // the exit at the far end with its safe door.
            for (int d = 0; d < 3; d++)
            {
                doors[(n - 2) * 3 + d] = Make("NpcBorn_door_" + n + "_" + (d + 1), null, 4 + 3 * d, y + 0.1f);
                doors[(n - 2) * 3 + d].AddComponent<Animator>();
            }
            waits[n - 2] = Make("WaitingPoint_" + n, null, 15, y).transform;
            exits[n - 2] = Make("ExitPoint_" + n, null, 2, y).transform;
            Box(Make("Floor_ArrangeQueue_" + n, null, 15, y), 0.5f, 1).AddComponent<Floor_ArrangeQueue>();
            GameObject safeDoor = Box(Make("safeDoor_" + n, null, 2, y), 1, 2);
            safeDoor.AddComponent<Animator>();
            safeDoor.AddComponent<safeDoor_openAndClose>().Floor1_safeDoor = safeDoor1;
        }

        GameObject teleportFx = Engine.Prefab(new GameObject("Teleport_FX"));
        teleportFx.AddComponent<Destroy>();

        GameManager gm = new GameObject("GameManager").AddComponent<GameManager>();
        gm.GoalScore = 1000;
        gm.PriorityColorTips = tips;
        gm.Teleport_position = teleports;
        gm.TeleportNpcParent = Make("TeleportNpcParent", null, 0, 0).transform;
        gm.score_UI = Label("score_UI", canvas);
        gm.TransportCounts_UI = Label("TransportCounts_UI", canvas);
        gm.RoundTimeCount_UI = Label("RoundTimeCount_UI", canvas);
        gm.InLiftCount_UI = Label("InLiftCount_UI", canvas);
        gm.ReduceScore_UI = Label("ReduceScore_UI", canvas, false);
        gm.AddScore_UI = Label("AddScore_UI", canvas, false);
        gm.GoalScore_UI = Label("GoalScore_UI", canvas);
        gm.BestScoreRecord_UI = Label("BestScoreRecord_UI", canvas);
        gm.win_UI = Make("win_UI", canvas, 0, 0, false);
        gm.gameover_UI = Make("gameover_UI", canvas, 0, 0, false);
        gm.CostTime_UI = Label("CostTime_UI", canvas, false);
        gm.BestScoreRecord2_UI = Label("BestScoreRecord2_UI", gm.gameover_UI.transform);
        gm.EasyTouch_UI_part = Make("EasyTouch_UI_part", canvas, 0, 0);

        lift.AddComponent<Rigidbody2D>();
        Box(lift, 0.2f, 0.2f);
        Make("carriage _Scipts", lift.transform, 16, 1);
        GameObject liftTrigger = Box(Make("LiftTrigger", lift.transform, 16, 1), 2.4f, 1);
        liftTrigger.tag = "lift";
        liftTrigger.AddComponent<Animator>();
        liftTrigger.AddComponent<LiftTriggerClip>();
        lift_controller lc = lift.AddComponent<lift_controller>();
        lc.Floors = floors;
        lc.liftSpeed = 0.1f;
        lc.VarTimeAT = 5;
        lc.VarTimeWaitAT = 2;
        lc.moving_fx = Make("moving_fx", lift.transform, 16, 1, false);
        lc.AutoMoving_Fx = Make("AutoMoving_Fx", lift.transform, 16, 1);
        lc.Teleport_FX = teleportFx;
        lc.floor_moving_fxs = movingFxs;
        lc.HitFloorFxs = hitFxs;
        lc.liftDoor_animatior = Make("liftDoor", lift.transform, 16, 1).AddComponent<Animator>();
        lc.LiftTrigger_animator = liftTrigger.GetComponent<Animator>();
        lc.Sound_LiftReach = Sound("Sound_LiftReach", lift.transform);
        lc.Sound_LiftMoving = Sound("Sound_LiftMoving", lift.transform, true);
        lc.Sound_PressFloorNum = Sound("Sound_PressFloorNum", lift.transform);
        lc.TimFillAmount_UI = Make("TimFillAmount_UI", canvas, 0, 0);
        lc.TimFillAmount_UI.AddComponent<Image>();
        lc.PressKey_TipShow_UI = Make("PressKey_TipShow_UI", canvas, 0, 0);
        lc.NewPlayer_Guide = Make("NewPlayer_Guide", canvas, 0, 0);
        lc.UseSkillTip = Make("UseSkillTip", canvas, 0, 0).AddComponent<Animator>();

        NpcBorn_manager born = Make("NPC_born_manager", null, 0, 0).AddComponent<NpcBorn_manager>();
        born.NpcBorn_doors = doors;
        born.timeValBornNpc = 6;
        born.SoundClip_OpenDoor = Sound("SoundClip_OpenDoor", born.transform);
        born.SoundClip_CloseDoor = Sound("SoundClip_CloseDoor", born.transform);
        born.Npcs = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            born.Npcs[i] = NpcPrefab("NPC_" + (i + 1), waits, exits, teleportFx);
        }
    }

    // A passenger template, kept out of the running scene.
    static GameObject NpcPrefab(string name, Transform[] waits, Transform[] exits, GameObject teleportFx)
    {
        GameObject npc = Engine.Prefab(Box(new GameObject(name), 0.6f, 1.7f));
        npc.tag = "NPC";
        npc.AddComponent<Rigidbody2D>();
        npc.AddComponent<Animator>();
        NpcAI ai = npc.AddComponent<NpcAI>();
        ai.NpcHasBeTaken = false;
        ai.NpcMoveSpeed = 0.05f;
        ai.goal_positionA = waits;
        ai.goal_positionB = exits;
        ai.Teleport_FX = teleportFx;
        ai.tempPosition = Make("tempPosition", npc.transform, 0, 0).transform;
        ai.PatineceHp_slider = Make("PatineceHp_slider", npc.transform, 0, 1);
        ai.PatineceHp_slider.AddComponent<Slider>();
        ai.PatienceRound_UI = Make("PatienceRound_UI", npc.transform, 0, 1);
        ai.PatienceRound_UI.AddComponent<Image>();
        ai.childPic = Make("childPic", npc.transform, 0, 0);
        ai.childPic.AddComponent<SpriteRenderer>();
        ai.UI_WishNum = Label("UI_WishNum", npc.transform);
        ai.Npc_Angery_UI = Make("Npc_Angery_UI", npc.transform, 0, 1, false);
        ai.Npc_SatisFaction_UI = Make("Npc_SatisFaction_UI", npc.transform, 0, 1, false);
        ai.sound_satisfy = Sound("sound_satisfy", npc.transform);
        ai.sound_angery = Sound("sound_angery", npc.transform);
        ai.LiftCount_Add_Sound = Sound("LiftCount_Add_Sound", npc.transform);
        return npc;
    }
}

/// <summary>
/// Plays the lift trigger's "taking" clip, art that the project lacks, plainly: while the
/// Animator's bool "taking" is true the trigger's collider switches on and off every 0.5 s, so the
/// waiting passengers are touched again once the door is open; off while it is false.
/// </summary>
public class LiftTriggerClip : MonoBehaviour
{
    private float timer;

    void Update()
    {
        BoxCollider2D box = GetComponent<BoxCollider2D>();
        if (!GetComponent<Animator>().GetBool("taking"))
        {
            box.enabled = false;
            timer = 0;
            return;
        }
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            box.enabled = !box.enabled;
            timer = 0.5f;
        }
    }
}
