using UnityEngine;
using System;

public abstract class AchievementPlatform
{
	/// <summary>
	///初期化関数
	/// </summary>
	public abstract void Actiavate();

	/// <summary>
	/// ゲームのログインを行う
	/// callback で 結果取得、true で成功
	/// </summary>
	/// <param name="callback">The function called to success.</param>
	public abstract void SignIn(Action<bool> callback);
	
	/// <summary>
	/// Derived platforms that do not override this report not authenticated.
	/// </summary>
	public virtual bool Authenticated { get { return false; } }
		
	public virtual bool NowSignIn { get { return false; } }

	/// <summary>
	/// ゲームのログアウトを行う
	/// </summary>
	public abstract void SignOut();

	/// <summary>
	/// Value is a completion percentage; the rank check passes 100.
	/// </summary>
	public abstract void Progress(string id, float value);

	public abstract void ShowAchievementsUI ();

}
