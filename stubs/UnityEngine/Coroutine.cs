// Stand-in for UnityEngine.Coroutine: a running IEnumerator on a MonoBehaviour, resumed by Engine
// each frame when what it yielded is ready (null: next frame; WaitForSeconds; WaitForEndOfFrame;
// another Coroutine or IEnumerator: when it ends; WWW and AsyncOperation: when done).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal float resumeAt;
        internal bool endOfFrame;
        internal Func<bool> ready;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
            methodName = MethodName(routine);
        }

        static string MethodName(IEnumerator routine)
        {
            string name = routine.GetType().Name;
            int open = name.IndexOf('<'), close = name.IndexOf('>');
            return open >= 0 && close > open ? name.Substring(open + 1, close - open - 1) : name;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        internal void Step()
        {
            resumeAt = 0f;
            endOfFrame = false;
            ready = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Report(e);
                more = false;
            }
            if (!more)
            {
                done = true;
                return;
            }
            // Any other value, WaitForFixedUpdate among them, resumes next frame; Unity resumes
            // WaitForFixedUpdate after the next physics step.
            switch (routine.Current)
            {
                case WaitForSeconds w:
                    resumeAt = Time.time + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    break;
                case Coroutine c:
                    ready = () => c.done;
                    break;
                case CustomYieldInstruction cy:
                    ready = () => !cy.keepWaiting;
                    break;
                case IEnumerator e:
                    Coroutine child = Engine.StartCoroutine(owner, e);
                    ready = () => child.done;
                    break;
                case AsyncOperation op:
                    ready = () => op.isDone;
                    break;
                case WWW www:
                    ready = () => www.isDone;
                    break;
            }
        }
    }
}
