using System;
using System.Collections.Generic;

namespace Game.Extension.Utils
{
    /// <summary>
    /// Hands named events to the handlers that the screens register.
    /// </summary>
    public static class InterfaceManager
    {
        private static readonly Dictionary<string, Action<HashParameters>> handlers = new Dictionary<string, Action<HashParameters>>();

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
