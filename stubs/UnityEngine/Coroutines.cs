// Stand-in for the Unity engine (UnityEngine), not the engine: the things a coroutine can yield
// (YieldInstruction, WaitForSeconds, Coroutine, AsyncOperation) and the stepping of a coroutine.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal AsyncOperation() { }

		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }

		internal void Complete() { isDone = true; }
	}

	// A running coroutine. Nested IEnumerators run as sub-coroutines on a stack.
	public sealed class Coroutine : YieldInstruction
	{
		const double TimeTolerance = 1e-5;

		internal readonly MonoBehaviour m_owner;
		readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		object m_waitFor;
		List<Coroutine> m_waiters;     // coroutines that yielded this one
		int m_readyFrame;
		double m_readyTime;
		internal bool m_done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_stack.Push(routine);
		}

		// True when the thing last yielded lets the coroutine go on in this frame.
		internal bool IsReady()
		{
			if (World.s_frame < m_readyFrame) return false;
			if (m_waitFor is WaitForSeconds) return Time.s_time >= m_readyTime - TimeTolerance;
			if (m_waitFor is AsyncOperation) return ((AsyncOperation)m_waitFor).isDone;
			if (m_waitFor is Coroutine) return ((Coroutine)m_waitFor).m_done;
			return true;
		}

		// Runs up to the next yield (or to the end).
		internal void Step()
		{
			while (!m_done)
			{
				if (m_stack.Count == 0)
				{
					m_done = true;
					ResumeWaiters();
					return;
				}
				IEnumerator top = m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch
				{
					m_done = true;
					throw;
				}
				if (!moved)
				{
					m_stack.Pop();
					continue;
				}
				object yielded = top.Current;
				if (yielded is IEnumerator)
				{
					m_stack.Push((IEnumerator)yielded);
					continue;
				}
				m_waitFor = yielded;
				m_readyFrame = World.s_frame + 1;
				Coroutine other = yielded as Coroutine;
				if (other != null && !other.m_done)
				{
					if (other.m_waiters == null) other.m_waiters = new List<Coroutine>();
					other.m_waiters.Add(this);
				}
				if (yielded is WaitForSeconds) m_readyTime = Time.s_time + ((WaitForSeconds)yielded).m_seconds;
				return;
			}
		}

		// A coroutine waiting for this one goes on as soon as this one ends, in the same frame.
		void ResumeWaiters()
		{
			if (m_waiters == null) return;
			foreach (Coroutine w in m_waiters)
			{
				if (w.m_done || w.m_waitFor != this) continue;
				if (!Object.IsAlive(w.m_owner) || !w.m_owner.m_gameObject.activeInHierarchy) continue;
				w.Step();
			}
			m_waiters = null;
		}
	}
}
