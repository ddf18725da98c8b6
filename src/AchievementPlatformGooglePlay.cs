/*
 * Forwards sign-in, sign-out, achievement progress and the achievements screen to
 * PlayGamesService, keeping just a flag that marks a sign-in still waiting for its answer.
 */
using UnityEngine;
using System;
using PlayGames;

/// <summary>
/// Google Play のゲームサービス（サインインとアチーブメント）
/// </summary>
public class AchievementPlatformGooglePlay : AchievementPlatform
{
	private bool mNowSignIn = false;

	public override void Actiavate()
	{
		PlayGamesService.Activate();
	}

	public override void SignIn(Action<bool> callback)
	{
		// Set before the call, so NowSignIn reads true until the service answers.
		mNowSignIn = true;
		PlayGamesService.SignIn((success) =>
		{
			// Cleared before the caller's callback runs, on failure too.
			mNowSignIn = false;
			if (callback != null)
			{
				callback(success);
			}
		});
	}

	public override bool Authenticated { get { return PlayGamesService.SignedIn; } }

	public override bool NowSignIn { get { return mNowSignIn; } }

	public override void SignOut()
	{
		PlayGamesService.SignOut();
	}

	public override void Progress(string id, float value)
	{
		// The result is logged, not returned.
		PlayGamesService.ReportProgress(id, value, (success) => Debug.Log("Achievement " + id + " progress " + value + ": " + success));
	}

	public override void ShowAchievementsUI()
	{
		PlayGamesService.ShowAchievements();
	}
}
