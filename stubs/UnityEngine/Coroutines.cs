// Stand-in for Unity's coroutine and async-operation types; the Engine frame loop resumes coroutines on what they yield.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitFor;     // what the innermost routine yielded
        internal int readyFrame;     // for null and other objects: the frame it may run again
        internal float readyTime;    // for WaitForSeconds
        internal bool done;
        internal void Stop() => done = true;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        volatile bool _done;
        internal float _progress;
        public bool isDone => _done;
        public float progress => _done ? 1f : _progress;
        public bool allowSceneActivation { get; set; } = true;
        internal void Finish() => _done = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object _asset;
        public Object asset => _asset;
    }
}
