// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): Invoke runs the AddListener'd actions; no persistent calls.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> m_Calls = new List<Delegate>();
		public void RemoveAllListeners() { m_Calls.Clear(); }
		// A copy, so that a listener may add or remove listeners while the event runs.
		protected Delegate[] Calls() { return m_Calls.ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { foreach (var c in Calls()) ((UnityAction)c)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in Calls()) ((UnityAction<T0>)c)(arg0); }
	}
}
