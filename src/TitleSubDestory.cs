using UnityEngine;

/// <summary>
/// タイトル画面　終了処理
/// </summary>
public class TitleSubDestory : StepSubBase
{
	/// <summary>
	/// 実行
	/// 継承時はこの関数をオーバーライドして使用すること.
	/// </summary>
	public override int SubStep()
	{
		// This step stays in WAIT and always returns -1, so the title flow ends here and never
		// moves on.
		switch( GetSubStep() )
		{
		case (int)STEPSUB.INIT:
			SetSubStep((int)STEPSUB.WAIT);
			break;

		case (int)STEPSUB.WAIT:
		{
		}
			break;

		}
		return -1;
	}

	public enum STEPSUB
	{
		INIT = 0,
		WAIT,
	}
}
