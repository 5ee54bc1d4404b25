// Stand-in for the Unity engine: UnityEvent and UnityAction.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    // Persistent calls (wired by a scene or prefab) are serialized data: a target, a method name and an
    // optional argument, so that Instantiate points the target into the copy. They run before the
    // runtime listeners and survive RemoveAllListeners, as in Unity.
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        internal class PersistentCall
        {
            public Object target;
            public string methodName;
            public bool hasArgument;
            public string argument;
        }

        [SerializeField]
        private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private List<Delegate> m_Calls = new List<Delegate>();

        // Stand-in only: argument null passes the event's own argument (if the method takes one).
        internal void AddPersistentListener(Object target, string methodName, object argument)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            call.hasArgument = argument != null;
            call.argument = argument == null ? null : Convert.ToString(argument, CultureInfo.InvariantCulture);
            Persistent().Add(call);
        }

        private protected void AddCall(Delegate call)
        {
            Runtime().Add(call);
        }

        private protected void RemoveCall(Delegate call)
        {
            // List.Remove drops only the first equal delegate, so a listener added twice still
            // runs once; Unity's RemoveListener removes every matching call.
            Runtime().Remove(call);
        }

        public void RemoveAllListeners()
        {
            Runtime().Clear();
        }

        // Runs the persistent calls, then returns a snapshot of the runtime listeners to call.
        private protected Delegate[] PrepareInvoke(object[] eventArgs)
        {
            foreach (PersistentCall call in Persistent().ToArray())
            {
                InvokePersistent(call, eventArgs);
            }
            return Runtime().ToArray();
        }

        private static void InvokePersistent(PersistentCall call, object[] eventArgs)
        {
            if (call.target == null)
            {
                return;
            }
            int count = call.hasArgument ? 1 : eventArgs.Length;
            MethodInfo method = null;
            for (Type t = call.target.GetType(); t != null && method == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only the name and the parameter count pick the method here, taking the first
                    // match from the most derived class upward; Unity also matches the parameter
                    // type.
                    if (m.Name == call.methodName && m.GetParameters().Length == count)
                    {
                        method = m;
                        break;
                    }
                }
            }
            if (method == null)
            {
                Debug.LogError("No method " + call.methodName + " on " + call.target.GetType().Name);
                return;
            }
            object[] args = eventArgs;
            if (call.hasArgument)
            {
                Type type = method.GetParameters()[0].ParameterType;
                args = new object[] { type.IsEnum ? Enum.Parse(type, call.argument) : Convert.ChangeType(call.argument, type, CultureInfo.InvariantCulture) };
            }
            try
            {
                method.Invoke(call.target, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        private List<PersistentCall> Persistent()
        {
            return m_PersistentCalls ?? (m_PersistentCalls = new List<PersistentCall>());
        }

        private List<Delegate> Runtime()
        {
            return m_Calls ?? (m_Calls = new List<Delegate>());
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in PrepareInvoke(new object[0]))
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in PrepareInvoke(new object[] { arg0 }))
            {
                call(arg0);
            }
        }
    }
}
