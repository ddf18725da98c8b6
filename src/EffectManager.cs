/*
 * Tracks effect instances created from prefabs and removes them in Update. An entry goes when its
 * countdown runs out, when it is flagged auto-destroy and its particles and animator have
 * finished, or when its GameObject was destroyed elsewhere. Delayed creations wait in a second
 * list until a real-time deadline, then go through the same Create path. Every Create and
 * CreateDelay overload funnels into the four-argument version.
 */
using UnityEngine; 
using System.Collections.Generic; 

/// <summary>
/// エフェクト管理クラス
/// 例：CreateメソッドでPrefabからエフェクトを作る
///       DestoryAllで全てのエフェクトを削除する
/// </summary>
public class EffectManager : App.SingletonMonoBehaviour<EffectManager>
{
	/// <summary>
	/// One tracked instance; a positive m_StopTime is the number of seconds left, and -1 or 0 means
	/// no timer.
	/// </summary>
	protected class Data
	{
		public GameObject       m_GameObject;
		public ParticleSystem[] m_ParticleSystem;
		public Animator         m_Animator;
		public bool             m_AutoDestory;
		public float            m_StopTime              = -1.0f;
	}
	
	/// <summary>
	/// Pending creation: m_RealTime is an absolute realtimeSinceStartup deadline, and m_Trans
	/// supplies only a position.
	/// </summary>
	protected class CreateDelayData
	{
		public float       m_RealTime;
		public GameObject  m_Prefab;
		public Transform   m_Trans;
		public bool        m_AutoDestory;
		public float       m_StopTime              = -1.0f;
	}
	
	protected List< Data >            m_EffectDataList;
	protected List< CreateDelayData > m_EffectCreateDelayDataList;
	
	[ SerializeField ] protected Transform m_Parent;

	protected override void OnAwake()
	{
		// Keeps the manager's object alive across scene loads, along with effects parented under
		// it.
		DontDestroyOnLoad( this );
		
		m_EffectDataList            = new List< Data >();
		m_EffectCreateDelayDataList = new List< CreateDelayData >();
		
		// The serialized parent is overwritten with the manager's own transform; SetParent changes
		// it for later creations.
		m_Parent = gameObject.transform;
	}
	
	private void Update()
	{
		if( m_EffectDataList.Count > 0 )
		{
			// 停止する時間があるパーティクルを停止する
			List< Data > destoryDataList = m_EffectDataList.FindAll( ( Data x ) => 
			{
				return x.m_StopTime > 0.0f;
			} );
			

			// FindAll returns a new list, so DestoryData can remove entries from m_EffectDataList
			// while this loop runs. The countdown uses scaled deltaTime: 2.0 at 60 fps lasts about
			// 120 frames and freezes while timeScale is 0.
			for( int i = 0; i < destoryDataList.Count; i++ )
			{
				destoryDataList[ i ].m_StopTime -= Time.deltaTime;
				if( destoryDataList[ i ].m_StopTime <= 0.0f )
				{
					DestoryData( destoryDataList[ i ].m_GameObject );
				}
			}
			
			// 停止時間の指定は無いがAuto Destoryにチェックが入っているパーティクルを停止する
			destoryDataList = m_EffectDataList.FindAll( ( Data x ) => 
			{
				bool flag = true;
				
				return x.m_AutoDestory == flag;
			} );
			
			// Auto-destroy entries are checked every frame and go on the first frame IsAnimation
			// reports nothing playing.
			for( int i = 0; i < destoryDataList.Count; i++ )
			{
				if( !IsAnimation( destoryDataList[ i ] ) )
				{
					DestoryData( destoryDataList[ i ].m_GameObject );
				}
			}
			
			// Dataリストからすでに消されたゲームオブジェクトの情報を消す
			destoryDataList = m_EffectDataList.FindAll( ( Data x ) => 
			{
				return x.m_GameObject == null;
			} );
			
			// Catches objects destroyed outside the manager, which Unity's == null reports as
			// null.
			for( int i = 0; i < destoryDataList.Count; i++ )
			{
				DestoryData( destoryDataList[ i ] );
			}
		}
		
		// チェックリストにあるものをエフェクトデータに送る
		if( m_EffectCreateDelayDataList.Count > 0 )
		{
			// Runs backwards so that Remove, which shifts later items down, leaves the indices
			// still to be visited in place.
			for( int i = m_EffectCreateDelayDataList.Count - 1; i >= 0 ; --i )
			{
				if( Time.realtimeSinceStartup >= m_EffectCreateDelayDataList[i].m_RealTime )
				{
					CreateDelayData delayData = m_EffectCreateDelayDataList[ i ];
					
					// The clone is parented to m_Parent as it stands now, not to the queued
					// transform, and only that transform's world position is copied.
					GameObject clone = Create ( delayData.m_Prefab, m_Parent, delayData.m_StopTime, delayData.m_AutoDestory );
					clone.transform.position = delayData.m_Trans.position;
					
					m_EffectCreateDelayDataList.Remove( delayData );
				}
			}
		}
	}

