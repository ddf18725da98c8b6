/*
 * First sub-step of the opening movie: it keeps the screen awake, fades in from black, starts the
 * sound setting and title sound loads, then waits until the title sound assets and the movie are
 * both ready before starting playback and returning MAIN.
 */
using UnityEngine;

public class MovieSubInit : StepSubBase
{
	public enum STEPSUB
	{
		INIT = 0,
		WAIT,
    }

    //ここで使われるフラグは同期的に制御する
    bool m_IsSyncProc = false;

	/// <summary>
	/// サブステップ
	/// </summary>
	public override int SubStep()
	{
		switch (GetSubStep())
		{
		case (int)STEPSUB.INIT:
		    // スリープ設定
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

			// 画面真っ黒に
			App.SingletonMonoBehaviour< MenuSysManager >.Instance.GetFade().SetFadeColor( UnityEngine.Color.black );

			App.SingletonMonoBehaviour< MenuSysManager >.Instance.GetFade().FadeIn(0.1f);

			// サウンドロード開始
			if (!App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.isLoadedSettingFile)
				StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSettingData());

			// タイトルサウンドの事前ロード
			StartCoroutine(App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.LoadSoundData("sound_clips_title", true));

			// 次へ
			SetSubStep (1);
			break;

		case ( int )STEPSUB.WAIT:
		    // Both conditions must hold in the same frame, and until then LOOP keeps this step.
		    // PlayMovie runs only once because returning MAIN replaces this sub-step.
		    if( App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.isLoadSoundAsset &&
				App.SingletonMonoBehaviour< MovieMenu >.Instance.IsMovieReady()){
				// ムービー再生
				App.SingletonMonoBehaviour< MovieMenu >.Instance.PlayMovie();
				return ( int )MovieMain.STEPMAIN.MAIN;
			}
			break;
		}
		return ( int )MovieMain.STEPMAIN.LOOP;
    }
}
