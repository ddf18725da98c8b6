/*
 * Base class that gives each MonoBehaviour subtype T one shared instance. The instance property
 * returns the cached object, or else finds one in the scene, or else creates a new GameObject
 * named after T and adds a T to it. Awake keeps only the resolved instance and runs OnAwake for
 * it, while OnApplicationQuit clears the cache.
 */
using UnityEngine;
 
namespace FenreTec {
    /// <summary>
    /// シングルトンにしたいMonoBehaviourはこのクラスを継承してください
    /// </summary>
    /// <example>
    /// <code>
    /// public class SampleClass : SingletonMonoBehaviour<SampleClass> {
    ///		public void Sample(){
    ///		}
    ///	}
    /// </code>
    /// </example>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour {
        /// <summary>
        /// Static fields are per closed generic type, so each T keeps its own cache.
        /// </summary>
        static T instance_;
 
        static public T instance {
            get {
                if( instance_ == null ) {
                    instance_ = (T) FindObjectOfType( typeof(T) );
 
                    if( instance_ == null ) {
                        var t = new GameObject();
                        t.name = typeof(T).ToString();
                        instance_ = t.AddComponent<T>();
                    }
                }
 
                return instance_;
            }
        }
 
        public virtual void OnApplicationQuit() {
            instance_ = null;
        }

		protected void Awake()
		{
			// Calling instance here may itself find or create the object; Destroy(this) removes
			// only this duplicate component, not its GameObject.
			if(SingletonMonoBehaviour<T>.instance != this)
				Destroy(this);
			else
				OnAwake();
		}

		protected virtual void OnAwake() {}
    }
}
