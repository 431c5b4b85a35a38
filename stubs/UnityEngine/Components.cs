// Stand-in for the Unity engine (not the engine itself): animator, sound, sprite, log and
// PlayerPrefs. There is no drawing or sound device: each keeps what was set.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class Animator : Component
    {
        public List<string> triggers = new List<string>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public string state;

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool v) && v;
        }

        public void Play(string stateName)
        {
            state = stateName;
        }
    }

    // Plays from Play until the clip's length has passed (or for ever when it loops) or Stop.
    public class AudioSource : Component
    {
        public float clipLength = 1;
        public bool loop;
        bool playing;
        double startedAt;

        public bool isPlaying
        {
            get { return playing && (loop || Engine.realTime - startedAt < clipLength); }
        }

        public void Play()
        {
            playing = true;
            startedAt = Engine.realTime;
        }

        public void Stop()
        {
            playing = false;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    // Writes to standard error, the player log.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message == null ? "Null" : message is bool b ? (b ? "True" : "False") : message.ToString());
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    // Kept in a file, so that values survive a restart of the program.
    public static class PlayerPrefs
    {
        static string filePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, int> values;

        // Host: points PlayerPrefs at another file, read afresh.
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                values = null;
            }
        }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, int>();
                    if (File.Exists(filePath))
                    {
                        foreach (string line in File.ReadAllLines(filePath))
                        {
                            int eq = line.LastIndexOf('=');
                            values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out int v) ? v : 0;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        static void Save()
        {
            List<string> lines = new List<string>();
            foreach (var pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            File.WriteAllLines(filePath, lines);
        }
    }
}
