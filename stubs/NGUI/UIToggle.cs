// Stand-in for the NGUI toolkit, not NGUI: a checkbox/radio button; its value fires onChange when it changes.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>Enabled toggles, used to switch off the others of a group.</summary>
	static List<UIToggle> list = new List<UIToggle>();

	/// <summary>The toggle whose onChange is running.</summary>
	static public UIToggle current;

	/// <summary>Toggles of the same non-zero group act as radio buttons.</summary>
	public int group = 0;
	public bool startsActive = false;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	bool mIsActive;
	bool mStarted;

	/// <summary>Before Start the value is startsActive, and setting it sets startsActive.</summary>
	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set { Set(value); }
	}

	void OnEnable () { if (!list.Contains(this)) list.Add(this); }
	void OnDisable () { list.Remove(this); }

	// As NGUI: the toggle takes startsActive on Start and reports it through onChange.
	void Start ()
	{
		if (mStarted) return;
		mIsActive = !startsActive;
		mStarted = true;
		Set(startsActive);
	}

	void Set (bool state)
	{
		if (!mStarted)
		{
			startsActive = state;
			return;
		}
		if (mIsActive == state) return;

		if (state && group != 0)
		{
			foreach (UIToggle other in list.ToArray())    // toggles dropped by Host.Reset got no OnDisable: skip them
				if (other && other != this && other.group == group) other.Set(false);
		}
		mIsActive = state;

		UIToggle previous = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = previous; }
	}
}
