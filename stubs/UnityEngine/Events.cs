// Stand-in for UnityEngine.Events.UnityEvent: the calls wired in the inspector (persistent, serialized, so a
// clone's are pointed at the clone) run first, then the listeners added in code. UnityEventTools is the
// editor's way to wire a persistent call, which the launcher uses as the inspector did.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object Target;
        public string MethodName;
        public bool HasBoolArgument;
        public bool BoolArgument;
    }

    [Serializable]
    public class UnityEvent
    {
        [SerializeField]
        internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        readonly List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_Listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.Target)
                {
                    Type[] parameters = call.HasBoolArgument ? new[] { typeof(bool) } : Type.EmptyTypes;
                    MethodInfo method = call.Target.GetType().GetMethod(call.MethodName, BindingFlags.Instance | BindingFlags.Public, null, parameters, null);
                    method.Invoke(call.Target, call.HasBoolArgument ? new object[] { call.BoolArgument } : null);
                }
            }
            foreach (UnityAction listener in m_Listeners.ToArray())
            {
                listener();
            }
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine;
    using UnityEngine.Events;

    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { Target = (Object)call.Target, MethodName = call.Method.Name });
        }

        public static void AddBoolPersistentListener(UnityEvent unityEvent, UnityAction<bool> call, bool argument)
        {
            unityEvent.m_PersistentCalls.Add(new PersistentCall { Target = (Object)call.Target, MethodName = call.Method.Name, HasBoolArgument = true, BoolArgument = argument });
        }
    }
}
