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

        public Coroutine StartCoroutine(string methodName)
        {
            object result = Engine.CallMethod(this, methodName, null, false, out bool found);
            if (!found) Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
            return result is IEnumerator e ? StartCoroutine(e) : null;
        }

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object and logs an error, but this
        /// stub starts it whatever the object's state.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in coroutines.ToArray()) if (co.Root == routine) co.Stop();
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in coroutines) co.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }

    // What LoadSceneAsync and UnloadUnusedAssets return; the game never waits on one.
    public sealed class AsyncOperation { }

    // A running coroutine: one step per frame after Update; a WaitForSeconds delays the next step, a
    // WaitForEndOfFrame moves it to the end of this frame.
    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        internal readonly IEnumerator Root;
        internal bool done;
        internal bool endOfFrame;
        int lastStepFrame;
        float resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            Root = routine;
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        // Ready to go on in the normal (after Update) phase of this frame.
        internal bool Ready => !done && !endOfFrame && lastStepFrame < Engine.FrameCount && Time.time >= resumeAt;

        internal void Step()
        {
            lastStepFrame = Engine.FrameCount;
            endOfFrame = false;
            resumeAt = 0;
            bool more;
            try { more = Root.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                Stop();
                return;
            }
            if (!more) { Stop(); return; }
            // Only these two yields change timing in this stub, and any other value resumes the
            // next frame. That includes a yielded Coroutine or AsyncOperation, for which Unity
            // waits until it finishes.
            if (Root.Current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
            else if (Root.Current is WaitForEndOfFrame) endOfFrame = true;
        }
    }
}