	public void SetParent( Transform parent )
	{
		m_Parent = parent;
	}

	// PrefabからEffectを表示
	public GameObject Create( GameObject prefab, bool autoDestory = false )
	{
		return Create( prefab, m_Parent, -1.0f, autoDestory );
	}

	// 親オブジェクトを指定してPrefabからEffectを表示
	public GameObject Create( GameObject prefab, Transform parent, bool autoDestory = false )
	{
		return Create( prefab, parent, -1.0f, autoDestory );
	}

	// 指定時間後にEffectを消す
	public GameObject Create( GameObject prefab, float stopTime, bool autoDestory = false )
	{
		return Create( prefab, m_Parent, stopTime, autoDestory );
	}

	// 親オブジェクトと削除時間を指定してPrefabからEffectを表示
	public GameObject Create( GameObject prefab, Transform parent, float stopTime, bool autoDestory = false )
	{
		// SetParent with false keeps the prefab's local position, rotation and scale relative to
		// the new parent. All particle systems and the first animator are cached now, so
		// components added later are not seen.
		GameObject gameObject = GameObject.Instantiate( prefab );
		gameObject.transform.SetParent( parent, false );
		
		Data data = new Data();
		
		data.m_GameObject       = gameObject;
		data.m_ParticleSystem   = gameObject.GetComponentsInChildren< ParticleSystem >();
		data.m_Animator         = gameObject.GetComponentInChildren< Animator >();
		data.m_AutoDestory      = autoDestory;
		data.m_StopTime         = stopTime;
		
		m_EffectDataList.Add( data );
		
		return data.m_GameObject;
	}
	
	public void CreateDelay( GameObject prefab, Transform trans, float delayTime, bool autoDestory = false )
	{
		CreateDelay( prefab, trans, delayTime, -1.0f, autoDestory );
	}
	
	public void CreateDelay( GameObject prefab, float delayTime, float stopTime, bool autoDestory = false )
	{
		CreateDelay( prefab, m_Parent, delayTime,  stopTime, autoDestory );	
	}
	
	public void CreateDelay( GameObject prefab, Transform trans, float delayTime, float stopTime, bool autoDestory = false )
	{
		CreateDelayData data = new CreateDelayData();
		
		// Uses unscaled real time: queued at 10.0 s with a 0.5 delay, it is created on the first
		// Update at or after 10.5 s.
		data.m_RealTime       = Time.realtimeSinceStartup + delayTime;
		data.m_Prefab         = prefab;
		data.m_Trans          = trans;
		data.m_AutoDestory    = autoDestory;
		data.m_StopTime       = stopTime;
		
		m_EffectCreateDelayDataList.Add( data );
	}

	// データリストから特定のパーティクルを削除する
	public void DestoryData( GameObject gameObject )
	{
		// Only the first matching entry is removed; an untracked object is ignored.
		Data data = m_EffectDataList.Find( ( Data x ) => 
		{
			return x.m_GameObject == gameObject;
		} );
		
		if( data != null )
		{
			DestoryData( data );
		}
	}

