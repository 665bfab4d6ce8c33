// Stand-in of the Unity engine: UnityEngine.Events, the runtime-listener part of UnityEvent.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// A list of listeners called in the order they were added. Listeners added at run time are
    /// not serialized, so a copy made by Instantiate starts with none.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> m_Calls;

        List<UnityAction> Calls
        {
            get
            {
                if (m_Calls == null)
                {
                    m_Calls = new List<UnityAction>();
                }
                return m_Calls;
            }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        /// <summary>Calls a snapshot of the listeners, so listeners may add or remove others.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }
}
