// Stand-in for the Unity engine: UnityEngine.Coroutine, resumed by the frame loop once what it
// waits on is over.
using System.Collections;

namespace UnityEngine
{
    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal object waitingFor;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Resume()
        {
            if (done || !Ready())
            {
                return;
            }
            if (routine.MoveNext())
            {
                waitingFor = routine.Current;
            }
            else
            {
                done = true;
            }
        }

        bool Ready()
        {
            switch (waitingFor)
            {
                case Coroutine coroutine:
                    return coroutine.done;
                case WaitForSeconds wait:
                    return Time.time >= wait.until;
                case WWW www:
                    return www.isDone;
                case AsyncOperation operation:
                    return operation.isDone;
                // Any other yielded value, such as a CustomYieldInstruction like WaitUntil,
                // resumes on the next frame here, while Unity keeps waiting on it.
                default:
                    return true;
            }
        }
    }
}
