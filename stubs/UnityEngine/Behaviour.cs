// Stand-in for the Unity engine: Behaviour (enable/disable), Collider, BoxCollider, MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool enabledValue = true;

        public bool enabled
        {
            get { return enabledValue; }
            set
            {
                if (value == enabledValue)
                {
                    return;
                }
                enabledValue = value;
                if (go != null && awoken && go.activeInHierarchy)
                {
                    Lifecycle.Call(this, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledValue && go.activeInHierarchy; }
        }
    }

    public class Collider : Component
    {
        /// <summary>
        /// A plain flag here; in Unity a disabled collider also leaves physics and raycasts.
        /// </summary>
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            Frame.coroutines.Add(co);
            co.Advance();
            return co;
        }
    }
}
