namespace Game.Extension.Utils
{
    /// <summary>
    /// A plain object made once, on first use.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T instance;

        public static T _Get
        {
            get { return instance ?? (instance = new T()); }
        }
    }
}
