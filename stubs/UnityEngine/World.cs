// Stand-in for the Unity engine (UnityEngine), not the engine: the world state that the Unity
// player keeps — root objects, the frame loop, lifecycle calls, deferred destroys, level loads,
// coroutines and Invokes.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class World
	{
		const double TimeTolerance = 1e-5;

		sealed class Invocation
		{
			internal MonoBehaviour owner;
			internal MethodInfo method;
			internal double due;
			internal bool finished;
		}

		sealed class TimedDestroy
		{
			internal Object target;
			internal double due;
		}

		sealed class PendingLoad
		{
			internal string name;
			internal bool additive;
			internal AsyncOperation operation;
			internal int readyFrame;
		}

		internal static readonly List<GameObject> s_roots = new List<GameObject>();
		internal static int s_frame;        // number of the frame running, or of the last one run
		internal static bool s_inFrame;
		internal static string s_loadedLevelName = "";
		internal static readonly List<string> s_loadedLevels = new List<string>();
		internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, object> s_javaClasses = new Dictionary<string, object>();

		static readonly List<Object> s_pendingDestroys = new List<Object>();
		static readonly List<TimedDestroy> s_timedDestroys = new List<TimedDestroy>();
		static readonly List<PendingLoad> s_loads = new List<PendingLoad>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<Invocation> s_invokes = new List<Invocation>();

		internal static void Reset()
		{
			foreach (GameObject go in AllObjects(true))
			{
				foreach (Component c in go.m_components) c.m_destroyed = true;
				go.m_destroyed = true;
			}
			s_roots.Clear();
			s_frame = 0;
			s_inFrame = false;
			s_loadedLevelName = "";
			s_loadedLevels.Clear();
			s_scenes.Clear();
			s_javaClasses.Clear();
			s_pendingDestroys.Clear();
			s_timedDestroys.Clear();
			s_loads.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
		}

		// ---- Scene graph ----

		internal static void AddRoot(GameObject go) { s_roots.Add(go); }

		// Every GameObject of the scene, depth first; only those active in hierarchy unless asked.
		internal static IEnumerable<GameObject> AllObjects(bool includeInactive)
		{
			foreach (GameObject root in s_roots.ToArray())
				foreach (GameObject go in Tree(root, includeInactive))
					yield return go;
		}

		static IEnumerable<GameObject> Tree(GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.m_activeSelf) yield break;
			yield return go;
			foreach (Transform child in go.transform.m_children.ToArray())
				foreach (GameObject g in Tree(child.m_gameObject, includeInactive))
					yield return g;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			foreach (GameObject go in AllObjects(false))
			{
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (type.IsInstanceOfType(c)) yield return c;
			}
		}

		// Scripts that are enabled and active in hierarchy, in scene order.
		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in AllObjects(false))
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour && ((MonoBehaviour)c).m_enabledActive) list.Add((MonoBehaviour)c);
			return list;
		}

		// ---- Lifecycle ----

		internal static void ComponentActivated(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null)
			{
				c.OnObjectActivated();
				return;
			}
			if (!Object.IsAlive(mb)) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Messages.CallLifecycle(mb, "Awake");
			}
			TryEnable(mb);
		}

		internal static void TryEnable(MonoBehaviour mb)
		{
			if (Object.IsAlive(mb) && mb.enabled && !mb.m_enabledActive && mb.m_gameObject.activeInHierarchy)
			{
				mb.m_enabledActive = true;
				Messages.CallLifecycle(mb, "OnEnable");
			}
		}

		internal static void Disable(MonoBehaviour mb)
		{
			if (!mb.m_enabledActive) return;
			mb.m_enabledActive = false;
			Messages.CallLifecycle(mb, "OnDisable");
		}

		// The object just became active in hierarchy: Awake (the first time) and OnEnable, then
		// the same for its active children.
		internal static void ActivateTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				if ((object)c.m_gameObject == go) ComponentActivated(c);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.m_gameObject.activeInHierarchy) ActivateTree(child.m_gameObject);
		}

		// The object just became inactive in hierarchy: OnDisable, and its coroutines and Invokes
		// stop; then the same for the children that were active.
		internal static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				StopCoroutines(mb);
				CancelInvokes(mb, null);
				Disable(mb);
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				if (child.m_gameObject.m_activeSelf) DeactivateTree(child.m_gameObject);
		}

		// ---- Frame ----

		internal static void RunFrame(float deltaTime)
		{
			if (s_inFrame) throw new InvalidOperationException("Host.Frame cannot run inside a frame.");
			s_frame++;
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			s_inFrame = true;
			try
			{
				List<MonoBehaviour> behaviours = ActiveBehaviours();
				foreach (MonoBehaviour mb in behaviours)
				{
					if (mb.m_started || !mb.m_enabledActive || !Object.IsAlive(mb)) continue;
					mb.m_started = true;
					Messages.CallLifecycle(mb, "Start");
				}
				foreach (MonoBehaviour mb in behaviours)
					if (mb.m_started && mb.m_enabledActive && Object.IsAlive(mb)) Messages.CallLifecycle(mb, "Update");

				RunCoroutines();
				RunTimers();

				foreach (MonoBehaviour mb in ActiveBehaviours())
					if (mb.m_started && mb.m_enabledActive && Object.IsAlive(mb)) Messages.CallLifecycle(mb, "LateUpdate");

				FlushDestroys();
				RunLoads();
			}
			finally
			{
				s_inFrame = false;
				Input.EndFrame();
			}
		}

		// ---- Coroutines and Invoke ----

		internal static void AddCoroutine(Coroutine c) { s_coroutines.Add(c); }

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
			{
				if (c.m_done) continue;
				if (!Object.IsAlive(c.m_owner) || !c.m_owner.m_gameObject.activeInHierarchy)
				{
					c.m_done = true;
					continue;
				}
				if (c.IsReady()) c.Step();
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_coroutines)
				if ((object)c.m_owner == owner) c.m_done = true;
		}

		internal static void AddInvoke(MonoBehaviour owner, MethodInfo method, float delay)
		{
			s_invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_time + delay });
		}

		internal static void CancelInvokes(MonoBehaviour owner, string methodName)
		{
			foreach (Invocation i in s_invokes)
				if ((object)i.owner == owner && (methodName == null || i.method.Name == methodName)) i.finished = true;
		}

		// Invokes that are due, then timed destroys that are due.
		static void RunTimers()
		{
			foreach (Invocation i in s_invokes.ToArray())
			{
				if (i.finished || Time.s_time < i.due - TimeTolerance) continue;
				i.finished = true;
				if (Object.IsAlive(i.owner)) Messages.Call(i.method, i.owner, null);
			}
			s_invokes.RemoveAll(i => i.finished);

			foreach (TimedDestroy d in s_timedDestroys.ToArray())
			{
				if (Time.s_time < d.due - TimeTolerance) continue;
				s_timedDestroys.Remove(d);
				if (!s_pendingDestroys.Contains(d.target)) s_pendingDestroys.Add(d.target);
			}
		}

		// ---- Destroy ----

		internal static void Destroy(Object obj, float delay)
		{
			if (!Object.IsAlive(obj)) return;
			if (delay > 0f) s_timedDestroys.Add(new TimedDestroy { target = obj, due = Time.s_time + delay });
			else if (!s_pendingDestroys.Contains(obj)) s_pendingDestroys.Add(obj);
		}

		static void FlushDestroys()
		{
			while (s_pendingDestroys.Count > 0)
			{
				Object[] batch = s_pendingDestroys.ToArray();
				s_pendingDestroys.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		// OnDisable (if it was enabled and active) and OnDestroy (if it had awoken), then the
		// object leaves the scene and reads as null from then on.
		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj)) return;
			GameObject go = obj as GameObject;
			Component component = obj as Component;
			if (go != null)
			{
				if (go.activeInHierarchy) DeactivateTree(go);
				DestroyTree(go);
				Transform t = go.transform;
				if ((object)t.m_parent != null) t.m_parent.m_children.Remove(t);
				else s_roots.Remove(go);
			}
			else if (component != null)
			{
				if (component is Transform)
				{
					Debug.LogError("Destroying the Transform component is not permitted. Destroy the GameObject instead.");
					return;
				}
				MonoBehaviour mb = component as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb);
					CancelInvokes(mb, null);
					Disable(mb);
					if (mb.m_awoken) Messages.CallLifecycle(mb, "OnDestroy");
				}
				if (component.m_gameObject != null) component.m_gameObject.m_components.Remove(component);
				component.m_destroyed = true;
			}
			else obj.m_destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb);
					CancelInvokes(mb, null);
					if (mb.m_awoken && !mb.m_destroyed) Messages.CallLifecycle(mb, "OnDestroy");
				}
				c.m_destroyed = true;
			}
			foreach (Transform child in go.transform.m_children.ToArray()) DestroyTree(child.m_gameObject);
			go.m_destroyed = true;
		}

		// ---- Level loading ----

		internal static AsyncOperation RequestLoad(string name, bool additive, bool async)
		{
			PendingLoad load = new PendingLoad { name = name, additive = additive };
			load.readyFrame = async || !s_inFrame ? s_frame + 1 : s_frame;
			if (async) load.operation = new AsyncOperation();
			s_loads.Add(load);
			return load.operation;
		}

		internal static bool IsLoadingAsync()
		{
			foreach (PendingLoad l in s_loads)
				if (l.operation != null) return true;
			return false;
		}

		static void RunLoads()
		{
			foreach (PendingLoad load in s_loads.ToArray())
			{
				if (load.readyFrame > s_frame) continue;
				s_loads.Remove(load);
				// A non-additive load whose name has no registered builder, null included, still
				// destroys the roots not kept on load and is recorded as loaded with nothing
				// built. Unity instead logs an error for a level that is not in the build settings
				// and keeps the current scene.
				if (!load.additive)
				{
					foreach (GameObject root in s_roots.ToArray())
						if (!root.m_keepOnLoad) DestroyNow(root);
				}
				Action build;
				if (load.name != null && s_scenes.TryGetValue(load.name, out build)) build();
				if (!load.additive) s_loadedLevelName = load.name;
				s_loadedLevels.Add(load.name);
				if (load.operation != null) load.operation.Complete();
			}
		}
	}
}
