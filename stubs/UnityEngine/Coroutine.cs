// Stand-in for Unity's coroutine yield types: Coroutine, WaitForSeconds (scaled time), WaitForFixedUpdate.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor; // null = next frame, float = scaled time to resume at, WaitForFixedUpdate, Coroutine
        internal bool done;
        internal int frame; // frame of the last yield
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
