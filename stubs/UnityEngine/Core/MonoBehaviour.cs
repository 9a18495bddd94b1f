// Stand-in for the engine: MonoBehaviour (coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started, onEnableCalled;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal List<(string method, float at)> invokes = new List<(string, float)>();

        public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            object result = Engine.CallMethod(this, methodName, value, value != null, out bool found);
            if (!found) Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return result is IEnumerator e ? StartCoroutine(e, methodName) : null;
        }

        Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!gameObject.IsLive || !gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, methodName);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Root == routine) co.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.MethodName == methodName) co.Stop();
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray()) co.Stop();
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking(string methodName) => invokes.Exists(i => i.method == methodName);

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress => isDone ? 1 : 0;
        public bool allowSceneActivation { get; set; } = true;
    }

    // A running coroutine: a stack of enumerators (nested IEnumerators run inside their parent).
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal readonly string MethodName;
        internal bool done;
        internal bool endOfFrame;
        int lastStepFrame;
        float resumeAt;
        Func<bool> waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            Root = routine;
            MethodName = methodName;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Ready to go on in the normal (after Update) phase of this frame.
        internal bool Ready =>
            !done && !endOfFrame && lastStepFrame < Engine.FrameCount && Time.time >= resumeAt && (waitFor == null || waitFor());

        internal void Step()
        {
            lastStepFrame = Engine.FrameCount;
            endOfFrame = false;
            waitFor = null;
            resumeAt = 0;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: stack.Push(nested); continue;
                    case WaitForSeconds w: resumeAt = Time.time + w.seconds; return;
                    case WaitForEndOfFrame _: endOfFrame = true; return;
                    case Coroutine other: waitFor = () => other.done; return;
                    case AsyncOperation op: waitFor = () => op.isDone; return;
                    default: return; // null and anything else: next frame
                }
            }
        }
    }
}
