using UnityEngine;

namespace App
{
	/// <summary>
	/// シングルトンにしたいMonoBehaviourはこのクラスを継承してください。
	/// Instance is the live instance, or null while none exists (it is never created on demand).
	/// </summary>
	public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance { get; private set; }

		protected void Awake()
		{
			Instance = this as T;
			OnAwake();
		}

		/// <summary>Setup of the subclass, run from Awake after the instance is registered.</summary>
		protected virtual void OnAwake()
		{
		}

		protected virtual void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}
	}
}
