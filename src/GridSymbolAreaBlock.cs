/*
 * Area block symbol whose lifetime is driven by two child effects. Start instantiates the block
 * effect under this transform. Terminate spawns the open effect and marks the symbol for removal.
 * Update then destroys the object once the block effect's dead animation has finished. gotoDead
 * depends only on the open effect existing, so isIdle turns false as soon as Terminate succeeds.
 */
using System;

using UnityEngine;

// エリアブロック配置アイテム.

public class GridSymbolAreaBlock : GridSymbol {
	// プレハブ設定.
	[SerializeField]
	private UnityEngine.Object m_PrefabBlockEffect = null;		// ブロックエフェクト.
	[SerializeField]
	private UnityEngine.Object m_PrefabOpenEffect = null;		// 解放エフェクト.

	private GameObject	m_BlockEffect = null;					// ブロックエフェクト実体.
	private GameObject	m_OpenEffect = null;					// 解放エフェクト実体.
	private bool		m_Term = false;							// 削除中か.

	// コンストラクタ.
	public GridSymbolAreaBlock() {
	}

	// 初期化処理.
	public override void Initialize() {
	}

	// 不必要になった時の処理.
	public override void Terminate() {
		// If the open-effect prefab does not instantiate as a GameObject, nothing below runs,
		// m_Term stays false and the symbol is never destroyed.
		m_OpenEffect = UnityEngine.Object.Instantiate(m_PrefabOpenEffect) as GameObject;
		if (m_OpenEffect != null) {
			m_OpenEffect.transform.parent			= this.transform;
			m_OpenEffect.transform.localPosition	= Vector3.zero;
			m_OpenEffect.transform.localScale		= Vector3.one;
			m_OpenEffect.layer						= this.gameObject.layer;

			//雲出現中に通行できるようになった時、雲が消えるまで待機してしまうため、
			// エフェクトの雲が出現アニメをしてる場合は消滅アニメを再生する
			Animator blockAnim = m_BlockEffect.GetComponentInChildren<Animator>();
			if (blockAnim != null)
			{
				// Only the cloud state is redirected; restarting the dead state at time 0 lets
				// Update's completion check end the symbol without waiting for the cloud.
				if ( blockAnim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.EF_AreaBlock_cloud"))
				{
					blockAnim.Play(Animator.StringToHash("Base Layer.EF_AreaBlock_dead"), 0, 0.0f);
				}
			}

        	m_Term = true;
		}
	}


	// アイドル状態か.
	public override bool isIdle {
		get { return !this.onWakeUp && !this.gotoDead; }
	}

	// 初期化中か.
	public override bool onWakeUp {
		get { return false; }
	}

	// 終了処理中か.
	public override bool gotoDead {
		get { return m_OpenEffect != null; }
	}

	// スタート処理.
	private void Start() {
		m_BlockEffect = UnityEngine.Object.Instantiate(m_PrefabBlockEffect) as GameObject;
		if (m_BlockEffect != null) {
			m_BlockEffect.transform.parent			= this.transform;
			m_BlockEffect.transform.localPosition	= Vector3.zero;
			m_BlockEffect.transform.localScale		= Vector3.one;
			m_BlockEffect.layer						= this.gameObject.layer;
		}
	}

	// 更新処理.
	private void Update() {
		if (m_Term) {					
			Animator animator = m_BlockEffect.GetComponentInChildren<Animator>();
			if (animator != null) {
				// The empty branch keeps the object alive while the dead clip plays
				// (normalizedTime below 1). Any other state, or a finished clip, destroys it on
				// that frame.
				if (animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.EF_AreaBlock_dead") && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1.0f){
                }else{
    				UnityEngine.Object.Destroy(this.gameObject);
                }
			}else{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
