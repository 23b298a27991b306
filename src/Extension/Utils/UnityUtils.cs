using UnityEngine;

namespace Game.Extension.Utils
{
    public static class UnityUtils
    {
        public static T AddComponent<T>(GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            return component != null ? component : go.AddComponent<T>();
        }

        /// <summary>
        /// Makes a new child object holding the component.
        /// </summary>
        public static T AddComponentAsChild<T>(string name, GameObject parent, bool resetTransform = true) where T : Component
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent.transform, !resetTransform);
            if (resetTransform)
            {
                go.transform.localPosition = Vector3.zero;
            }
            return go.AddComponent<T>();
        }

        public static void ChangeLayer(GameObject go, int layer)
        {
            go.layer = layer;
            for (int i = 0; i < go.transform.childCount; ++i)
            {
                ChangeLayer(go.transform.GetChild(i).gameObject, layer);
            }
        }

        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            Object.DestroyImmediate(obj);
        }

        /// <summary>
        /// Stand-in for sampling the navigation mesh: the placeholder maps have no walkable ground, so
        /// the position stays as it is and no ground is found.
        /// </summary>
        public static bool SampleTerrainPosition(ref Vector3 position, int navLayerMask, float maxDistance)
        {
            return false;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Resources.Load<T>(path);
        }

        /// <summary>
        /// Instantiates the prefab at the path and returns its component T.
        /// </summary>
        public static T LoadGenerate<T>(string path) where T : Component
        {
            GameObject prefab = Resources.Load<GameObject>(path);
            return prefab == null ? null : Object.Instantiate(prefab).GetComponent<T>();
        }
    }
}
