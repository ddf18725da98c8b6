using UnityEngine;

/// <summary>
/// 起動時ムービーのステップ制御
/// </summary>
public class MovieMain : App.SingletonMonoBehaviour<MovieMain>
{
	//----------------------------------------------.
	//  Public members.
	//----------------------------------------------.
	/// @brief Main step machine.
	public enum STEPMAIN
	{
		/// <summary>
		/// LOOP means stay in the current step, so a SubStep can return it every frame.
		/// </summary>
		LOOP = -1,	/// < For not change.
		INIT,		/// < Initialize.
		MAIN,		/// < Main loop.
		FADEOUT,	/// < Fade out.
		DESTORY,	/// < Destroy.
	}

	//----------------------------------------------.
	//  Protected members.
	//----------------------------------------------.
	/// @brief STEPMAIN
	[SerializeField]
	protected STEPMAIN m_StepMain = STEPMAIN.INIT;
	
	// 各ステップのそれぞれのサブステップを保持する
	protected StepSubBase m_StepSubBase = null;

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	protected override void OnAwake()
	{
		m_StepMain = STEPMAIN.INIT;
		// INIT is built in Awake so the first Update already has a step to run.
		ChangeStep( m_StepMain );
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update()
	{
		// A step returns the next main step; any value but LOOP replaces the current step.
		if( m_StepSubBase != null ){
			STEPMAIN retStep = ( STEPMAIN )m_StepSubBase.SubStep();
			ChangeStep( retStep );
		}
	}

	/// <summary>
	/// Change step.
	/// </summary>
	/// <param name="retStep">Ret step.</param>
	private void ChangeStep( STEPMAIN retStep )
	{
		if( retStep == STEPMAIN.LOOP ){
			// LOOPは変更しない
			return;
		}

		switch( retStep ){
			// 開始時初期化用
		case STEPMAIN.INIT:
			m_StepSubBase = CreateSubClass<MovieSubInit>();
			break;

		// メインループ
		case STEPMAIN.MAIN:
			m_StepSubBase = CreateSubClass<MovieSubMain>();
			break;

		// 画面終わりのフェードアウト
		case STEPMAIN.FADEOUT:
			m_StepSubBase = CreateSubClass<MovieSubFadeOut>();
			break;

		// 画面終わりの破棄処理
		case STEPMAIN.DESTORY:
			m_StepSubBase = CreateSubClass<MovieSubDestory>();
			break;
		}

		// A value with no case keeps the previous step object, yet its Init is still called again.
		m_StepMain		= retStep;		// 行き先を保持する
		m_StepSubBase.Init();
	}

	/// <summary>
	/// 新しいステップの作成を行う
	/// </summary>
	virtual protected ClassType CreateSubClass<ClassType>() where ClassType : StepSubBase
	{
		// もし以前使っていたものがあれば破棄しちゃう
		if( m_StepSubBase != null ){
			// The previous step component is destroyed before the new one is added, so only one
			// step runs at a time.
			Destroy( m_StepSubBase );
			m_StepSubBase = null;
		}

		return gameObject.AddComponent< ClassType >();	// 送られてきた型のインスタンスのデータ生存時間はココ
	}
}
