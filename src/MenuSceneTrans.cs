/*
 * Static helpers that move the app between its main scenes. Each Goto method first clears live
 * effects and stops all sound when those singletons exist, then asks the SceneLoader singleton to
 * load the target scene asynchronously with a null second argument. GotoTitle also force-unloads
 * resources first, and GotoGame also sets the loader's DontHideOnLoadScene flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using App;

public class MenuSceneTrans : MonoBehaviour
{
    // xboxOne対応
    public static void ApplicationQuit()
    {
        Application.Quit();
    }

    // ゲームホームへ遷移
    public static void GotoHome()
    {
		// The null checks let a transition run even when no effect or sound manager exists in the
		// current scene; SceneLoader.Instance is used without such a check in every method.
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

 		SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.HomeScene, null);
    }

	// ゲーム画面へ遷移
    public static void GotoGame()
	{
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

        SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.GameScene, null);
		SceneLoader.Instance.DontHideOnLoadScene = true;
	}

	// ムービー画面へ遷移
	public static void GotoMovie()
	{
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

		SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.MovieScene, null);	
	}

    public static void GotoTitle()
    {
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

		// Resources are force-unloaded before the title load is requested, which no other
		// transition here does.
		ResourceManager.Instance.UnLoadResource(ResourceManager.UnLoadFlg.ForceUnLoad);
		SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.TitleScene, null);		

	}

    // ガチャ画面へ遷移
    public static void GotoGacha()
	{
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

		SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.GachaScene, null);
	}

	// 他人のページへ遷移
	public static void GotoFriendMap()
	{
		if (EffectManager.Instance != null) 
			EffectManager.Instance.DestoryAll();

		if (SoundControl.SoundManager.Instance != null) 
			SoundControl.SoundManager.Instance.StopAll();

		SceneLoader.Instance.SceneLoadAsync(SceneLoader.SceneType.OtherUserScene, null);
	}
}
