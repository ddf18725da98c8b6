/*
 * Title step that fades the screen to black with FadeOut(0.5f) and then returns DESTORY to
 * TitleMain. SubStep returns -1 while the fade coroutine keeps m_IsSyncProc true.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// タイトル画面　終了処理
/// </summary>
public class TitleSubFadeOut : StepSubBase
{

	/// <summary>
	/// 同期処理中 IsSyncProc==true
	/// </summary>
	private bool		m_IsSyncProc	=	false;

	/// <summary>
	/// 実行
	/// 継承時はこの関数をオーバーライドして使用すること.
	/// </summary>
	public override int SubStep()
	{
		switch( GetSubStep() )
		{
		case (int)STEPSUB.INIT:
			//FADEの開始
			StartCoroutine( CoroutineFadeOut() );
			SetSubStep( (int)STEPSUB.WAIT );
			break;
			
		case (int)STEPSUB.WAIT:
			{
				if( m_IsSyncProc == true )

				{
					break;
				}
				
				return (int)TitleMain.STEPMAIN.DESTORY;
			}
		}
		return -1;
	}
	
	private IEnumerator CoroutineFadeOut()
	{
		m_IsSyncProc = true;
		
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeOut( 0.5f );	//フェードアウト
		
		//FadeOutチェック
		yield return 0;	//次の1frame待ち
		// Because of the one-frame wait before this loop, IsFade is first read on the frame after
		// FadeOut was called.
		while(  App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().IsFade == true )
		{
			yield return 0;
		}
		
		m_IsSyncProc = false;
	}

	public enum STEPSUB
	{
		INIT = 0,
		WAIT,
	}

}
