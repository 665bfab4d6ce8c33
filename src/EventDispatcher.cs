using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Base of the game's dispatchers. Keeps listeners as (event name, target GameObject, method name)
/// and calls the named method on every script of each target when the event is dispatched.
/// </summary>
public class EventDispatcher : MonoBehaviour
{
    class Listener
    {
        public string Type;
        public GameObject Target;
        public string Method;
    }

    // Runtime state only: a copy made by Instantiate starts with no listeners.
    List<Listener> listeners = new List<Listener>();

    public void addEventListener(string type, GameObject target, string method)
    {
        Listener l = new Listener();
        l.Type = type;
        l.Target = target;
        l.Method = method;
        listeners.Add(l);
    }

    public void clearEvents()
    {
        listeners.Clear();
    }

    public void dispatchEvent(string type, object data = null)
    {
        dispatch(type, data);
    }

    /// <summary>
    /// Calls each matching listener's method with a CEvent carrying type and data, or with no
    /// argument when the method takes none. Inactive targets are reached too, as the inspector's
    /// persistent calls are; destroyed targets are skipped.
    /// </summary>
    public void dispatch(string type, object data = null)
    {
        CEvent e = new CEvent(type, data);
        // A copy, since handlers may register listeners or dispatch while this runs.
        Listener[] current = listeners.ToArray();

        foreach (Listener l in current)
        {
            if (l.Type != type || l.Target == null)
            {
                continue;
            }

            foreach (MonoBehaviour script in l.Target.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = FindHandler(script.GetType(), l.Method);
                if (method == null)
                {
                    continue;
                }

                object[] args = method.GetParameters().Length == 1 ? new object[] { e } : null;
                // Exceptions from the handler reach the caller unwrapped, as with a direct call.
                method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }
    }

    /// <summary>
    /// The instance method of that name, public or not, declared in the class or a base, that takes
    /// a CEvent or nothing; the one taking a CEvent wins when a class declares both.
    /// </summary>
    static MethodInfo FindHandler(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        for (Type t = type; t != null; t = t.BaseType)
        {
            MethodInfo none = null;
            foreach (MethodInfo m in t.GetMethods(flags))
            {
                if (m.Name != name)
                {
                    continue;
                }

                ParameterInfo[] p = m.GetParameters();
                if (p.Length == 1 && p[0].ParameterType.IsAssignableFrom(typeof(CEvent)))
                {
                    return m;
                }
                if (p.Length == 0)
                {
                    none = m;
                }
            }
            if (none != null)
            {
                return none;
            }
        }
        return null;
    }
}
