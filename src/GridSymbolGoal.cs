/*
 * Start or goal marker driven entirely by its Animator's Start, Standby and End states. Show and
 * Hide fire the Start and End triggers. Terminate fires End and flags removal, and Update destroys
 * the object once End has played through. While visible, Update keeps re-firing Start whenever the
 * animator sits in Standby.
 */
using System;

using UnityEngine;


// スタート・ゴールアイテム.

public class GridSymbolGoal : GridSymbol {
	private Animator	m_Animator = null;	// アニメータ.
	private bool		m_Term = false;		// 削除中か.
	private bool		m_Hide = false;		// 非表示か.
	private float		m_Timer = 0.0f;		// タイマー.

	// コンストラクタ.
	public GridSymbolGoal() {
	}

	// 初期化処理.
	public override void Initialize() {
		m_Animator = this.GetComponent<Animator>();
	}

	// 不必要になった時の処理.
	public override void Terminate() {
		m_Animator.SetTrigger("End");
		m_Term = true;
    }

	// 非表示.
	public override void Hide() {
		// The guard stops repeated Hide calls from firing End twice; Show mirrors it.
		if (m_Hide) { return; }

		m_Animator.SetTrigger("End");
		m_Hide = true;
	}

	// 表示.
	public override void Show() {
		if (!m_Hide) { return; }

		m_Animator.SetTrigger("Start");
		m_Hide = false;
	}


	// アイドル状態か.
	public override bool isIdle {
		get { return !this.onWakeUp && !this.gotoDead; }
	}

	// 初期化中か.
	public override bool onWakeUp {
		get {
			if (m_Animator != null) {

				//アイテムの取得、使用アニメーションを表示させないために使う場合がある
				if (App.SingletonMonoBehaviour<BoardItemManager>.Instance != null && App.SingletonMonoBehaviour<BoardItemManager>.Instance.IsHideGoalItem)
				{
					// While the board item manager hides the goal item, the marker never reports
					// waking up, so isIdle depends only on m_Term.
					return false;
				}

				if (m_Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Start")) { return true; }
				if (m_Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Standby")) { return true; }
			}

			return false;
		}
	}

	// 終了処理中か.
	public override bool gotoDead {
		get { return m_Term; }
	}

	// スタート時の処理.
	private void Start() {
		m_Animator = this.GetComponent<Animator>();
	}

	// 更新処理.
	private void Update() {
		if (m_Timer > 0.0f) { m_Timer -= Time.deltaTime; }

		if (!m_Hide && m_Timer <= 0.0f) {
			if (m_Animator != null) {
				if (m_Animator.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.Standby")) {
					m_Animator.SetTrigger("Start");
					// The 0.5 second timer spaces retries, so Start is re-fired at most every half
					// second while the animator stays in Standby.
					m_Timer = 0.5f;
				}
			}
		}

		if (m_Term) {
			AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(0);
			// Destruction waits until the End state has played once through (normalizedTime 1 or
			// more).
			if (m_Animator != null && info.fullPathHash == Animator.StringToHash("Base Layer.End") && info.normalizedTime >= 1.0f) {
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
