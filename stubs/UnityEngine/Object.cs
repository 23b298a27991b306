// Stand-in for the Unity engine: UnityEngine.Object, the base of everything the engine owns.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string nameValue;

        public virtual string name
        {
            get { return nameValue; }
            set { nameValue = value; }
        }

        /// <summary>Destroys at the end of the current (or next) frame step, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                Frame.pendingDestroy.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
            {
                Lifecycle.Destroy(go);
            }
            else if (obj is Component c)
            {
                Lifecycle.Destroy(c);
            }
        }

        /// <summary>
        /// Does nothing here, while the engine keeps the object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj)
        {
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Clone(source, parent, map, true);
            root.name = source.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (source.activeSelf)
            {
                root.SetActive(true);
            }
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<Object, Object> map, bool isRoot)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = go;
            map[source.transform] = go.transform;
            go.SetActive(!isRoot && source.activeSelf);
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            go.transform.localRotation = source.transform.localRotation;
            foreach (Component c in source.components)
            {
                if (!(c is Transform))
                {
                    map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
                }
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, go.transform, map, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabledValue = b.enabledValue;
            }
            for (Type t = from.GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Public fields marked NonSerialized pass the test below and are copied here,
                // though the engine does not serialize them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // As in the engine, only serialized fields are copied: public ones and [SerializeField] ones.
                    if (!(f.IsPublic && !f.IsInitOnly) && !f.IsDefined(typeof(SerializeField)))
                    {
                        continue;
                    }
                    // A value that is not an engine object, such as a list or array, is copied as
                    // the same reference, so the clone shares it with the original. The engine's
                    // serialization gives the clone its own copy.
                    object value = f.GetValue(from);
                    f.SetValue(to, value is Object o && map.ContainsKey(o) ? map[o] : value);
                }
            }
        }

        /// <summary>True once destroyed: the engine then compares the object equal to null.</summary>
        internal virtual bool IsDestroyed
        {
            get { return false; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.IsDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Gives only the name, while the engine's ToString adds the type in parentheses after
            // it.
            return name;
        }
    }
}
