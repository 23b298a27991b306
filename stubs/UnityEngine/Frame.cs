// Stand-in for the Unity engine's player loop: the host steps frames through Frame.Step.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Frame
    {
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>One frame: time advances, then Start, Update, coroutines, end of frame, destruction.</summary>
        public static void Step(float deltaTime = 1f / 30f)
        {
            Application.isPlaying = true;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            List<Behaviour> behaviours = ActiveBehaviours();
            foreach (Behaviour b in behaviours)
            {
                if (!b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    b.started = true;
                    Lifecycle.Call(b, "Start");
                }
            }
            // Only Update is sent during the step. Unlike the engine's player loop, no FixedUpdate
            // or LateUpdate message is ever called.
            RunLive(behaviours, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            coroutines.RemoveAll(c => !c.Alive);
            while (pendingDestroy.Count > 0)
            {
                Object obj = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                Object.DestroyImmediate(obj);
            }
        }

        /// <summary>Steps frames until the given number of seconds has passed.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 30f)
        {
            for (float t = 0f; t < seconds; t += deltaTime)
            {
                Step(deltaTime);
            }
        }

        /// <summary>Destroys every object and clears time, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.transform.parent == null)
                {
                    Lifecycle.Destroy(go);
                }
            }
            coroutines.Clear();
            pendingDestroy.Clear();
            Time.time = 0f;
            Time.frameCount = 0;
        }

        static List<Behaviour> ActiveBehaviours()
        {
            var list = new List<Behaviour>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is Behaviour b)
                        {
                            list.Add(b);
                        }
                    }
                }
            }
            return list;
        }

        static void RunLive(List<Behaviour> behaviours, string message)
        {
            foreach (Behaviour b in behaviours)
            {
                if (b.started && b.isActiveAndEnabled && !b.destroyed)
                {
                    Lifecycle.Call(b, message);
                }
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.Ready(endOfFrame))
                {
                    co.Advance();
                }
            }
        }
    }
}
