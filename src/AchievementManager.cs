using App;
using UnityEngine;
using System;

// Gameシステム依存する資源管理なのでObscuredは考慮外

public class AchievementManager : SingletonMonoBehaviour<AchievementManager>
{
	private AchievementPlatform mPlatform = null;			/// プラットフォームのゲームサービスクラス

	private void Start()
	{
		mPlatform = new AchievementPlatformGooglePlay();
		Activate();
	}

	private void Update()
	{
	}

	// 初期化
	private void Activate()
	{
		if (mPlatform != null)
		{
			mPlatform.Actiavate();
		}
		else
		{
			Debug.Log("mPlatform is null.");
		}
	}

	private bool	Authenticated
	{
		get
		{
			if (mPlatform == null)
			{
				return(false);
			}

			return (mPlatform.Authenticated);
		}
	}

	private void CheckAndUnlockAchevement(int nowRank)
	{
		Debug.Log("CheckAndUnlockAchevement nowrank " + nowRank.ToString());

		MasterData.MasterGoogleRewardData[] googleReward = MasterDataManager.Instance.GetGoogleRewardData();

		if (googleReward == null)
		{
			// マスターデータがないのでなにもできない
			return;
		}

		for (int i = 0; i < googleReward.Length; i++)
		{
			Debug.Log("googleReward data " + i.ToString() + " rank:" + googleReward[i].Rank + " id:" + googleReward[i].UniqueID + " pid:" + googleReward[i].UniqueIDProduct);

			if (googleReward[i].Rank <= nowRank)
			{
#if UNITY_IOS && !UNITY_EDITOR
                	// GCだが、プロダクトIDを利用する
                	string id = googleReward[i].UniqueIDProduct;
#else
                	string id = googleReward[i].UniqueID;
#endif
				// プラットフォームにProgressとして解除を求める
				mPlatform.Progress(id, 100.0f);
				Debug.Log("googleReward Progress " + id.ToString() + " rank:" + googleReward[i].Rank);
			}
		}
	}

	//---------------------------
	// Public Method
	//---------------------------

	/// <summary>
	/// ゲームサービスにサインインします
	/// </summary>
	public static void SignIn(Action<bool> callback)
	{
		if (SingletonMonoBehaviour<AchievementManager>.Instance == null)
		{
			if (callback != null)
			{
				callback(false);
			}
			Debug.Log("AchievementManager:Instance is null.");
			return;
		}

		if (SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform == null)
		{
			if (callback != null)
			{
				callback(false);
			}
			Debug.Log("AchievementManager:mPlatform is null");
			return;
		}
		Debug.Log("AchievementManager:SignIn Start.");
		SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform.SignIn(callback);
	}

	/// <summary>
	/// ゲームサービスからサインアウトします
	/// </summary>
	public static void SingOut()
	{
		if (SingletonMonoBehaviour<AchievementManager>.Instance == null)
		{
			Debug.Log("AchievementManager:Instance is null.");
			return;
		}

		if (SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform == null)
		{
			Debug.Log("AchievementManager:mPlatform is null");
			return;
		}
		Debug.Log("AchievementManager:SignOut Start.");
		SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform.SignOut();
	}

	/// <summary>
	/// ゲームサービスにサインインしているかどうかを確認します
	/// </summary>
	/// <returns><c>true</c>, if sign in was ised, <c>false</c> otherwise.</returns>
	public static bool IsNowSignIn()
	{
		if (SingletonMonoBehaviour<AchievementManager>.Instance == null)
		{
			return(false);
		}
		if (SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform == null)
		{
			return(false);
		}
		return SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform.NowSignIn;

	}

	/// <summary>
	/// ゲームサービスから解除済みアチーブメントの確認および解除を行う
	/// </summary>
	public static void CheckUnlockAchievement(int nowRank)
	{
		if (IsActive() == false)
		{
			return;		// IsActiveに関してはゲームサービス情報
		}

		if (SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform == null)
		{
			// mPlatformないと何もできない
			return;
		}

		SingletonMonoBehaviour<AchievementManager>.Instance.CheckAndUnlockAchevement(nowRank);

	}


	/// <summary>
	/// ゲームサービスのアチーブメント画面を開く
	/// </summary>
	public static void ShowAchievements()
	{
		// ゲームサービスのUIを開く
		if (IsActive() == false)
		{
			return;
		}

		if (SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform == null)
		{
			// mPlatformないと何もできない
			return;
		}

		SingletonMonoBehaviour<AchievementManager>.Instance.mPlatform.ShowAchievementsUI();
	}

    /// <summary>
    /// ゲームサービスの利用可能な状態かどうかを返す
    /// </summary>
    public static bool IsActive()
	{
		if (SingletonMonoBehaviour<AchievementManager>.Instance == null)
		{
			return false;
        }

        // ゲームサービスが利用可能かどうか判定する。
        Debug.Log("Google Authenticated is " + SingletonMonoBehaviour<AchievementManager>.Instance.Authenticated.ToString());
        return SingletonMonoBehaviour<AchievementManager>.Instance.Authenticated;
	}
}
