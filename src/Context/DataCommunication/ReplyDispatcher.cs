using System;
using System.Collections.Concurrent;
using Game.Extension.Utils;

namespace Game.Context.DataCommunication
{
    /// <summary>
    /// Runs the actions posted from network threads on the main thread, in its Update.
    /// </summary>
    public class ReplyDispatcher : GlobalMonoSingleton<ReplyDispatcher>
    {
        ConcurrentQueue<Action> actions = new ConcurrentQueue<Action>();

        public void Post(Action action)
        {
            actions.Enqueue(action);
        }

        void Update()
        {
            Action action;
            while (actions.TryDequeue(out action))
                action();
        }
    }
}
