// Stand-in for Unity's lookup of script messages (Awake, Update...) by name (Unity is not available here).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// Finds message methods (public or private instance methods, base classes included) and calls them.
    internal static class MessageTable
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        /// The most derived method with that name and parameter count, or null (searched up to MonoBehaviour/ScriptableObject).
        internal static MethodInfo Find(Type type, string methodName, int parameterCount)
        {
            var key = (type, methodName, parameterCount);
            if (cache.TryGetValue(key, out MethodInfo found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(Flags))
                {
                    if (method.Name == methodName && !method.IsGenericMethodDefinition && method.GetParameters().Length == parameterCount)
                    {
                        found = method;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            cache[key] = found;
            return found;
        }

        /// Sends a message without arguments; returns what the method returned.
        internal static object Send(object target, string methodName)
        {
            MethodInfo method = Find(target.GetType(), methodName, 0);
            return method == null ? null : Call(method, target, Array.Empty<object>());
        }

        internal static void Send(object target, string methodName, object argument)
        {
            MethodInfo method = Find(target.GetType(), methodName, 1);
            if (method != null)
            {
                Call(method, target, new[] { argument });
            }
        }

        /// SendMessage: the one-parameter form if it accepts the value, else the parameterless form.
        internal static void InvokeByName(object target, string methodName, object value)
        {
            MethodInfo method = Find(target.GetType(), methodName, 1);
            if (method != null)
            {
                Type parameterType = method.GetParameters()[0].ParameterType;
                if (value == null ? !parameterType.IsValueType : parameterType.IsInstanceOfType(value))
                {
                    Call(method, target, new[] { value });
                    return;
                }
            }
            method = Find(target.GetType(), methodName, 0);
            if (method != null)
            {
                Call(method, target, Array.Empty<object>());
            }
        }

        private static object Call(MethodInfo method, object target, object[] arguments)
        {
            try
            {
                return method.Invoke(target, arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
