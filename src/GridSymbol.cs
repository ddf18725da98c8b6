/*
 * Abstract base for grid symbols. Every hook is an empty virtual, and by default a symbol reports
 * idle, never waking up and never dying.
 */
using UnityEngine;

// グリッドアイテムのベースクラス.

public abstract class GridSymbol : MonoBehaviour {
	// コンストラクタ.
	protected GridSymbol() {
	}

	// 初期化処理.
	public virtual void Initialize() {
	}

	// 不必要になった時の処理.
	public virtual void Terminate() {
	}

	// 表示.
	public virtual void Show() {
	}

	// 非表示.
	public virtual void Hide() {
	}

	// アイドル状態か.
	public virtual bool isIdle {
		// Subclasses instead derive idle from onWakeUp and gotoDead.
		get { return true; }
	}

	// 初期化中か.
	public virtual bool onWakeUp {
		get { return false; }
	}

	// 終了処理中か.
	public virtual bool gotoDead {
		get { return false; }
	}

	// スタート処理.
	private void Start() {
	}

	// 更新処理.
	private void Update() {
	}
}
