/*
 * Keeps one UnityEvent per event name in a static table shared by all callers; a listener must be
 * added before TriggerEvent to be called, and a name nobody has listened to is silently ignored.
 */
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named game events: listeners register under a name and TriggerEvent runs all of them.
/// </summary>
public static class EventManager
{
    private static readonly Dictionary<string, UnityEvent> events = new Dictionary<string, UnityEvent>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent unityEvent;
        // The event is created with the first listener for a name and never removed, even after
        // every listener stops.
        if (!events.TryGetValue(eventName, out unityEvent))
        {
            unityEvent = new UnityEvent();
            events.Add(eventName, unityEvent);
        }
        unityEvent.AddListener(listener);
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        UnityEvent unityEvent;
        if (events.TryGetValue(eventName, out unityEvent))
        {
            unityEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent unityEvent;
        if (events.TryGetValue(eventName, out unityEvent))
        {
            unityEvent.Invoke();
        }
    }
}
