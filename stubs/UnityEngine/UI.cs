// Stand-in for the Unity engine (not the engine itself): UI components and scene loading.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class Slider : Component
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static int pending = -1;

        // Host: the build index of the running scene, -1 before the first load.
        public static int activeSceneIndex { get; private set; } = -1;

        // Host: the code that builds the scene of that build index.
        public static void Register(int buildIndex, Action build)
        {
            scenes[buildIndex] = build;
        }

        // At the end of the frame, the running scene is removed and this one built.
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        internal static void ApplyPending()
        {
            if (pending < 0)
            {
                return;
            }
            int index = pending;
            pending = -1;
            Engine.ClearScene();
            activeSceneIndex = index;
            scenes[index]();
            Engine.AwakeAndStart();
        }

        internal static void Clear()
        {
            scenes.Clear();
            pending = -1;
            activeSceneIndex = -1;
        }
    }
}
