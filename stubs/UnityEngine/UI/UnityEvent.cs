// Stand-in for UnityEngine.Events: UnityEvent with runtime listeners and inspector-wired (persistent) calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // A call wired in the inspector: a method of a target object by name, with a fixed argument or the event's own.
    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName = "";
        public Object objectArgument;
        public string argument = "";

        internal void Invoke(object[] eventArgs)
        {
            if (target == null) return;
            object[] args = objectArgument != null ? new object[] { objectArgument } : argument != "" ? new object[] { argument } : eventArgs;
            MethodInfo m = Find(args);
            if (m == null && args == eventArgs) m = Find(args = new object[0]);
            if (m == null) throw new MissingMethodException(target.GetType().Name, methodName);
            if (args.Length == 1 && args[0] is string s) args[0] = Convert.ChangeType(s, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture);
            try { m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Debug.LogException(e); }  // as in Unity: a listener's exception is logged, the event goes on
        }

        MethodInfo Find(object[] args)
        {
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                ParameterInfo[] p = m.GetParameters();
                if (m.Name != methodName || p.Length != args.Length) continue;
                if (p.Length == 0 || p[0].ParameterType.IsInstanceOfType(args[0]) || args[0] is string && p[0].ParameterType.IsPrimitive) return m;
            }
            return null;
        }
    }

    public abstract class UnityEventBase
    {
        List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> calls = new List<Delegate>();

        // Wires a call as the inspector does: target's method by name, with an optional fixed argument (an Object, a string or a number).
        public void AddPersistentListener(Object target, string methodName, object argument = null)
        {
            PersistentCall c = new PersistentCall { target = target, methodName = methodName };
            if (argument is Object o) c.objectArgument = o;
            else if (argument != null) c.argument = Convert.ToString(argument, CultureInfo.InvariantCulture);
            m_PersistentCalls.Add(c);
        }

        protected Delegate[] Prepare(object[] args)
        {
            foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(args);
            return calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { calls.Add(call); }
        public void Invoke() { foreach (Delegate d in Prepare(new object[0])) ((UnityAction)d)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { calls.Add(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in Prepare(new object[] { arg0 })) ((UnityAction<T0>)d)(arg0); }
    }
}
