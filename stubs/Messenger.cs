// Stand-in for the Messenger event hub: listeners by event name, called on Broadcast, dropped when a scene loads.
using System;
using System.Collections.Generic;

public static class Messenger {
	static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();
	static Messenger() { UnityEngine.Engine.sceneLoaded += listeners.Clear; }
	internal static void Add(string eventType, Delegate handler) {
		listeners.TryGetValue(eventType, out Delegate old);
		listeners[eventType] = Delegate.Combine(old, handler);
	}
	internal static Delegate Get(string eventType) {
		listeners.TryGetValue(eventType, out Delegate d);
		return d;
	}
	public static void AddListener(string eventType, Action handler) { Add(eventType, handler); }
	public static void Broadcast(string eventType) { (Get(eventType) as Action)?.Invoke(); }
}

public static class Messenger<T> {
	public static void AddListener(string eventType, Action<T> handler) { Messenger.Add(eventType, handler); }
	public static void Broadcast(string eventType, T arg) { (Messenger.Get(eventType) as Action<T>)?.Invoke(arg); }
}

public static class Messenger<T, U> {
	public static void AddListener(string eventType, Action<T, U> handler) { Messenger.Add(eventType, handler); }
	public static void Broadcast(string eventType, T arg1, U arg2) { (Messenger.Get(eventType) as Action<T, U>)?.Invoke(arg1, arg2); }
}
