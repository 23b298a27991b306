// Stand-in for the Unity engine: calls the message methods (Awake, OnEnable, ...) by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; found == null && t != null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[(type, name)] = found;
            }
            return found;
        }

        /// <summary>Calls a message method; false when the component has none.</summary>
        internal static bool Call(Component c, string name, object arg = null)
        {
            MethodInfo m = Find(c.GetType(), name);
            if (m == null)
            {
                return false;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            object result;
            try
            {
                result = m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb)
            {
                mb.StartCoroutine(routine);
            }
            return true;
        }

        /// <summary>Runs Awake and OnEnable (or OnDisable) through a hierarchy whose active state changed.</summary>
        internal static void SetActive(GameObject go, bool active)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (active)
                {
                    Activate(c);
                }
                else if (c is Behaviour b && b.enabled && b.awoken && !b.destroyed)
                {
                    Call(b, "OnDisable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    SetActive(child.gameObject, active);
                }
            }
        }

        internal static void Activate(Component c)
        {
            if (c.destroyed || !c.go.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy)
            {
                Call(c, "OnEnable");
            }
        }

        internal static void Destroy(Component c)
        {
            // A Transform is skipped here without a word. The engine also refuses to destroy it,
            // but logs an error.
            if (c.destroyed || c is Transform)
            {
                return;
            }
            if (c is Behaviour b && b.enabled && b.awoken && c.go.activeInHierarchy)
            {
                Call(c, "OnDisable");
            }
            c.destroyed = true;
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            c.go.components.Remove(c);
        }

        internal static void Destroy(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                SetActive(go, false);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Destroy(child.gameObject);
            }
            go.destroyed = true;
            foreach (Component c in go.components.ToArray())
            {
                c.destroyed = true;
                if (c.awoken)
                {
                    Call(c, "OnDestroy");
                }
            }
            go.transform.parent = null;
            GameObject.all.Remove(go);
        }
    }
}
