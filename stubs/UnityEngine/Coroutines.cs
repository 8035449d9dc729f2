// Stand-in for Unity's engine (UnityEngine): coroutine yield instructions and the Coroutine handle.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Real time here is the host's unscaled frame time, so waits are reproducible.
    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done, realtime;
        internal int kind, frame; // kind: 0 next frame (after a wait until), 1 end of frame, 2 another coroutine
        internal double until;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }
}
