// Stand-in for the Messenger event bus: only the members this game's scripts call. Not the real package.
using System;
using System.Collections.Generic;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);

// Events without arguments, and the listener registry shared with Messenger<T> and Messenger<T, U>.
public static class Messenger
{
    // Listeners by callback type, then by event name.
    private static Dictionary<Type, Dictionary<string, Delegate>> listeners = new Dictionary<Type, Dictionary<string, Delegate>>();

    public static void AddListener(string name, Callback handler)
    {
        Add(name, handler);
    }

    public static void RemoveListener(string name, Callback handler)
    {
        Remove(name, handler);
    }

    public static void Broadcast(string name)
    {
        Callback callback = Find(name, typeof(Callback)) as Callback;
        if (callback != null)
        {
            callback();
        }
    }

    // Removes every listener of every arity.
    public static void Cleanup()
    {
        listeners.Clear();
    }

    internal static void Add(string name, Delegate handler)
    {
        Dictionary<string, Delegate> byName;
        if (!listeners.TryGetValue(handler.GetType(), out byName))
        {
            byName = new Dictionary<string, Delegate>();
            listeners[handler.GetType()] = byName;
        }
        Delegate old;
        byName.TryGetValue(name, out old);
        byName[name] = Delegate.Combine(old, handler);
    }

    // Delegate.Remove matches an equal delegate (same target and method), not only the same object.
    internal static void Remove(string name, Delegate handler)
    {
        Dictionary<string, Delegate> byName;
        Delegate old;
        if (listeners.TryGetValue(handler.GetType(), out byName) && byName.TryGetValue(name, out old))
        {
            Delegate rest = Delegate.Remove(old, handler);
            if (rest == null)
            {
                byName.Remove(name);
            }
            else
            {
                byName[name] = rest;
            }
        }
    }

    // The listeners of that callback type registered under name, or null.
    internal static Delegate Find(string name, Type callbackType)
    {
        Dictionary<string, Delegate> byName;
        Delegate found;
        if (listeners.TryGetValue(callbackType, out byName) && byName.TryGetValue(name, out found))
        {
            return found;
        }
        return null;
    }
}

public static class Messenger<T>
{
    public static void AddListener(string name, Callback<T> handler)
    {
        Messenger.Add(name, handler);
    }

    public static void RemoveListener(string name, Callback<T> handler)
    {
        Messenger.Remove(name, handler);
    }

    public static void Broadcast(string name, T arg1)
    {
        Callback<T> callback = Messenger.Find(name, typeof(Callback<T>)) as Callback<T>;
        if (callback != null)
        {
            callback(arg1);
        }
    }
}

public static class Messenger<T, U>
{
    public static void AddListener(string name, Callback<T, U> handler)
    {
        Messenger.Add(name, handler);
    }

    public static void RemoveListener(string name, Callback<T, U> handler)
    {
        Messenger.Remove(name, handler);
    }

    public static void Broadcast(string name, T arg1, U arg2)
    {
        Callback<T, U> callback = Messenger.Find(name, typeof(Callback<T, U>)) as Callback<T, U>;
        if (callback != null)
        {
            callback(arg1, arg2);
        }
    }
}
