/*
 * Drives the title screen as a series of step components: INIT, FADEIN, MAIN, FADEOUT, DESTORY.
 * Each frame Update calls the current step's SubStep and reads its int result as a STEPMAIN. A
 * result of -1 keeps the current step. A listed value replaces the step component with a new one
 * on the same GameObject and calls its Init.
 */
using UnityEngine;
//--------------------------------------------------------------

/// <summary>
/// UIメインクラス
/// </summary>
public class TitleMain : App.SingletonMonoBehaviour<TitleMain>
{
	//---------------------------------------------------------

	[SerializeField]
	protected STEPMAIN m_StepMain = STEPMAIN.INIT;		///<	メインステップ

	//---------------------------------------------------------
	//SubClass
	protected StepSubBase	m_StepSubBase;				///<	サブクラス

	//---------------------------------------------------------

	protected override void OnAwake()
	{
		//タップマスクOFF
		if( App.SingletonMonoBehaviour<MenuSysManager>.Instance != null)
		{
			// Before the first step, hides the tutorial tap mask and removes all telops still on
			// screen, but only when a MenuSysManager exists.
			var tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if( tapMask != null )
			{
				tapMask.SetActive( false );
			}

			var telopManager = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager();
			if( telopManager != null )
			{
				telopManager.DestoryAll();
			}
		}

		//最初INITで開始させる
		m_StepMain = STEPMAIN.INIT;

		ChangeStep( m_StepMain );
	}

	void Update()
	{
		if( m_StepSubBase != null )
		{
			// Example: TitleSubInit returns 1 once loading is done, which casts to FADEIN and
			// swaps in TitleSubFadeIn.
			STEPMAIN retStep = (STEPMAIN)m_StepSubBase.SubStep();

			//ステップに変化がある場合は、クラスを変更する
			ChangeStep( retStep );
		}
	}
	
	private void ChangeStep( STEPMAIN retStep )
	{
		switch( retStep )
		{
		case STEPMAIN.LOOP:
			// LOOP leaves the current step component in place and does not call Init again.
			return;
			
		case STEPMAIN.INIT:
			m_StepSubBase = CreateSubClass<TitleSubInit>();
			break;

		case STEPMAIN.FADEIN:
			m_StepSubBase = CreateSubClass<TitleSubFadeIn>();
			break;
			
		case STEPMAIN.MAIN:
			m_StepSubBase = CreateSubClass<TitleSubMain>();
			break;

		case STEPMAIN.FADEOUT:
			m_StepSubBase = CreateSubClass<TitleSubFadeOut>();
			break;

		case STEPMAIN.DESTORY:
			m_StepSubBase = CreateSubClass<TitleSubDestory>();
			break;
		}

		m_StepMain = retStep;

		// サブステップの初期化を実行する.
		m_StepSubBase.Init();
	}

	/// <summary>
	/// サブクラス作成
	/// </summary>
	protected virtual ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase
	{
		//作成前に破棄する
		if( m_StepSubBase != null )
		{
			// Destroying a component takes effect at the end of the frame; the field is cleared so
			// the new component takes its place.
			GameObject.Destroy( m_StepSubBase );
			m_StepSubBase = null;
		}
		return gameObject.AddComponent<ClassType>();
	}

	/// <summary>
	/// メインステップ
	/// </summary>
	public enum STEPMAIN
	{
		LOOP = -1,		// ステップ処理なし(ループ).
		INIT,			// 初期化.
		FADEIN,			// 画面フェードイン.
		MAIN,			// 画面表示中.
		FADEOUT,		// 画面フェードアウト.
		DESTORY,		// 画面終了.
	}
}
