/*
 * Title step that stays in LOOP until OnPushGameStart sets TO_MENU, then returns FADEOUT on the
 * next SubStep call.
 */
using UnityEngine;

/// <summary>
/// タイトル画面　メイン処理
/// </summary>
public class TitleSubMain : StepSubBase
{
	/// <summary>
	/// 実行
	/// 継承時はこの関数をオーバーライドして使用すること.
	/// </summary>
	public override int SubStep()
	{
		switch( GetSubStep() )
		{
		case (int)STEPSUB.INIT:
			SetSubStep((int)STEPSUB.LOOP);
			break;
			
		case (int)STEPSUB.LOOP:
			//各種ボタンが押されるまでループ
			break;
		case (int)STEPSUB.TO_MENU:
			return (int)TitleMain.STEPMAIN.FADEOUT;
		}

		return -1;
	}

	public void OnPushGameStart()
	{
		DebugCommon.Log( "OnPushGameStart" );
		SetSubStep((int)STEPSUB.TO_MENU);
	}

	public enum STEPSUB
	{
		INIT = 0,
		LOOP,
		TO_MENU,
	}
}
