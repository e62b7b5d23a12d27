// Stand-in for the Unity engine (UnityEngine), not the engine: finds and calls script methods by
// name, for the lifecycle messages, SendMessage, Invoke and StartCoroutine(string).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Messages
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly Dictionary<(Type, string), MethodInfo[]> s_candidates = new Dictionary<(Type, string), MethodInfo[]>();

		// Instance methods of that name with at most one parameter, most-derived first, from the
		// script's class up to (not including) MonoBehaviour.
		static MethodInfo[] Candidates(Type type, string name)
		{
			MethodInfo[] found;
			if (s_candidates.TryGetValue((type, name), out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(Declared))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			}
			found = list.ToArray();
			s_candidates[(type, name)] = found;
			return found;
		}

		// The most-derived method of that name taking exactly that many parameters.
		internal static MethodInfo FindMethod(Type type, string name, int parameterCount)
		{
			foreach (MethodInfo m in Candidates(type, name))
				if (m.GetParameters().Length == parameterCount) return m;
			return null;
		}

		// Calls a method, rethrowing what it throws with its own stack trace.
		internal static object Call(MethodInfo method, object target, object[] args)
		{
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e) when (e.InnerException != null)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// Calls a lifecycle message (Awake, Start, ...) if the script has it; an IEnumerator result
		// is started as a coroutine.
		internal static void CallLifecycle(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return;
			object result = Call(m, mb, null);
			if (result is IEnumerator) mb.StartCoroutine((IEnumerator)result);
		}

		// Calls the message on every script of the object; returns how many received it.
		static int SendTo(GameObject go, string name, object value, bool hasValue)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy) return 0;
			int received = 0;
			foreach (Component c in go.m_components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (!Object.IsAlive(mb) || (object)mb.m_gameObject != go) continue;
				foreach (MethodInfo m in Candidates(mb.GetType(), name))
				{
					ParameterInfo[] ps = m.GetParameters();
					object[] args = null;
					if (ps.Length == 1)
					{
						Type pt = ps[0].ParameterType;
						if (hasValue && value != null && !pt.IsInstanceOfType(value)) continue;
						if (value == null && pt.IsValueType && Nullable.GetUnderlyingType(pt) == null)
						{
							if (hasValue) continue;
							args = new[] { Activator.CreateInstance(pt) };
						}
						else args = new[] { value };
					}
					received++;
					object result = Call(m, mb, args);
					if (result is IEnumerator && go.activeInHierarchy) mb.StartCoroutine((IEnumerator)result);
					break;
				}
			}
			return received;
		}

		static void NoReceiver(string name, int received)
		{
			if (received == 0) Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Send(GameObject go, string name, object value, bool hasValue)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy) return;
			NoReceiver(name, SendTo(go, name, value, hasValue));
		}

		internal static void SendUpwards(GameObject go, string name, object value, bool hasValue)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy) return;
			int received = 0;
			for (Transform t = go.transform; (object)t != null; t = t.m_parent)
				received += SendTo(t.m_gameObject, name, value, hasValue);
			NoReceiver(name, received);
		}

		internal static void Broadcast(GameObject go, string name, object value, bool hasValue)
		{
			if (!Object.IsAlive(go) || !go.activeInHierarchy) return;
			NoReceiver(name, BroadcastTo(go, name, value, hasValue));
		}

		static int BroadcastTo(GameObject go, string name, object value, bool hasValue)
		{
			int received = SendTo(go, name, value, hasValue);
			foreach (Transform child in go.transform.m_children.ToArray())
				received += BroadcastTo(child.m_gameObject, name, value, hasValue);
			return received;
		}
	}
}
