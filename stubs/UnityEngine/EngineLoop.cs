// Stand-in for the Unity engine's player loop: each frame, Awake for the behaviours of active
// objects not yet awake, then Start for those not yet started, then Update on every started one
// that is active in the hierarchy, then the coroutines that wait for the end of the frame. An
// exception in a message is printed and the frame goes on, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<IEnumerator> atEndOfFrame = new List<IEnumerator>();

        /// <summary>The objects that have no parent, in the order they were made.</summary>
        public static IEnumerable<GameObject> RootObjects
        {
            get { return GameObject.all.Where(g => g.transform.parent == null).ToList(); }
        }

        private static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => !b.awoken))
            {
                behaviour.awoken = true;
                SendMessage(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => b.awoken && !b.started))
            {
                behaviour.started = true;
                SendMessage(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours().Where(b => b.started))
            {
                if (behaviour.gameObject.activeInHierarchy)
                {
                    SendMessage(behaviour, "Update");
                }
            }
            List<IEnumerator> waiting = new List<IEnumerator>(atEndOfFrame);
            atEndOfFrame.Clear();
            waiting.ForEach(Resume);
            Input.backKeyDown = false;
        }

        /// <summary>Runs a coroutine to its next yield; one that yields WaitForEndOfFrame goes on at this frame's end.</summary>
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext() && routine.Current is WaitForEndOfFrame)
            {
                atEndOfFrame.Add(routine);
            }
        }

        /// <summary>Runs frames of frameTime seconds until seconds have passed.</summary>
        public static void Run(float seconds, float frameTime)
        {
            for (float t = 0; t < seconds - frameTime / 2; t += frameTime)
            {
                RunFrame(frameTime);
            }
        }

        /// <summary>The device's back key is down during the next frame.</summary>
        public static void PressBackKey()
        {
            Input.backKeyDown = true;
        }

        public static void Quit()
        {
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                SendMessage(behaviour, "OnApplicationQuit");
            }
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            return GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        private static void SendMessage(MonoBehaviour behaviour, string message)
        {
            var key = (behaviour.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                method = key.Item1.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }
    }
}