	// データリストから特定のパーティクルを削除する
	private void DestoryData( Data data )
	{
		// Destroy takes effect at the end of the frame, but the entry leaves the list immediately.
		if( data != null )
		{
			if( data.m_GameObject != null )
			{
				Destroy( data.m_GameObject );
				data.m_GameObject = null;
			}

			data.m_ParticleSystem = null;
			data.m_Animator       = null;

			m_EffectDataList.Remove( data );
		}
	}
	
	// データリストから全部パーティクルを削除する
	public void DestoryAll()
	{
		// Pending delayed creations are left queued, so they still appear after this call.
		for( int i = m_EffectDataList.Count - 1; i >= 0 ; --i )
		{
			if( m_EffectDataList[ i ].m_GameObject != null )
			{
				Destroy( m_EffectDataList[ i ].m_GameObject );
			}
			m_EffectDataList[ i ].m_GameObject = null;
			m_EffectDataList[ i ].m_ParticleSystem = null;
			m_EffectDataList[ i ].m_Animator = null;
		}
		
		m_EffectDataList.RemoveRange(0, m_EffectDataList.Count);
	}
	
	// データリストにある情報を元にゲームオブジェクトを探し配列で出力する
	public GameObject[] FindGameObjects( string name )
	{
		// Matches exact names; Unity names instantiated clones with a "(Clone)" suffix unless they
		// are renamed.
		List< Data > dataList = m_EffectDataList.FindAll( ( Data x ) => 
		{
			return x.m_GameObject.name == name;
		} );
		
		GameObject[] gameObjects = new GameObject[ dataList.Count ];
		for( int i = 0; i < gameObjects.Length; ++i )
		{
			gameObjects[ i ] = dataList[ i ].m_GameObject;
		}
		
		return gameObjects;
	}
	
	// データリストにある情報を元にゲームオブジェクトを探す
	public GameObject FindGameObject( string name )
	{
		Data data = m_EffectDataList.Find( ( Data x ) => 
		{
			return x.m_GameObject.name == name;
		} );
		
		// Returns null when no effect has that name, since Find returns null.
		return data != null ? data.m_GameObject : null;
	}
	
	public ParticleSystem[] GetParticleSystem( GameObject gameObject )
	{
		Data data = m_EffectDataList.Find( ( Data x ) => 
		{
			return x.m_GameObject == gameObject;
		} );
		
		return data.m_ParticleSystem;
	}


	public Animator GetAnimator( GameObject gameObject )
	{
		Data data = m_EffectDataList.Find( ( Data x ) => 
		{
			return x.m_GameObject == gameObject;
		} );

		return data.m_Animator;
	}

	/// <summary>
	/// Returns false for an object the manager does not track.
	/// </summary>
	protected bool IsAnimation( GameObject gameObject )
	{
		Data data = m_EffectDataList.Find( ( Data x ) => 
		{
			return x.m_GameObject == gameObject;
		} );
		
		if( data != null )
		{
			return IsAnimation( data );
		}
		
		return false;
	}
	
	// アニメーションが終了しているかどうか
	protected bool IsAnimation( Data data )
	{
		// True if any non-null particle system is alive and not stopped, or if the animator is in
		// a transition or layer 0 has not ended. For example, one stopped system and one live one
		// give true.
		bool isIn = false;
		
		if( data.m_ParticleSystem != null )
		{
			for( int i = 0; i < data.m_ParticleSystem.Length; i++ )
			{
				if( data.m_ParticleSystem[i] == null )
				{
					continue;
				}

				if( data.m_ParticleSystem[i].IsAlive() &&
				    !data.m_ParticleSystem[i].isStopped )
				{
					isIn = true;
				}
			}
		}
		
		if( data.m_Animator != null )
		{
			if( AnimatorUtil.IsAnimationInTransition( data.m_Animator ) )
			{
				isIn = true;
			}
			
			if( AnimatorUtil.IsAnimationEnd(data.m_Animator, 0) != true )
			{
				isIn = true;
			}
		}

		return isIn;
	}
}
