using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Type-keyed publish/subscribe bus for GameEvents. Listeners are called for the exact runtime
/// type of the triggered event, in the order they were added. Adding, removing or triggering
/// from inside a listener is safe: a trigger works on a snapshot of the listeners, and a
/// listener removed during it is not called afterwards.
/// </summary>
public class EventManager : Bribedex.Singleton<EventManager>
{
	public delegate void EventDelegate<T>(T e) where T : GameEvent;

	private class Listener
	{
		public Delegate original;
		public Action<GameEvent> invoke;
		public bool once;
		public bool removed;
	}

	private Dictionary<Type, List<Listener>> listeners = new Dictionary<Type, List<Listener>>();

	/// <summary>
	/// The bus outlives scene loads, as its listeners come and go with each scene.
	/// </summary>
	void Awake()
	{
		if (transform.parent == null)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		Add(del, false);
	}

	/// <summary>
	/// The listener is removed just before its first call.
	/// </summary>
	public void AddListenerOnce<T>(EventDelegate<T> del) where T : GameEvent
	{
		Add(del, true);
	}

	public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
	{
		if (del == null)
		{
			return;
		}
		List<Listener> list;
		if (!listeners.TryGetValue(typeof(T), out list))
		{
			return;
		}
		for (int i = list.Count - 1; i >= 0; i--)
		{
			if (list[i].original.Equals(del))
			{
				list[i].removed = true;
				list.RemoveAt(i);
			}
		}
	}

	public void TriggerEvent(GameEvent e)
	{
		if (e == null)
		{
			return;
		}
		List<Listener> list;
		if (!listeners.TryGetValue(e.GetType(), out list) || list.Count == 0)
		{
			return;
		}
		Listener[] snapshot = list.ToArray();
		foreach (Listener listener in snapshot)
		{
			if (listener.removed)
			{
				continue;
			}
			if (listener.once)
			{
				listener.removed = true;
				list.Remove(listener);
			}
			listener.invoke(e);
		}
	}

	/// <summary>
	/// A delegate that is already listening for the type is not added a second time.
	/// </summary>
	private void Add<T>(EventDelegate<T> del, bool once) where T : GameEvent
	{
		if (del == null)
		{
			return;
		}
		List<Listener> list;
		if (!listeners.TryGetValue(typeof(T), out list))
		{
			list = new List<Listener>();
			listeners[typeof(T)] = list;
		}
		foreach (Listener existing in list)
		{
			if (existing.original.Equals(del))
			{
				return;
			}
		}
		Listener listener = new Listener();
		listener.original = del;
		listener.invoke = delegate (GameEvent e) { del((T)e); };
		listener.once = once;
		list.Add(listener);
	}
}
