/*
 * A scene-changing singleton that persists across loads. Both public load calls set the tips flag
 * and go through LoadScene, which records the previous and new SceneType, keeps the callback
 * object, raises the loading flag and starts the coroutine. The coroutine first ensures Common
 * master data is initialized and shows the loading UI. It then loads the "SceneLoader" scene, and
 * then the scene named after the enum value, holding activation for at least m_WaitTimeMin.
 * Finally it hides the UI and calls Initialize on the callback object.
 */
using App;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 遷移クラス
/// </summary>
public class SceneLoader : SingletonMonoBehaviour<SceneLoader>
{
	/// <summary>
	/// シーンの状態
	/// </summary>
	public enum SceneType
	{
		/// <summary>
		/// m_SceneType.ToString() is used as the scene name, so each member name must match a
		/// loadable scene.
		/// </summary>
		CIScene = 0,		// 会社ロゴ
		TitleScene,			// タイトル
		HomeScene,			// ホーム
		GameScene,			// ゲーム
		MovieScene,			// ムービー
		GachaScene,			// ガチャ
		OtherUserScene,		// 他ユーザー
	}
	protected override void OnAwake()
	{
		// Persisting keeps this object and its running coroutine alive through the two single-mode
		// scene loads it triggers.
		DontDestroyOnLoad(gameObject);
	}
	/// <summary>
	/// シーン名
	/// </summary>
	private SceneType m_SceneType = new SceneType();

	/// <summary>
	/// 遷移前のシーン名
	/// </summary>
	private SceneType m_BeforeSceneType = new SceneType();

	//ScenaeLoader継承インターフェイス
	private ISceneLoadParameter m_ISceneLoader = null;

	/// <summary>
	/// Tips表示フラグ
	/// </summary>
	private bool m_Tips = false;

	/// <summary>
	/// ロード終了フラグ
	/// </summary>
	private bool m_IsLoad = false;

	/// <summary>
	/// 待ち時間
	/// </summary>
	private float m_WaitTime = 0.0f;

	/// <summary>
	/// 最小表示時間
	/// </summary>
	private readonly float m_WaitTimeMin = 1.0f;

	/// <summary>
	/// This is true from LoadScene until the main load completes. It is cleared before the UI is
	/// hidden and before the callback's Initialize runs.
	/// </summary>
	public bool IsLoad()
	{
		return m_IsLoad;
	}
	
	/// <summary>
	/// アクセサ
	/// </summary>
	public SceneType NowSceneType { get { return m_SceneType; } }
	public SceneType BeforeSceneType { get { return m_BeforeSceneType; } }

	/// <summary>
	/// ロード終了時にインジケータ等の非表示を行わないフラグ
	/// </summary>
	public bool DontHideOnLoadScene { get; set; }
	/// <summary>
	/// Progress is updated only during the main load, so during the earlier phases it still holds
	/// the last value of the previous load.
	/// </summary>
	public float Progress { get; private set; }

	/// <summary>
	/// シーン移動
	/// </summary>
	/// <param name="type">シーン名</param>
	public void SceneLoadAsync(SceneType type, ISceneLoadParameter obj = null)
	{
		m_Tips = false;
		LoadScene(type, obj);
	}
	public void SceneLoadAsyncAndTips(SceneType type, ISceneLoadParameter obj = null)
	{
		m_Tips = true;
		LoadScene(type, obj);
	}
	void LoadScene(SceneType type, ISceneLoadParameter obj)
	{
		m_BeforeSceneType = m_SceneType;
		m_SceneType = type;
		m_ISceneLoader = obj;
		m_IsLoad = true;
		StartCoroutine(LoadScene());
	}

	/// <summary>
	/// シーンを遷移させる
	/// </summary>
	/// <returns></returns>
	private IEnumerator LoadScene()
	{
		// 先に必ずDBを取得しておく
		if (!MasterDataManager.Instance.IsInitialize(MasterDataManager.DataCategory.Common))
		{
			MasterDataManager.Instance.Initialize(MasterDataManager.DataCategory.Common, false);
			// Initialization runs asynchronously and is polled once per frame.
			while (!MasterDataManager.Instance.IsInitialize(MasterDataManager.DataCategory.Common))
			{
				yield return null;
			}
		}

		// インジケータ
		MenuSysManager.Instance.GetIndicator().Show(MenuIndicator.Types.Loading);

		// 語録
		if (m_Tips)
		{
			MenuSysManager.Instance.GetTipsView().Show();

			// エントリー
			MenuSysManager.Instance.GetLoadingAnimation().Entry(MenuLoadingAnimation.Types.MapChange);

			// アニメーション表示
			MenuSysManager.Instance.GetLoadingAnimation().Show();
		}

		// 最初に空のシーンをロードして、メモリの確保されている領域を再確保する
		m_WaitTime = 0.0f;
		{
			AsyncOperation op = SceneManager.LoadSceneAsync("SceneLoader");
			while (!op.isDone)
			{
				yield return null;
			}
		}

		yield return null;
		if (ResourceManager.Instance != null)
		{
		}

		// メインロード
		{
			AsyncOperation op = SceneManager.LoadSceneAsync(m_SceneType.ToString());
			// With activation held back, the scene cannot switch in while the minimum display time
			// is still counting.
			op.allowSceneActivation = false;

			// 最低限表示を行っていなければならない
			while (m_WaitTime < m_WaitTimeMin)
			{
				// m_WaitTime advances only in this loop and uses scaled time. A load that is ready
				// after 0.3 s still waits until 1.0 s has accumulated.
				m_WaitTime += Time.deltaTime;
				Progress = op.progress;
				yield return null;
			}
			op.allowSceneActivation = true;

			// あとは終わるのを待つ
			while (op.isDone == false)
			{
				Progress = op.progress;
				yield return null;
			}
			Progress = op.progress;
		}

		// ここで完了
		m_IsLoad = false;

		// 表示を隠す
		if (!DontHideOnLoadScene)
		{
			MenuSysManager.Instance.GetIndicator().Hide(MenuIndicator.Types.Loading);

			// 語録
			if (m_Tips)
			{
				MenuSysManager.Instance.GetTipsView().Hide();
				m_Tips = false;

				// アニメーション表示
				MenuSysManager.Instance.GetLoadingAnimation().Hide();
			}
		}

		if (m_ISceneLoader != null)
		{
			// This runs after the new scene is active, so the callback can reach its objects.
			m_ISceneLoader.Initialize();
		}
		yield return null;
	}

	/// <summary>
	/// Updates the recorded current and previous types without loading any scene.
	/// </summary>
	public void SetSceneType(SceneType type)
	{
		m_BeforeSceneType = m_SceneType;
		m_SceneType = type;
	}
}
