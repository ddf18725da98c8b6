/*
 * Title step that hides the loading indicator and tips and makes sure the Preset master data is
 * initialized, then hands MAIN back to TitleMain. A coroutine keeps m_IsSyncProc true while the
 * data loads, and SubStep polls that flag each frame.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// タイトル画面　ふぇーどいん
/// </summary>
public class TitleSubFadeIn : StepSubBase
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
			{
				App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetIndicator().Hide( MenuIndicator.Types.Loading );
				App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTipsView().Hide();
				// StartCoroutine runs the coroutine up to its first yield, so m_IsSyncProc is
				// already set before the next SubStep reads it. If Preset is already initialized,
				// the coroutine finishes at once and the flag is false.
				StartCoroutine( CoroutineMasterDataInit() );
				SetSubStep((int)STEPSUB.MASTERDATA_INIT);
			}
			break;

		case (int)STEPSUB.MASTERDATA_INIT:
			if( m_IsSyncProc == false )
			{
				SetSubStep((int)STEPSUB.WAIT);
			}
		break;

 		case (int)STEPSUB.WAIT:
		{
			 
		}
		// WAIT returns MAIN straight away, one frame after loading ends.
		return (int)TitleMain.STEPMAIN.MAIN;

		}
		return -1;
	}

	private IEnumerator CoroutineMasterDataInit()
	{
		m_IsSyncProc = true;
		if( App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize(MasterDataManager.DataCategory.Preset) == false )
		{
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.Initialize( MasterDataManager.DataCategory.Preset , false );
			while (App.SingletonMonoBehaviour<MasterDataManager>.Instance.IsInitialize( MasterDataManager.DataCategory.Preset ) == false ) 
			{
				yield return null;
			}
		}

		m_IsSyncProc = false;
	}

	/// <summary>
	/// タイトル画面フェードイン コルーチン
	/// </summary>
	private IEnumerator CoroutineFadeIn()
	{
		m_IsSyncProc = true;
		
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );
		App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().FadeIn( 0.5f );	//フェードイン
		
		//FadeInチェック
		yield return 0;	//次の1frame待ち
		while(  App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().IsFade == true )
		{
			yield return 0;
		}
		
		m_IsSyncProc = false;
	}


	public enum STEPSUB
	{
		INIT = 0,
		MASTERDATA_INIT,
		WAIT,
	}
}
