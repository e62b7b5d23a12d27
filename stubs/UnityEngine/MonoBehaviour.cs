// Stand-in for the Unity engine (UnityEngine), not the engine: the base class of scripts, with
// coroutines and Invoke. Its messages (Awake, Start, Update, ...) are called by World.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_awoken;         // Awake has run
		internal bool m_enabledActive;  // OnEnable has run and OnDisable not since
		internal bool m_started;        // Start has run

		internal override void OnEnabledChanged()
		{
			if (m_gameObject == null || !m_awoken) return;
			if (enabled) World.TryEnable(this);
			else World.Disable(this);
		}

		internal override void CopyFrom(Component source, Cloner cloner)
		{
			base.CopyFrom(source, cloner);
			cloner.CopySerializedFields(source, this, GetType(), typeof(MonoBehaviour));
		}

		// Runs the routine at once up to its first yield; it then resumes each frame after Update.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartRoutine(routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Messages.FindMethod(GetType(), methodName, 0);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return StartRoutine((IEnumerator)Messages.Call(method, this, null));
		}

		Coroutine StartRoutine(IEnumerator routine)
		{
			if (routine == null || !IsAlive(this)) return null;
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			World.AddCoroutine(c);
			c.Step();
			return c;
		}

		// Calls the method (public or not) after that many seconds of scaled time, even if this
		// behaviour is disabled.
		public void Invoke(string methodName, float time)
		{
			MethodInfo method = Messages.FindMethod(GetType(), methodName, 0);
			if (method == null)
			{
				Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
				return;
			}
			World.AddInvoke(this, method, time);
		}

		public void CancelInvoke() { World.CancelInvokes(this, null); }
		public void CancelInvoke(string methodName) { World.CancelInvokes(this, methodName); }
	}
}
