using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Extension.Utils
{
    /// <summary>
    /// Shows the screens, made from their placeholder prefabs under GUI/Interface on first show, keeps the
    /// stack of full screens for Toggle and Pop, and hands named events to the handlers that screens register.
    /// </summary>
    public static class InterfaceManager
    {
        private static readonly Dictionary<string, Action<HashParameters>> handlers = new Dictionary<string, Action<HashParameters>>();
        private static readonly Dictionary<Type, Interface> screens = new Dictionary<Type, Interface>();
        private static readonly List<Interface> stack = new List<Interface>();

        public static T GetInterface<T>() where T : Interface
        {
            Interface screen;
            if (screens.TryGetValue(typeof(T), out screen) && screen != null)
            {
                return (T)screen;
            }
            GameObject root = GameObject.Find("UIRoot");
            if (root == null)
            {
                root = new GameObject("UIRoot");
                UICamera.onNotify = HandleNotify;
            }
            screen = UnityUtils.LoadGenerate<T>("GUI/Interface/" + typeof(T).Name);
            GeneralUtils.Assert(screen != null, "No screen prefab for " + typeof(T).Name);
            screen.name = typeof(T).Name;
            screen.transform.parent = root.transform;
            screens[typeof(T)] = screen;
            return (T)screen;
        }

        public static T ShowInterface<T>(bool show) where T : Interface
        {
            T screen = GetInterface<T>();
            screen.Show(show);
            return screen;
        }

        /// <summary>
        /// Shows or hides the screen, adding the show effect that plays each time it is shown.
        /// </summary>
        public static T ShowInterface<T, TEffect>(bool show) where T : Interface where TEffect : Component
        {
            UnityUtils.AddComponent<TEffect>(GetInterface<T>().gameObject);
            return ShowInterface<T>(show);
        }

        public static bool IsInterfaceShown<T>() where T : Interface
        {
            Interface screen;
            return screens.TryGetValue(typeof(T), out screen) && screen != null && screen.gameObject.activeSelf;
        }

        /// <summary>
        /// Showing puts the screen on top of the stack in place of the one shown there; hiding takes it off
        /// and shows the one below.
        /// </summary>
        public static T ToggleInterface<T>(bool show) where T : Interface
        {
            T screen = GetInterface<T>();
            stack.RemoveAll(s => s == null || s == screen);
            if (stack.Count > 0)
            {
                stack[stack.Count - 1].Show(!show);
            }
            if (show)
            {
                stack.Add(screen);
            }
            screen.Show(show);
            return screen;
        }

        /// <summary>
        /// Hides the screens above T on the stack and shows T on top.
        /// </summary>
        public static T PopInterface<T>() where T : Interface
        {
            T screen = GetInterface<T>();
            stack.RemoveAll(s => s == null);
            while (stack.Count > 0 && stack[stack.Count - 1] != screen)
            {
                stack[stack.Count - 1].Show(false);
                stack.RemoveAt(stack.Count - 1);
            }
            if (stack.Count == 0)
            {
                stack.Add(screen);
            }
            screen.Show(true);
            return screen;
        }

        /// <summary>
        /// Hands a UI notification to every shown screen.
        /// </summary>
        public static void HandleNotify(GameObject go, string funcName, object obj)
        {
            foreach (Interface screen in new List<Interface>(screens.Values))
            {
                if (screen != null && screen.gameObject.activeInHierarchy)
                {
                    screen.HandleNotifyEvent(go, funcName, obj);
                }
            }
        }

        public static void AddEventHandler(string eventName, Action<HashParameters> handler)
        {
            Action<HashParameters> existing;
            handlers.TryGetValue(eventName, out existing);
            handlers[eventName] = existing + handler;
        }

        public static void RemoveEventHandler(string eventName, Action<HashParameters> handler)
        {
            Action<HashParameters> existing;
            if (handlers.TryGetValue(eventName, out existing))
            {
                handlers[eventName] = existing - handler;
            }
        }

        public static void DispatchEvent(string eventName, HashParameters parameters)
        {
            Action<HashParameters> handler;
            if (handlers.TryGetValue(eventName, out handler) && handler != null)
            {
                handler(parameters);
            }
        }
    }
}
