using UnityEngine;

/// <summary>
/// 画面から何かを破棄する
/// </summary>
public class MovieSubDestory : StepSubBase
{
	public enum STEPSUB
	{
		INIT = 0,	// 初期化
		WAIT,		// 進む
	}

	/// <summary>
	/// サブステップ
	/// </summary>
	public override int SubStep()
	{
		// The scene change is asked for only once; after that the step waits and always returns
		// LOOP.
		switch( GetSubStep() ){
		case ( int )STEPSUB.INIT:
			 
			// 起動時のオブジェクトを破棄
			App.SingletonMonoBehaviour< MovieMenu >.Instance.DestroyObjects();

			// ゲーム画面に移動
			MenuSceneTrans.GotoGame();
			SetSubStep(1);
			break;

		case ( int )STEPSUB.WAIT:
			// 遷移済みなので待機
			break;
		}
		return ( int )MovieMain.STEPMAIN.LOOP;
	}
}
