using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The listener registration a scene or prefab carries ("registered in the editor"): when it
/// awakes, each entry is added to the named dispatcher's The, so a spawned prefab is heard at once.
/// </summary>
public class EventListener : MonoBehaviour
{
    public enum DispatcherName
    {
        Dispatcher,
        InputDispatcher,
        AnalyticsDispatcher,
        AudioDispatcher
    }

    [Serializable]
    public class Entry
    {
        public string Event;
        /// <summary>
        /// This listener's own GameObject when left empty.
        /// </summary>
        public GameObject Target;
        public string Method;
    }

    public DispatcherName Dispatcher;
    public List<Entry> Entries = new List<Entry>();

    void Awake()
    {
        EventDispatcher d = GetDispatcher();
        if (d == null)
        {
            Debug.LogError(name + ": no " + Dispatcher + " to register with");
            return;
        }

        foreach (Entry entry in Entries)
        {
            d.addEventListener(entry.Event, entry.Target != null ? entry.Target : gameObject, entry.Method);
        }
    }

    EventDispatcher GetDispatcher()
    {
        switch (Dispatcher)
        {
            case DispatcherName.InputDispatcher:
                return InputDispatcher.The;
            case DispatcherName.AnalyticsDispatcher:
                return AnalyticsDispatcher.The;
            case DispatcherName.AudioDispatcher:
                return AudioDispatcher.The;
            default:
                return global::Dispatcher.The;
        }
    }
}
