// A stand-in for the Unity engine: the host's side of it, that is the scenes by build index, the loaded scene's objects and the frame step.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>
        /// By build index, each an action that builds that scene's objects.
        /// </summary>
        public static readonly List<Action> Scenes = new List<Action>();
        /// <summary>
        /// The loaded scene's objects, in the order they were created.
        /// </summary>
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static int ActiveScene = -1;
        internal static KeyCode? KeyDown;

        internal static void Load(int sceneBuildIndex)
        {
            Objects.Clear();
            Behaviours.Clear();
            ActiveScene = sceneBuildIndex;
            Scenes[sceneBuildIndex]();
        }

        /// <summary>
        /// Runs one frame of 1/60 s, with the given key down during it.
        /// </summary>
        public static void Frame(KeyCode? key = null)
        {
            Time.deltaTime = 1f / 60;
            KeyDown = key;
            Pass("Awake", 0);
            Pass("Start", 1);
            Pass("Update", 2);
            KeyDown = null;
        }

        static void Pass(string message, int stage)
        {
            for (int i = 0; i < Behaviours.Count; i++)
            {
                MonoBehaviour behaviour = Behaviours[i];
                if (behaviour.Stage == stage && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Stage = Math.Min(stage + 1, 2);
                    Call(behaviour, message);
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(behaviour, null);
        }
    }
}
