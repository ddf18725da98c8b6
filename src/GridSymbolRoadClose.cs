/*
 * Road-closed symbol that plays a fall-in and then reveals a particle effect. Initialize sets up
 * the FallInOut component and a hidden effect child. onWakeUp reports FallInOut.MoveWait. Update
 * switches the effect on once that turns false.
 */
using System;

using UnityEngine;


// 道閉鎖アイテム.

public class GridSymbolRoadClose : GridSymbol {
	// プレハブ設定.
	[SerializeField]
	private UnityEngine.Object m_PrefabEffect = null;		// 落下エフェクト.

	private FallInOut	m_FallControll = null;	// 落下制御.
	private GameObject	m_Effect = null;		// 落下エフェクト実体.
	private bool		m_Fall = false;			// 落下演出中か.

	// コンストラクタ.
	public GridSymbolRoadClose() {
	}

	// 初期化処理.
	public override void Initialize() {
		m_FallControll = this.GetComponent<FallInOut>();
		if (m_FallControll != null) {
			m_FallControll.InitializeIn(0.4f, false);
		}

		m_Effect = UnityEngine.Object.Instantiate(m_PrefabEffect) as GameObject;
		if (m_Effect != null) {
            m_Effect.transform.parent			= this.transform;
            m_Effect.transform.localPosition	= Vector3.zero;
            m_Effect.transform.localScale		= Vector3.one;
            m_Effect.layer						= this.gameObject.layer;
			m_Effect.AddComponent<ParticleSuicide>();
            // The effect stays inactive until the fall finishes.
            m_Effect.SetActive(false);
		}

		m_Fall = true;
	}

	// 不必要になった時の処理.
	public override void Terminate() {
	}

	// アイドル状態か.
	public override bool isIdle {
		get { return !this.onWakeUp && !this.gotoDead; }
	}

	// 初期化中か.
	public override bool onWakeUp {
		get {
			if (m_FallControll != null) {
				return m_FallControll.MoveWait();
			}
			return false;
		}
	}

	// 終了処理中か.
	public override bool gotoDead {
		get { return false; }
	}

	// スタート時の処理.
	private void Start() {
	}

	// 更新処理.
	private void Update() {
		// m_Fall makes this one-shot. Without a FallInOut component onWakeUp is always false, so
		// the effect shows on the first Update after Initialize.
		if (m_Fall && !this.onWakeUp) {
			m_Effect.SetActive(true);
			m_Fall = false;
		}
	}
}
