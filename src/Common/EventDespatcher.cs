/*
 * A lazily created single dispatcher that maps event names to multicast delegates. Listeners are
 * combined in the order added, and despatch runs them all with the data, logging the event name
 * even when nobody listens.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public class EventDespatcher
    {
        private static EventDespatcher _instance;
        private readonly Dictionary<string, Action<object>> _listeners = new Dictionary<string, Action<object>>();

        public static EventDespatcher Instance
        {
            get { return _instance ?? (_instance = new EventDespatcher()); }
        }

        public void AddListener(string eventName, Action<object> listener)
        {
            Action<object> current;
            _listeners.TryGetValue(eventName, out current);
            // Adding to null gives the listener itself; the same listener added twice runs twice,
            // and none is ever removed.
            _listeners[eventName] = current + listener;
        }

        public void despatch(string eventName, object data)
        {
            GameLog.Log("Event: " + eventName);
            Action<object> listeners;
            if (_listeners.TryGetValue(eventName, out listeners) && listeners != null)
                listeners(data);
        }
    }
}
