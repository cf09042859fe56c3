/*
 * Subscribing combines a handler into the multicast delegate stored under its delegate type.
 * Unsubscribing removes it and drops the entry once nothing is left. Raising passes the combined
 * delegate to an invoker supplied by the caller, which supplies the arguments. Raising an event
 * with no subscribers does nothing.
 */
using System;
using System.Collections.Generic;
using CodeBase.UserInterface;

/// <summary>
/// Typed game events: each delegate type below is one event, and its handlers are kept under that
/// type.
/// </summary>
public static class EventBus
{
    public delegate void EventSwitchJoystick(bool _show);
    public delegate void EventLevelStart();
    public delegate void EventShowUIPanelAlone(UIPanelType _uiPanelType);
    public delegate void EventActiveWarhead(bool _show);
    public delegate void EventProgressLevel(float _progress);

    private static readonly Dictionary<Type, Delegate> handlers = new Dictionary<Type, Delegate>();

    public static void SubscribeEvent<T>(T _handler) where T : Delegate
    {
        handlers.TryGetValue(typeof(T), out var current);
        // Delegate.Combine with a null current returns just the handler, so the first subscription
        // needs no special case.
        handlers[typeof(T)] = Delegate.Combine(current, _handler);
    }

    public static void UnsubscribeEvent<T>(T _handler) where T : Delegate
    {
        if (!handlers.TryGetValue(typeof(T), out var current))
            return;

        var rest = Delegate.Remove(current, _handler);
        if (rest == null)
            handlers.Remove(typeof(T));
        else
            handlers[typeof(T)] = rest;
    }

    public static void RaiseEvent<T>(Action<T> _invoker) where T : Delegate
    {
        if (handlers.TryGetValue(typeof(T), out var current))
            _invoker?.Invoke((T)current);
    }
}
