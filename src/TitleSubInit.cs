/*
 * First title step. It sets the fade color, initializes and sets up the MenuManager, and starts
 * loading the title sound clips, plus the sound settings if they are not loaded yet. SubStep then
 * returns -1 until the menus and sounds are ready.
 */
using UnityEngine;

/// <summary>
/// タイトル画面　初期化
/// </summary>
public class TitleSubInit : StepSubBase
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
		{
			App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetFade().SetFadeColor( UIFade.ColorTypes.Black );

			//メニューマネージャー初期化
			App.SingletonMonoBehaviour<MenuManager>.Instance.Initizalize();
			App.SingletonMonoBehaviour<MenuManager>.Instance.Setup();

			//BGM処理
			if (!App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.isLoadedSettingFile)
			{
				StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSettingData());
			}
			StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSoundData("sound_clips_title" , true));

			SetSubStep((int)STEPSUB.WAIT);
		}
			break;
			
		// When both are ready, the user data manager is initialized and the title BGM starts
		// before FADEIN is returned. This runs once, since TitleMain replaces the step right
		// after.
		case (int)STEPSUB.WAIT:
			//読み込み完了チェック
			if(App.SingletonMonoBehaviour<MenuManager>.Instance.IsInitialize &&
			   App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.isLoadSoundAsset)
			{
				//ユーザーデータマネージャー初期化
				App.SingletonMonoBehaviour<UserDataManager>.Instance.Initialize();
				
				//BGM
				App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmPlay("BGM_title");
				
				return (int)TitleMain.STEPMAIN.FADEIN;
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
