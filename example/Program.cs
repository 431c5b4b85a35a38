using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host: starts the game at scene 0, reads one command a line from standard input and prints
/// one line of what the screen shows after each.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        Console.WriteLine(Screen());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Command(line));
            }
        }
    }

    /// <summary>
    /// wait S, key NAME, click NAME, click X Y, axis NAME V, button skill|zoom_in|zoom_out.
    /// Returns the screen line, or what was wrong with the command.
    /// </summary>
    public static string Command(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = string.Join(" ", words, 1, words.Length - 1);
        float number;
        if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            Engine.Run(number);
        }
        else if (words[0] == "key" && words.Length == 2 && Enum.TryParse(words[1], true, out KeyCode key))
        {
            Input.PressKey(key);
            Engine.Frame();
            Input.ReleaseKey(key);
        }
        else if (words[0] == "click" && words.Length == 3 && float.TryParse(words[1], out float x) && float.TryParse(words[2], out float y))
        {
            Click(new Vector3(x, y, 0));
        }
        else if (words[0] == "click" && words.Length > 1)
        {
            GameObject target = GameObject.Find(rest);
            if (target == null || Camera.main == null)
            {
                return "no object named " + rest + " on screen";
            }
            Click(Camera.main.WorldToScreenPoint(target.transform.position));
        }
        else if (words[0] == "axis" && words.Length > 2 && float.TryParse(words[words.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number))
        {
            Input.SetAxis(string.Join(" ", words, 1, words.Length - 2), number);
            Engine.Frame();
        }
        else if (words[0] == "button" && words.Length == 2 && SceneManager.activeSceneIndex == 2 && !Button(words[1]))
        {
            return "unknown button " + words[1] + " (skill, zoom_in, zoom_out)";
        }
        else if (words[0] != "button")
        {
            return "unknown command: " + line.Trim();
        }
        return Screen();
    }

    static void Click(Vector3 screenPoint)
    {
        Input.mousePosition = screenPoint;
        Input.PressMouse();
        Input.ReleaseMouse();
        Engine.Frame();
    }

    // The on-screen buttons: the skill button is pressed for one frame, then released.
    static bool Button(string name)
    {
        camera_controller cam = Camera.main.GetComponent<camera_controller>();
        if (name == "skill")
        {
            lift_controller.Instance.UseSkill();
            Engine.Frame();
            lift_controller.Instance.UnUseSkill();
        }
        else if (name == "zoom_in")
        {
            cam.Zoom_In();
            Engine.Frame();
        }
        else if (name == "zoom_out")
        {
            cam.Zoom_Out();
            Engine.Frame();
        }
        else
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// One line of what the screen shows.
    /// </summary>
    public static string Screen()
    {
        if (SceneManager.activeSceneIndex == 0)
        {
            return "scene 0: loading";
        }
        if (SceneManager.activeSceneIndex == 1)
        {
            return "scene 1: logo, press any key";
        }
        GameManager gm = GameManager.instance;
        if (Text(gm.score_UI) == "")
        {
            return "scene 2: the game is starting";
        }
        lift_controller lift = lift_controller.Instance;
        Camera cam = Camera.main;
        List<string> passengers = new List<string>();
        foreach (string parent in new[] { "NPC_born_manager", "carriage _Scipts", "TeleportNpcParent" })
        {
            Transform t = GameObject.Find(parent).transform;
            for (int i = 0; i < t.childCount; i++)
            {
                NpcAI npc = t.GetChild(i).GetComponent<NpcAI>();
                if (npc != null)
                {
                    string where = parent == "carriage _Scipts" ? "lift" : npc.Npc_SatisFaction_UI.activeSelf ? "delivered" : npc.IsSecondMoving ? "leaving floor " + (npc.num + 2) : "floor " + (npc.num + 2);
                    passengers.Add(where + " wish " + npc.NpcWishFloorNum + " patience " + Mathf.RoundToInt(npc.Patinece_Hp));
                }
            }
        }
        return "scene 2 | score " + Text(gm.score_UI) + " | clock " + Text(gm.RoundTimeCount_UI) + " | delivered " + Text(gm.TransportCounts_UI)
            + " | lift " + Text(gm.InLiftCount_UI) + " | " + Text(gm.GoalScore_UI) + " | best " + Text(gm.BestScoreRecord_UI)
            + " | lift floor " + lift.LiftReachNum + " dest " + (lift.DestFloorNum + 1) + (lift.IsHandMoving ? "" : " (auto)")
            + " | skill " + (lift.CouldUseTeleport ? "ready" : Mathf.RoundToInt(lift.TimFillAmount_UI.GetComponent<Image>().fillAmount * 100) + "%")
            + " | camera " + cam.transform.position + " size " + cam.orthographicSize.ToString("0.##", CultureInfo.InvariantCulture)
            + (gm.win_UI.activeSelf ? " | WIN in " + Text(gm.CostTime_UI) + " s" : "") + (gm.gameover_UI.activeSelf ? " | GAME OVER" : "")
            + " | passengers: " + (passengers.Count == 0 ? "none" : string.Join("; ", passengers));
    }

    static string Text(GameObject go)
    {
        return go.GetComponent<Text>().text;
    }
}
