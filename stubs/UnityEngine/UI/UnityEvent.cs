// Stand-in for Unity's UnityEvent and UnityAction: written for this project from its callers; not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Listeners, called in the order they were added; one whose target is a destroyed object is
    /// skipped. A listener that is a method of an engine object is kept as that object and the
    /// method's name, so Instantiate gives the clone a listener on the cloned object, as for calls
    /// set in the editor; other listeners are not cloned.
    /// </summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [Serializable]
        private sealed class Call
        {
            [SerializeField]
            internal Object target;

            [SerializeField]
            internal string method;

            [NonSerialized]
            internal Delegate action;
        }

        [SerializeField]
        private List<Call> calls;

        private protected void AddCall(Delegate action)
        {
            var target = action.Target as Object;
            (calls ??= new List<Call>()).Add(new Call { target = target, method = target is null ? null : action.Method.Name, action = action });
        }

        private protected List<Delegate> Listeners(Type actionType)
        {
            var listeners = new List<Delegate>();
            if (calls == null)
                return listeners;
            foreach (var call in calls.ToArray())
            {
                var action = Resolve(call, actionType);
                if (action != null && !(action.Target is Object o && o == null))
                    listeners.Add(action);
            }
            return listeners;
        }

        /// <summary>A cloned call has only its target and method name: the method is looked up again.</summary>
        private static Delegate Resolve(Call call, Type actionType)
        {
            if (call.action != null || call.target is null || call.method == null)
                return call.action;
            var types = actionType.GetMethod("Invoke").GetParameters().Select(p => p.ParameterType).ToArray();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = call.target.GetType(); type != null && call.action == null; type = type.BaseType)
            {
                var method = type.GetMethod(call.method, flags, null, types, null);
                if (method != null && method.ReturnType == typeof(void))
                    call.action = Delegate.CreateDelegate(actionType, call.target, method);
            }
            return call.action;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => AddCall(call);

        public void Invoke()
        {
            foreach (var call in Listeners(typeof(UnityAction)))
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in Listeners(typeof(UnityAction<T0>)))
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
