// Stand-in for Unity's UnityEngine.Events (UnityAction, UnityEvent): Invoke runs the AddListener'd actions, then the
// persistent calls (a target's public method by name, as a scene or prefab file holds them; Instantiate copies them with
// the target mapped to its copy).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> m_Calls = new List<Delegate>();
		[SerializeField] private List<Object> m_PersistentTargets = new List<Object>();
		[SerializeField] private List<string> m_PersistentMethods = new List<string>();
		public void RemoveAllListeners() { m_Calls.Clear(); }
		/// <summary>The host's entry (a scene or prefab file's part): a persistent call of target's method.</summary>
		public void AddPersistentListener(Object target, string methodName) { m_PersistentTargets.Add(target); m_PersistentMethods.Add(methodName); }
		// A copy, so that a listener may add or remove listeners while the event runs.
		protected Delegate[] Calls(Type call) { return m_Calls.Concat(m_PersistentTargets.Select((t, i) => Delegate.CreateDelegate(call, t, m_PersistentMethods[i]))).ToArray(); }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { foreach (var c in Calls(typeof(UnityAction))) ((UnityAction)c)(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in Calls(typeof(UnityAction<T0>))) ((UnityAction<T0>)c)(arg0); }
	}
}
