// Stand-in for the engine: UnityEngine.Events (UnityEvent, UnityAction) as the UI widgets use them.
// Persistent listeners are the ones the view reader wires from a view file, as the inspector would; runtime
// listeners (AddListener) are not copied by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // A listener wired in a view; copied (target remapped) when its owner is instantiated.
    internal class PersistentCall
    {
        public Object target;
        public string method;
    }

    public abstract class UnityEventBase
    {
        private List<PersistentCall> mPersistent = new List<PersistentCall>();

        // Called by the view reader for each <Listener> of the event.
        internal void AddPersistentListener(Object target, string methodName)
        {
            mPersistent.Add(new PersistentCall { target = target, method = methodName });
        }

        // Persistent listeners run before runtime ones, as in the engine; a destroyed target is skipped.
        // The method takes no argument or the event's argument.
        protected void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in mPersistent.ToArray())
            {
                if (call.target == null)
                    continue;
                MethodInfo method = FindMethod(call.target.GetType(), call.method, args.Length)
                    ?? FindMethod(call.target.GetType(), call.method, 0);
                if (method == null)
                    throw new MissingMethodException(call.target.GetType().Name, call.method);
                method.Invoke(call.target, method.GetParameters().Length == 0 ? null : args);
            }
        }

        private static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; type != null; type = type.BaseType)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.Name == name && method.GetParameters().Length == argCount)
                        return method;
                }
            }
            return null;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction> mCalls = new List<UnityAction>();

        public void AddListener(UnityAction call) { mCalls.Add(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (UnityAction call in mCalls.ToArray())
                call();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] private readonly List<UnityAction<T0>> mCalls = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { mCalls.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (UnityAction<T0> call in mCalls.ToArray())
                call(arg0);
        }
    }
}
