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
		Callback d;
		s_eventTable.TryGetValue(eventType, out d);
		s_eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback handler)
	{
		Callback d;
		if (s_eventTable.TryGetValue(eventType, out d))
		{
			d -= handler;
			if (d == null)
				s_eventTable.Remove(eventType);
			else
				s_eventTable[eventType] = d;
		}
	}

	public static void Broadcast(string eventType, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback d;
		if (s_eventTable.TryGetValue(eventType, out d))
			d();
		else
			NoListener(eventType, mode);
	}

	internal static void NoListener(string eventType, MessengerMode mode)
	{
		if (mode == MessengerMode.REQUIRE_LISTENER)
		{
			Debug.LogWarning("NUBroadcastMessenger: nobody listens to \"" + eventType + "\"");
		}
	}
}

public static class NUBroadcastMessenger<T>
{
	static Dictionary<string, Callback<T>> s_eventTable = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		s_eventTable.TryGetValue(eventType, out d);
		s_eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		if (s_eventTable.TryGetValue(eventType, out d))
		{
			d -= handler;
			if (d == null)
				s_eventTable.Remove(eventType);
			else
				s_eventTable[eventType] = d;
		}
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T> d;
		if (s_eventTable.TryGetValue(eventType, out d))
			d(arg1);
		else
			NUBroadcastMessenger.NoListener(eventType, mode);
	}
}

public static class NUBroadcastMessenger<T, U>
{
	static Dictionary<string, Callback<T, U>> s_eventTable = new Dictionary<string, Callback<T, U>>();

	public static void AddListener(string eventType, Callback<T, U> handler)
	{
		Callback<T, U> d;
		s_eventTable.TryGetValue(eventType, out d);
		s_eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U> handler)
	{
		Callback<T, U> d;
		if (s_eventTable.TryGetValue(eventType, out d))
		{
			d -= handler;
			if (d == null)
				s_eventTable.Remove(eventType);
			else
				s_eventTable[eventType] = d;
		}
	}

	public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T, U> d;
		if (s_eventTable.TryGetValue(eventType, out d))
			d(arg1, arg2);
		else
			NUBroadcastMessenger.NoListener(eventType, mode);
	}
}

public static class NUBroadcastMessenger<T, U, V>
{
	static Dictionary<string, Callback<T, U, V>> s_eventTable = new Dictionary<string, Callback<T, U, V>>();

	public static void AddListener(string eventType, Callback<T, U, V> handler)
	{
		Callback<T, U, V> d;
		s_eventTable.TryGetValue(eventType, out d);
		s_eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T, U, V> handler)
	{
		Callback<T, U, V> d;
		if (s_eventTable.TryGetValue(eventType, out d))
		{
			d -= handler;
			if (d == null)
				s_eventTable.Remove(eventType);
			else
				s_eventTable[eventType] = d;
		}
	}

	public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode = MessengerMode.REQUIRE_LISTENER)
	{
		Callback<T, U, V> d;
		if (s_eventTable.TryGetValue(eventType, out d))
			d(arg1, arg2, arg3);
		else
			NUBroadcastMessenger.NoListener(eventType, mode);
	}
}
