// Stand-in for the NGUI UI library's helpers: EventDelegate, NGUITools and RealTime.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	Callback mCallback;

	public EventDelegate (Callback call) { mCallback = call; }

	/// <summary>
	/// Only a plain callback is held, while NGUI's EventDelegate can also name a target and method
	/// to call by reflection.
	/// </summary>
	public void Execute () { if (mCallback != null) mCallback(); }

	public static void Execute (List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null) list[i].Execute();
	}

	// Adds the callback unless the list already holds it.
	public static EventDelegate Add (List<EventDelegate> list, Callback callback)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list)
			if (d != null && d.mCallback == callback) return d;
		EventDelegate e = new EventDelegate(callback);
		list.Add(e);
		return e;
	}
}

public static class NGUITools
{
	public static T FindInParents<T> (GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T> (Transform t) where T : Component
	{
		for (; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
}

public static class RealTime
{
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
