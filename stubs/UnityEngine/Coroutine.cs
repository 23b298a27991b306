// Stand-in for the Unity engine: coroutines and the objects they wait on.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeTime;
        internal int frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Alive
        {
            get { return !done && !owner.destroyed && owner.gameObject.activeInHierarchy; }
        }

        /// <summary>Runs the routine up to its next yield.</summary>
        internal void Advance()
        {
            frame = Time.frameCount;
            while (Alive)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    done = stack.Count == 0;
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                wait = top.Current;
                if (wait is WaitForSeconds w)
                {
                    resumeTime = Time.time + w.seconds;
                }
                return;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (!Alive || (frame == Time.frameCount && !endOfFrame))
            {
                return false;
            }
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame)
            {
                return false;
            }
            if (wait is WaitForSeconds)
            {
                return Time.time >= resumeTime;
            }
            return !(wait is Coroutine c) || !c.Alive;
        }
    }
}
