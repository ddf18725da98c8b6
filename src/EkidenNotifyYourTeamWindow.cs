/*
 * Shows a result dialog with three team characters, plays a roulette loop and then a jingle,
 * reveals the thanks parts, and closes once the player advances. Open hides the thanks parts,
 * starts the Flow coroutine and spawns the characters through SetupDisplay. Spawning the player's
 * team character also starts the roulette sound, whose handle m_Sound is shared with the jingle
 * coroutine and Close. Flow waits for that character's root to become active, then for
 * m_IsWaitNext, which OnNextButton or the back button sets, and asks MenuDialogManager to close
 * the dialog. Close stops any sound still playing and fades the BGM back in if it was faded out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class EkidenNotifyYourTeamWindow : MenuDialogBaseEx
{
	/// <summary>
	/// Character ids passed as the Open argument; SetCustomParam copies them into the fields that
	/// SetupDisplay reads.
	/// </summary>
	public class OpenParameter
	{
		public int TeamCharacterId1;
		public int TeamCharacterId2;
		public int YourTeamCharacterId;
	}

	// リボンチーム用

	[SerializeField]
	private GameObject m_TeamCharaRoot1;
	[SerializeField]
	private GameObject m_TeamCharaRoot2;
	[SerializeField]
	private GameObject m_YourTeamCharaRoot;
	[SerializeField]
	private Animator m_YourTeamAnimator;
	[SerializeField]
	private GameObject m_ThanksObject;
	[SerializeField]
	private Button m_NextButton;

	private int m_TeamCharacterId1;
	private int m_TeamCharacterId2;
	private int m_YourTeamCharacterId;
	/// <summary>
	/// Set by OnNextButton or by the first back press; Flow polls it after the thanks display
	/// before it closes the dialog.
	/// </summary>
	private bool m_IsWaitNext;
	private bool m_IsWaitClose;
	private bool m_IsExpFinish;
	/// <summary>
	/// Set when the roulette coroutine fades the BGM out, so that Close knows to fade it back in.
	/// </summary>
	private bool m_IsFadingBgm;
	private Button m_CloseButtonCache;
	/// <summary>
	/// Handle of the looping roulette SE; it is stopped and cleared before being replaced, before
	/// the jingle, and on Close.
	/// </summary>
	private SoundControl.SoundPlayer m_Sound;

	public override void Open(object arg)
	{
		base.Open(arg);
		SetActiveThanksParts(false);
		base.StartCoroutine(Flow());
		SetupDisplay();
	}

	public override object Close()
	{
		base.Close();
		// Ends the looping roulette sound if the dialog closes before PlayJingleYourTeam has
		// cleared it.
		if (m_Sound != null)
		{
			SoundControl.SoundManager.Stop(m_Sound);
			m_Sound = null;
		}
		
		if (m_IsFadingBgm)
		{
			// Restores the BGM over 0.5 s, but only when PlayJingleRoulette had faded it.
			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.FadeIn(
				SoundControl.SoundManager.Category.BGM, 0.5f, 0.0f);
		}
		
		return null;
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter param = arg as OpenParameter;
		// A null argument, or one that is not an OpenParameter, leaves all three ids at their
		// previous values (0 on a fresh instance).
		if (param == null)
		{
			return;
		}
		this.m_YourTeamCharacterId = param.YourTeamCharacterId;
		this.m_TeamCharacterId1 = param.TeamCharacterId1;
		this.m_TeamCharacterId2 = param.TeamCharacterId2;
        DebugCommon.Log("EkidenNotifyTeamWindow.SetCustomParam Error!!");
    }
	
	public override void OnAndroidBackButton()
	{
		base.OnAndroidBackButton();

		// The first back press acts like the next button; only later presses look for a close
		// button.
		if (!this.m_IsWaitNext) { 
			m_IsWaitNext = true; 
		}
		else
		{
			// Searches the children once for a Button named "CloseButton" and caches it; if none
			// is found, the search repeats on each later press.
			if (this.m_CloseButtonCache == null)
			{
				Button[] listButton = GetComponentsInChildren<Button>();
				if (listButton != null && listButton.Length > 0)
				{
					int maxDisplayButton = listButton.Length;
					for (int displayButtonIndex = 0; displayButtonIndex < maxDisplayButton; displayButtonIndex++)
					{
						switch (listButton[displayButtonIndex].name)
						{
							case "CloseButton": m_CloseButtonCache = listButton[displayButtonIndex]; break;
						}
					}
				}
			}

			// If the close button is not interactable, the back press does nothing.
			if (this.m_CloseButtonCache != null && this.m_CloseButtonCache.interactable)
			{
				OnCloseButton();
			}
		}
	}

	/// <summary>
	/// チームキャラの生成
	/// </summary>
	private void SetupDisplay()
	{
		// Each root is optional, and a missing root skips that character; the roulette sound only
		// plays when the player's team root exists.
		if (m_YourTeamCharaRoot != null)
		{
			Vector3 size = new Vector3(0.8f, 0.8f, 1f);
			string triggerName = "Joy";
			base.StartCoroutine(CreateInstance(this.m_YourTeamCharacterId, this.m_YourTeamCharaRoot, size, triggerName));
			base.StartCoroutine(PlayJingleRoulette());
		}

		if (m_TeamCharaRoot1 != null)
		{
			Vector3 size = new Vector3(0.8f, 0.8f, 1f);
			string triggerName = "Idle";
			base.StartCoroutine(CreateInstance(this.m_TeamCharacterId1, this.m_TeamCharaRoot1, size, triggerName));
		}

		if (m_TeamCharaRoot2 != null)
		{
			Vector3 size = new Vector3(0.8f, 0.8f, 1f);
			string triggerName = "Idle";
			base.StartCoroutine(CreateInstance(this.m_TeamCharacterId2, this.m_TeamCharaRoot2, size, triggerName));
		}
	}

	/// <summary>
	/// キャラ生成
	/// </summary>
	private IEnumerator CreateInstance(int characterId, GameObject parent, Vector3 size, string triggerName)
	{
		// Waits for the character to be built under parent before looking for its Animator.
		yield return CharacterUtility.CreateInstance(characterId, parent, size, triggerName);

		AnimationLoader loader = parent.GetComponent<AnimationLoader>();
		if (loader == null)
		{
			loader = parent.AddComponent<AnimationLoader>();
		}

		// Points the loader at the first Animator found under parent after spawning and hands it
		// the trigger: "Joy" for the player's team and "Idle" for the others.
		if (loader != null)
		{
			loader.Animator = loader.GetComponentInChildren<Animator>();
			loader.triggerName = triggerName;
		}
	}

	/// <summary>
	/// サンクス演出の表示切り替え
	/// </summary>
	private void SetActiveThanksParts(bool isActive)
	{
		if (m_ThanksObject != null)
		{
			m_ThanksObject.SetActive(isActive);
		}
		if (m_NextButton != null)
		{
			m_NextButton.gameObject.SetActive(isActive);
		}
	}
	
	private IEnumerator PlayJingleRoulette()
	{
		m_IsFadingBgm = true;
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.BgmFadeOut(0.2f, false);
		
		// Waits out the 0.2 s BGM fade-out, counted in frame time, before starting the roulette
		// loop.
		float timer = 0.2f;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		
		if (m_Sound != null)
		{
			SoundControl.SoundManager.Stop(m_Sound);
			m_Sound = null;
		}
		// The looping SE keeps playing until PlayJingleYourTeam or Close stops it.
		m_Sound = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_roulette_roll", true);
	}

	private IEnumerator PlayJingleYourTeam()
	{
		// Ends the roulette loop, then leaves a 0.3 s gap before the jingle.
		if (m_Sound != null)
		{
			SoundControl.SoundManager.Stop(m_Sound);
			m_Sound = null;
		}
		
		float timer = 0.3f;
		while (timer > 0.0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.JinglePlay("JNG_07");
	}

	/// <summary>
	/// メインのフロー
	/// </summary>
	private IEnumerator Flow()
	{
		// 速度が速いので演出し始めまでに待機時間を作成
		float timer = 0.4f;
		while(timer > 0)
		{
			timer -= Time.deltaTime;
			yield return null;
		}

		if (m_DialogAnimator != null)
		{
			// アニメーション開始
			yield return StartCoroutine(MenuUtility.PlayAnimation(m_YourTeamAnimator, Animator.StringToHash("EF_achievement_loop"), null));
		}

		// リボンチームキャラ表示を待つ
		while (m_YourTeamCharaRoot.activeInHierarchy == false)
		{
			// Polls once per frame; if the root never becomes active, the flow never reaches the
			// close request.
			yield return null;
		}
		
		// ジングル
		base.StartCoroutine(PlayJingleYourTeam());

		// サンクス表示
		SetActiveThanksParts(true);
		// タップの依存が途中で切れないよう、最後に別処理になる都合3秒のWaitをかけておく
		yield return new WaitForSeconds(3);

		// チェック後に次へ
		while (!m_IsWaitNext)
		{
			// A press made during the 3 s wait stays recorded, so the dialog closes right after
			// the wait if the player has already advanced.
			yield return null;
		}

		// 閉じる
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// ボタンが押された時
	/// </summary>
	public void OnNextButton()
    {
		// Only sets the flag; Flow performs the close on its next check after the 3 s wait.
		m_IsWaitNext = true;
	}

	/// <summary>
	/// カウントアップのスキップ
	/// </summary>
	public void OnSkipCountupButton()
	{
	}

	/// <summary>
	/// ウィンドウを閉じる時
	/// </summary>
	public void OnCloseButton()
	{
		// Ignores the press while the scene controller reports a touch in progress; otherwise it
		// marks a touch as started.
		if (App.SingletonMonoBehaviour<GameSceneController>.Instance != null)
		{
			if (App.SingletonMonoBehaviour<GameSceneController>.Instance.isTouch)
			{
				return;
			}
			App.SingletonMonoBehaviour<GameSceneController>.Instance.SetNowTouch();
		}

		if (m_IsExpFinish)
		{
			m_IsWaitClose = true;
		}

	}
}
