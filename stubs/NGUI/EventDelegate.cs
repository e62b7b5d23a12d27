// Stand-in for the NGUI toolkit, not NGUI: a callback kept in the event lists of toggles, sliders and tweens.
using System.Collections.Generic;

public class EventDelegate
{
	public delegate void Callback ();

	Callback callback;

	public EventDelegate (Callback call) { callback = call; }

	public void Execute ()
	{
		if (callback != null) callback();
	}

	/// <summary>Runs every delegate of a snapshot of the list, so callbacks may change the list.</summary>
	static public void Execute (List<EventDelegate> list)
	{
		foreach (EventDelegate d in list.ToArray()) d.Execute();
	}

	/// <summary>Adds the callback unless the list already holds it.</summary>
	static public void Add (List<EventDelegate> list, Callback call)
	{
		foreach (EventDelegate d in list)
			if (Equals(d.callback, call)) return;
		list.Add(new EventDelegate(call));
	}
}
