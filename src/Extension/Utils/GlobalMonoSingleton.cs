using UnityEngine;

namespace Game.Extension.Utils
{
    /// <summary>
    /// A component on its own GameObject, made on first use and kept for the whole run.
    /// Subclasses that have Awake or OnDestroy override them and call these.
    /// </summary>
    public class GlobalMonoSingleton<T> : MonoExtension where T : GlobalMonoSingleton<T>
    {
        private static T instance;

        public static T _Get
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            if (instance == null)
            {
                instance = (T)this;
            }
        }

        protected virtual void OnDestroy()
        {
            if (instance == this)
            {
                instance = null;
            }
        }
    }
}
