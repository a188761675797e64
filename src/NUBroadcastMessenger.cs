/*
 * Routes named events from senders to registered callbacks without either side holding a reference
 * to the other. Each class keeps a static table from event name to one combined delegate.
 * AddListener and RemoveListener edit that table through the shared Add and Remove helpers.
 * Broadcast looks the name up through Find and invokes the handlers in the order they were added.
 * Each generic class has one table per exact set of type arguments, so a listener only hears
 * broadcasts made with the same types.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

/// <summary>
/// REQUIRE_LISTENER (the default) warns when a broadcast has no listener; DONT_REQUIRE_LISTENER
/// stays silent. Neither throws.
/// </summary>
public enum MessengerMode
{
	DONT_REQUIRE_LISTENER,
	REQUIRE_LISTENER,
}

/// <summary>
/// Event broadcaster keyed by event name. Each argument signature (the generic versions below) keeps
/// its own table, so "UIMode" with a string and "UIMode" with no argument are separate events.
/// </summary>
public static class NUBroadcastMessenger
{
	static Dictionary<string, Callback> s_eventTable = new Dictionary<string, Callback>();

	public static void AddListener(string eventType, Callback handler)
	{
		NUBroadcastMessenger.Add(s_eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		NUBroadcastMessenger.Remove(s_eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		// Delegates are immutable, so a listener that removes itself during the call does not cut
		// this broadcast short. An exception thrown by one listener stops the listeners after it.
		Callback d = NUBroadcastMessenger.Find(s_eventTable, eventType, mode);
		if (d != null)
			d();
	}

	internal static void Add<D>(Dictionary<string, D> table, string eventType, D handler) where D : System.Delegate
	{
		// For a new event TryGetValue leaves d null, and Delegate.Combine(null, handler) returns
		// the handler itself. Adding the same handler twice makes it run twice per broadcast.
		D d;
		table.TryGetValue(eventType, out d);
		table[eventType] = (D)System.Delegate.Combine(d, handler);
	}

	internal static void Remove<D>(Dictionary<string, D> table, string eventType, D handler) where D : System.Delegate
	{
		D d;
		if (table.TryGetValue(eventType, out d))
		{
			// Delegate.Remove takes out one occurrence, the last one that matches. When nothing
			// remains the key is dropped, so a later REQUIRE_LISTENER broadcast warns again.
			d = (D)System.Delegate.Remove(d, handler);
			if (d == null)
				table.Remove(eventType);
			else
				table[eventType] = d;
		}
	}

	/// <summary>The event's listeners, or null after the warning that the mode asks for.</summary>
	internal static D Find<D>(Dictionary<string, D> table, string eventType, MessengerMode mode) where D : System.Delegate
	{
		D d;
		// DONT_REQUIRE_LISTENER only suppresses the warning; for a missing event d is still
		// returned as null and the caller skips the call.
		if (!table.TryGetValue(eventType, out d) && mode == MessengerMode.REQUIRE_LISTENER)
		{
			Debug.LogWarning("NUBroadcastMessenger: nobody listens to \"" + eventType + "\"");
		}
		return d;
	}
}

public static class NUBroadcastMessenger<T>
{
	static Dictionary<string, Callback<T>> s_eventTable = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		NUBroadcastMessenger.Add(s_eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		NUBroadcastMessenger.Remove(s_eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T> d = NUBroadcastMessenger.Find(s_eventTable, eventType, mode);
		if (d != null)
			d(arg1);
	}
}

public static class NUBroadcastMessenger<T, U>
{
	static Dictionary<string, Callback<T, U>> s_eventTable = new Dictionary<string, Callback<T, U>>();

	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		NUBroadcastMessenger.Add(s_eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		NUBroadcastMessenger.Remove(s_eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T, U> d = NUBroadcastMessenger.Find(s_eventTable, eventType, mode);
		if (d != null)
			d(arg1, arg2);
	}
}

public static class NUBroadcastMessenger<T, U, V>
{
	/// <summary>
	/// BroadcastNUMessageUIEvents broadcasts through the string, string, PointerEventData table. A
	/// listener must register with exactly those type arguments to receive its UIEvent.
	/// </summary>
	static Dictionary<string, Callback<T, U, V>> s_eventTable = new Dictionary<string, Callback<T, U, V>>();

	public static void AddListener(string eventType, Callback<T, U, V> handler)
	{
		NUBroadcastMessenger.Add(s_eventTable, eventType, handler);
	}

	public static void RemoveListener(string eventType, Callback<T, U, V> handler)
	{
		NUBroadcastMessenger.Remove(s_eventTable, eventType, handler);
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T, U, V> d = NUBroadcastMessenger.Find(s_eventTable, eventType, mode);
		if (d != null)
			d(arg1, arg2, arg3);
	}
}
