// Stand-in for Unity's animation types (Animator and friends, Animation, AnimationClip): they hold values; nothing is animated.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }

	public struct AnimatorStateInfo
	{
		public int fullPathHash { get; internal set; }
		public int shortNameHash { get; internal set; }
		public float normalizedTime { get; internal set; }
		public float length { get; internal set; }
		public bool IsName(string name) { int h = Animator.StringToHash(name); return h == fullPathHash || h == shortNameHash; }
	}

	public struct AnimatorClipInfo
	{
		public AnimationClip clip { get; internal set; }
	}

	public class AnimationClip : Object
	{
		public float frameRate = 60f;
		public float length;
	}

	[Serializable]
	public class AnimationCurve { }

	// The controller asset: the stand-in keeps only the state each layer starts in (its default state, e.g. "Idle").
	public class RuntimeAnimatorController : Object
	{
		public string defaultState;
	}

	public class AnimatorControllerParameter
	{
		public string name;
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// No controller is read and nothing plays: the current state is the one last given to Play (before that, the
	// controller's default state), it is always at its end (normalizedTime 1), and there is never a transition; a
	// trigger's state has thus played out at once and the layer is back where it was. Parameters are held.
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public AnimatorUpdateMode updateMode;
		public RuntimeAnimatorController runtimeAnimatorController;

		private int m_FullPathHash, m_ShortNameHash;
		private readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		private readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		private readonly HashSet<int> m_Triggers = new HashSet<int>();

		// Unity's hash of a state or parameter name: the CRC-32 of its UTF-8 bytes.
		public static int StringToHash(string name) { return (int)Crc32.Compute(Encoding.UTF8.GetBytes(name)); }

		public int layerCount { get { return 1; } }
		public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }
		public AnimatorControllerParameter[] parameters { get { return new AnimatorControllerParameter[0]; } }
		public bool HasState(int layerIndex, int stateID) { return false; }

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int dot = stateName.LastIndexOf('.');
			m_ShortNameHash = StringToHash(dot < 0 ? stateName : stateName.Substring(dot + 1));
			m_FullPathHash = StringToHash(dot < 0 ? GetLayerName(Math.Max(layer, 0)) + "." + stateName : stateName);
		}

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			m_ShortNameHash = m_FullPathHash = stateNameHash;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (m_FullPathHash == 0 && m_ShortNameHash == 0 && runtimeAnimatorController != null && runtimeAnimatorController.defaultState != null)
				Play(runtimeAnimatorController.defaultState, layerIndex);
			return new AnimatorStateInfo { fullPathHash = m_FullPathHash, shortNameHash = m_ShortNameHash, normalizedTime = 1f };
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) { return new[] { new AnimatorClipInfo { clip = new AnimationClip() } }; }
		public bool IsInTransition(int layerIndex) { return false; }

		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { bool v; return m_Bools.TryGetValue(id, out v) && v; }
		public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Ints[id] = value; }
		public void SetTrigger(string name) { m_Triggers.Add(StringToHash(name)); }
		public void SetTrigger(int id) { m_Triggers.Add(id); }

		public void ForceStateNormalizedTime(float normalizedTime) { }
		public void Update(float deltaTime) { }
		public void Stop() { }
	}

	// Legacy animation: nothing plays, so it is never playing.
	public class Animation : Behaviour
	{
		public bool isPlaying { get { return false; } }
		public bool Play() { return true; }
		public bool Play(string animation) { return true; }
	}

	internal static class Crc32
	{
		public static uint Compute(byte[] data)
		{
			uint crc = 0xFFFFFFFF;
			foreach (var b in data)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return crc ^ 0xFFFFFFFF;
		}
	}
}
