/*
 * Runs the animated gacha draw sequence as a state machine that is polled once per frame.
 * SetGachaState stores the next state and raises m_IsStateChange. While the object is active,
 * Update consumes that flag and starts the coroutine for the state, so each step starts at least
 * one frame after the previous one asks for it. InitializeState supplies the results and enters
 * Init, and the flows then move through WaitForTap, TapMachine, WaitForResult, Result (re-entered
 * once per item in multi play), ResultView and End, where the parent MenuGachaAct is notified.
 * Button handlers only set flags, such as the box choice or a skip, which the running coroutine
 * polls. Flower, machine, capsule and effect variants come from weighted random draws keyed by
 * item rarity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FenreTec;
using SoundControl;

public class GachaPhaseParts : MenuResideObject
{
	[SerializeField]
	private Animator m_GachaAnimator;

	[SerializeField]
	private Button m_SkipButton;

	[SerializeField]
	private Button m_SkipArea;

	[SerializeField]
	private ImageSelector m_FlowerSelector;

	[SerializeField]
	private ImageSelector m_GachaMachineSelector;

	[SerializeField]
	private ImageSelector m_GachaMachineEjectingMaskSelector;

	[SerializeField]
	private ImageSelector m_GachaMachineBasementMaskSelector;

	[SerializeField]
	private ImageSelector m_GachaMachineInnerBall1Selector;

	[SerializeField]
	private ImageSelector m_GachaMachineInnerBall2Selector;

	[SerializeField]
	private ImageSelector m_GachaMachineInnerBall3Selector;

	[SerializeField]
	private ImageSelector m_GachaMachineInnerBall0Selector;

	[SerializeField]
	private ImageSelector m_GachaBallSelector;

	[SerializeField]
	private GachaItemDataDisplay m_GachaItemDataDisplay;

	[SerializeField]
	private Transform m_GachaEffectRoot;

	[SerializeField]
	private GameObject m_GachaEffectWhite;

	[SerializeField]
	private GameObject m_GachaEffectBlue;

	[SerializeField]
	private GameObject m_GachaEffectGold;

	[SerializeField]
	private GameObject m_GachaEffectRainbow;

	/// <summary>
	/// Current state. It is written only by SetGachaState and read by UpdateGachaState on the frame
	/// after a change is requested.
	/// </summary>
	private GachaPartsDefs.GachaState m_GachaState;

	/// <summary>
	/// True from the end of the 3-second door wait in WaitForTapFlow until the first box click, so
	/// only one tap is accepted.
	/// </summary>
	private bool m_CanTapBox;

	/// <summary>
	/// Once set in WaitForResultFlow or TapWaitFlow, skip clicks are accepted; no code in this
	/// class clears it.
	/// </summary>
	private bool m_CanSkip;

	private bool m_UseSkip;

	private bool m_IsSelectBox;

	/// <summary>
	/// Skip request set by OnSkipAreaClick and polled by the waiting loops; each flow clears it
	/// when it consumes it.
	/// </summary>
	private bool m_IsSkip;

	private bool m_IsSkipAll;

	/// <summary>
	/// Box chosen by the click handlers: 1 left, 2 machine/center, 3 right. SetBoxSelectAnimation
	/// picks the animation from it.
	/// </summary>
	private int m_SelectBox;

	/// <summary>
	/// Index of the result currently shown. ResultFlow advances it in multi play, and it is the
	/// index used for the per-item rarity and display.
	/// </summary>
	private int m_GachaCount;

	private bool m_IsMulti;

	/// <summary>
	/// Pending-transition flag raised by SetGachaState and cleared at the start of
	/// UpdateGachaState, so each request starts exactly one flow coroutine.
	/// </summary>
	private bool m_IsStateChange;

	/// <summary>
	/// Ensures the capsule switches to its opened image only once within the countdown in
	/// WaitForResultFlow.
	/// </summary>
	private bool m_IsGachaBallOpen;

	/// <summary>
	/// Currently spawned rarity effect instance. It is destroyed before a new one is created, 0.2s
	/// after a result animation starts, or on skip-all.
	/// </summary>
	private Transform m_NowEffect;

	private GachaDefs.GachaType m_GachaType;

	private GachaDefs.PlayType m_PlayType = GachaDefs.PlayType.Single;

	/// <summary>
	/// Draw results passed to InitializeState. Single play reads only index 0; multi play walks it
	/// with m_GachaCount.
	/// </summary>
	private GachaResult.GetGachaData[] m_GachaResultData;

	private void Update()
	{
		// Nothing advances until the base class marks the object active, which InitializeState
		// does after queuing Init.
		if (!base.m_IsActive)
		{
			return;
		}
		if (m_IsStateChange)
		{
			Debug.Log("updateChange: " + m_IsStateChange.ToString());
			UpdateGachaState();
		}
	}

	/// <summary>
	/// Entry point. It stores the results and queues Init; the first flow starts on the next active
	/// Update.
	/// </summary>
	public void InitializeState(GachaDefs.GachaType gachaType, GachaDefs.PlayType gachaPlayType, GachaResult.GetGachaData[] results)
	{
		// With no results there is nothing to animate, so the parent is told the phase is done
		// right away and End is queued.
		if (results == null)
		{
			Debug.Log("Results is null.... ");
			MenuGachaAct component = base.transform.parent.gameObject.GetComponent<MenuGachaAct>();
			if (component != null)
			{
				component.OnGachaPhaseDone();
			}
			SetGachaState(GachaPartsDefs.GachaState.End);
			return;
		}
		m_GachaType = gachaType;
		m_PlayType = gachaPlayType;
		// m_IsMulti is only ever set to true here, so it keeps the value from the first Multi
		// call.
		if (m_PlayType == GachaDefs.PlayType.Multi)
		{
			m_IsMulti = true;
		}
		m_GachaResultData = results;
		SetGachaState(GachaPartsDefs.GachaState.Init);
		m_IsActive = true;
	}

	private void UpdateGachaState()
	{
		// Cleared before the coroutine starts, so a flow that calls SetGachaState raises the flag
		// again for the next frame.
		m_IsStateChange = false;
		Debug.Log("Switching state... : " + m_GachaState.ToString());
		switch (m_GachaState)
		{
		case GachaPartsDefs.GachaState.Init:
			StartCoroutine(InitFlow());
			break;
		case GachaPartsDefs.GachaState.WaitForTap:
			StartCoroutine(WaitForTapFlow());
			break;
		case GachaPartsDefs.GachaState.TapMachine:
			StartCoroutine(TapMachineFlow());
			break;
		case GachaPartsDefs.GachaState.WaitForResult:
			StartCoroutine(WaitForResultFlow());
			break;
		case GachaPartsDefs.GachaState.Result:
			StartCoroutine(ResultFlow());
			break;
		case GachaPartsDefs.GachaState.TapWait:
			StartCoroutine(TapWaitFlow());
			break;
		case GachaPartsDefs.GachaState.ResultView:
			StartCoroutine(ResultViewFlow());
			break;
		case GachaPartsDefs.GachaState.End:
			StartCoroutine(EndFlow());
			break;
		}
	}

	private void SetGachaState(GachaPartsDefs.GachaState setState)
	{
		// Raised first and lowered again only in the default branch, so a value outside the known
		// states queues no transition.
		m_IsStateChange = true;
		switch (setState)
		{
		case GachaPartsDefs.GachaState.Init:
			m_GachaState = GachaPartsDefs.GachaState.Init;
			break;
		case GachaPartsDefs.GachaState.WaitForTap:
			m_GachaState = GachaPartsDefs.GachaState.WaitForTap;
			break;
		case GachaPartsDefs.GachaState.TapMachine:
			m_GachaState = GachaPartsDefs.GachaState.TapMachine;
			break;
		case GachaPartsDefs.GachaState.WaitForResult:
			m_GachaState = GachaPartsDefs.GachaState.WaitForResult;
			break;
		case GachaPartsDefs.GachaState.Result:
			m_GachaState = GachaPartsDefs.GachaState.Result;
			break;
		case GachaPartsDefs.GachaState.TapWait:
			m_GachaState = GachaPartsDefs.GachaState.TapWait;
			break;
		case GachaPartsDefs.GachaState.ResultView:
			m_GachaState = GachaPartsDefs.GachaState.ResultView;
			break;
		case GachaPartsDefs.GachaState.End:
			m_GachaState = GachaPartsDefs.GachaState.End;
			break;
		default:
			Debug.Log("SetGachaState something wrong... : " + setState.ToString());
			m_IsStateChange = false;
			break;
		}
		Debug.Log("Set Gacha State...: " + setState.ToString());
	}

	private IEnumerator InitFlow()
	{
		Debug.Log("InitFlow Start... ");
		// If any required reference is missing, the flow stops without queuing a new state, so the
		// sequence stays in Init.
		if (m_GachaAnimator == null || m_FlowerSelector == null || m_GachaMachineSelector == null || m_GachaMachineEjectingMaskSelector == null || m_GachaMachineBasementMaskSelector == null || m_GachaBallSelector == null)
		{
			Debug.Log("Gacha Flow needs more instance... check prefab setting : gacha_event");
			yield break;
		}
		Debug.Log("InitFlow End... ");
		SetGachaState(GachaPartsDefs.GachaState.WaitForTap);
	}

	private IEnumerator WaitForTapFlow()
	{
		Debug.Log("WaitForSelectFlow Start... ");
		if (m_GachaAnimator != null)
		{
			// The door sound is not tied to the animation; PlaySeDoorOpen waits its own 2.4s
			// before playing.
			StartCoroutine(MenuUtility.PlayAnimation(m_GachaAnimator, GachaPartsDefs.HashDoorOpen, null));
			StartCoroutine(PlaySeDoorOpen());
		}
		else
		{
			Debug.Log("Gacha Flow needs more instance... check prefab setting : gacha_event");
			yield break;
		}
		// Variants are applied while the door opens, before any tap is possible. The machine and
		// capsule each make their own independent box-rarity draw.
		SetFlowerVariation();
		SetGachaMachineVariation();
		SetGachaBallVariation();
		// Three seconds pass before taps are accepted; the BGM then begins 1.6s later through
		// PlayBgmGacha.
		for (float timer = 3f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		StartCoroutine(PlayBgmGacha());
		m_CanTapBox = true;
		SetGachaState(GachaPartsDefs.GachaState.TapMachine);
		Debug.Log("WaitForSelectFlow End... ");
	}

	private IEnumerator TapMachineFlow()
	{
		// Polls each frame until one of the three box handlers sets m_IsSelectBox.
		while (!m_IsSelectBox)
		{
			yield return null;
		}
		m_IsSelectBox = false;
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_sys_tap", false);
		SetBoxSelectAnimation();
		SetGachaState(GachaPartsDefs.GachaState.WaitForResult);
	}

	private IEnumerator WaitForResultFlow()
	{
		// Skipping is enabled only from this point, so skip clicks made earlier are ignored.
		m_CanSkip = true;
		SetInteractable(true);
		// First wait of 4.1s, which can be skipped. A skip leaves m_IsSkip set, so the next loop
		// also breaks at once, and the capsule-open image is then never applied.
		float timer = 4.1f;
		while (timer > 0f)
		{
			if (m_IsSkip)
			{
				timer = 0f;
				break;
			}
			timer -= Time.deltaTime;
			yield return null;
		}
		SetOpenBoxAnimation();
		StartCoroutine(PlayJingleGachaOpen());
		timer = 3f;
		while (timer > 0f)
		{
			if (m_IsSkip)
			{
				timer = 0f;
				break;
			}
			// The capsule switches to its opened image when 1.27s remain, about 1.73s after the
			// box-open animation starts.
			if (timer <= 1.27f)
			{
				if (!m_IsGachaBallOpen)
				{
					SetGachaBallOpenVariation();
				}
				m_IsGachaBallOpen = true;
			}
			timer -= Time.deltaTime;
			yield return null;
		}
		// Shows the item at m_GachaCount (0 on the first pass) and starts its rarity animation.
		// The short wait afterwards lets that animation begin before the flag is cleared and
		// Result is queued.
		SetResultAnimation();
		timer = 0.1f;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			yield return null;
		}
		if (m_IsSkip)
		{
			m_IsSkip = false;
		}
		SetGachaState(GachaPartsDefs.GachaState.Result);
	}

	private IEnumerator ResultFlow()
	{
		// Holds the result on screen for 3s. A skip ends the hold early and is consumed here.
		for (float timer = 3f; timer > 0f; timer -= Time.deltaTime)
		{
			if (m_IsSkip)
			{
				m_IsSkip = false;
				break;
			}
			yield return null;
		}
		SetNowAnimationEndClip();
		for (float timer = 0.1f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		// Multi play steps to the next item. With 10 results, shown indices run 0 to 9; after
		// index 9 the count becomes 10, which is not less than 10, so ResultView follows.
		if (m_IsMulti)
		{
			m_IsSkip = false;
			m_UseSkip = true;
			m_GachaCount++;
			if (m_GachaCount < m_GachaResultData.Length)
			{
				// Jumps the current animation to its end before starting the next item's result
				// animation and the "next" sound, then re-enters Result to hold that item.
				SetNowAnimationEndClip();
				SetResultAnimation();
				StartCoroutine(PlaySeGachaNext());
				for (float timer = 0.1f; timer > 0f; timer -= Time.deltaTime)
				{
					yield return null;
				}
				SetGachaState(GachaPartsDefs.GachaState.Result);
				m_IsSkip = false;
			}
			else
			{
				SetNowAnimationEndClip();
				SetGachaState(GachaPartsDefs.GachaState.ResultView);
			}
		}
		else
		{
			m_IsSkip = false;
			SetNowAnimationEndClip();
			SetGachaState(GachaPartsDefs.GachaState.ResultView);
		}
	}

	private IEnumerator TapWaitFlow()
	{
		// Waits for one skip click, then goes back to WaitForResult while multi results remain, or
		// otherwise ends.
		m_UseSkip = false;
		m_CanSkip = true;
		while (!m_IsSkip)
		{
			yield return null;
		}
		m_IsSkip = false;
		if (m_IsMulti)
		{
			if (m_GachaCount < m_GachaResultData.Length)
			{
				SetGachaState(GachaPartsDefs.GachaState.WaitForResult);
			}
			else
			{
				SetGachaState(GachaPartsDefs.GachaState.End);
			}
		}
		else
		{
			SetGachaState(GachaPartsDefs.GachaState.End);
		}
	}

	private IEnumerator ResultViewFlow()
	{
		// Both branches open a modal dialog and poll the close callback's flag, so End is queued
		// only after the player closes the result window.
		m_GachaAnimator.Play(GachaPartsDefs.ResultView);
		App.SingletonMonoBehaviour<SoundManager>.Instance.JinglePlay("JNG_05");
		bool isPlaying = true;
		if (m_IsMulti)
		{
			GachaMultiResultWindow.OpenParameter multiCustomParam = new GachaMultiResultWindow.OpenParameter();
			// One dialog entry per result, in draw order, carrying each item's master id and new
			// flag.
			multiCustomParam.ItemDataList = new GachaResultItemData[m_GachaResultData.Length];
			for (int i = 0; i < multiCustomParam.ItemDataList.Length; i++)
			{
				multiCustomParam.ItemDataList[i] = new GachaResultItemData(m_GachaResultData[i].MasterId, m_GachaResultData[i].IsNew);
			}
			DialogParameter.OpenParameter multiOpenParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, multiCustomParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose multiEndCallback = delegate
			{
				isPlaying = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaResultMulti, multiEndCallback, multiOpenParam, true);
			while (isPlaying)
			{
				yield return null;
			}
		}
		else
		{
			GachaSingleResultWindow.OpenParameter singleCustomParam = new GachaSingleResultWindow.OpenParameter();
			// Single play shows only the first result.
			singleCustomParam.ItemData = new GachaResultItemData(m_GachaResultData[0].MasterId, m_GachaResultData[0].IsNew);
			DialogParameter.OpenParameter singleOpenParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, singleCustomParam, TextAnchor.UpperCenter);
			MenuDialogManager.OnDialogClose singleEndCallback = delegate
			{
				isPlaying = false;
			};
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.GachaResultSingle, singleEndCallback, singleOpenParam, true);
			while (isPlaying)
			{
				yield return null;
			}
		}
		SetGachaState(GachaPartsDefs.GachaState.End);
		yield return null;
	}

	private IEnumerator EndFlow()
	{
		// Notifies the parent, then yields forever, so the coroutine stays alive until it is
		// stopped or the object goes away.
		MenuGachaAct menuGachaAct = base.transform.parent.gameObject.GetComponent<MenuGachaAct>();
		if (menuGachaAct != null)
		{
			menuGachaAct.OnGachaPhaseDone();
		}
		while (true)
		{
			yield return null;
		}
	}

	/// <summary>
	/// Enables or disables both skip controls together; either missing reference is skipped.
	/// </summary>
	public void SetInteractable(bool isActive)
	{
		if (m_SkipButton != null)
		{
			m_SkipButton.interactable = isActive;
		}
		if (m_SkipArea != null)
		{
			m_SkipArea.interactable = isActive;
		}
	}

	private void SetNowAnimationEndClip()
	{
		if (m_GachaAnimator != null)
		{
			// Reads layer 0's current clip and state and replays that state with the clip's
			// frame-rate value as the normalized time. Layer 0 must have at least one current
			// clip, or the index lookup throws.
			AnimatorClipInfo[] currentAnimatorClipInfo = m_GachaAnimator.GetCurrentAnimatorClipInfo(0);
			AnimationClip clip = currentAnimatorClipInfo[0].clip;
			AnimatorStateInfo currentAnimatorStateInfo = m_GachaAnimator.GetCurrentAnimatorStateInfo(0);
			int shortNameHash = currentAnimatorStateInfo.shortNameHash;
			m_GachaAnimator.Play(shortNameHash, 0, clip.frameRate);
		}
	}

	/// <summary>
	/// Gives the rarity for the item at count. Ids 400001 to 499999 are looked up as crystal data
	/// and always give 0. Other ids use the decoparts Rarity. A missing master entry, or a multi
	/// count past the end, leaves 0.
	/// </summary>
	private int GetRarityFromGachaResults(int count)
	{
		int result = 0;
		if (m_IsMulti)
		{
			if (count < m_GachaResultData.Length)
			{
				if (m_GachaResultData[count].MasterId >= 400001 && m_GachaResultData[count].MasterId <= 499999)
				{
					MasterData.MasterCrystalData masterCrystalData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(m_GachaResultData[count].MasterId);
					if (masterCrystalData != null)
					{
						result = 0;
					}
					else
					{
						Debug.Log("master data invalid.");
					}
				}
				else
				{
					MasterData.MasterDecopartsData masterDecopartsData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(m_GachaResultData[count].MasterId);
					if (masterDecopartsData != null)
					{
						result = masterDecopartsData.Rarity;
					}
					else
					{
						Debug.Log("master data invalid.");
					}
				}
			}
			else
			{
				Debug.Log("Gacha count invalid.: " + count.ToString());
			}
		}
		else if (m_GachaResultData[count].MasterId >= 400001 && m_GachaResultData[count].MasterId <= 499999)
		{
			// In single play the range test reads index count, but both lookups read index 0.
			MasterData.MasterCrystalData masterCrystalData2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCrystalData(m_GachaResultData[0].MasterId);
			if (masterCrystalData2 != null)
			{
				result = 0;
			}
			else
			{
				Debug.Log("master data invalid.");
			}
		}
		else
		{
			MasterData.MasterDecopartsData masterDecopartsData2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(m_GachaResultData[0].MasterId);
			if (masterDecopartsData2 != null)
			{
				result = masterDecopartsData2.Rarity;
			}
			else
			{
				Debug.Log("master data invalid.");
			}
		}
		return result;
	}

	/// <summary>
	/// Gives the highest decoparts rarity across all results in multi play, or the first result's
	/// rarity in single play. Entries without decoparts data are skipped, and if none is found the
	/// result is 0.
	/// </summary>
	private int GetTotalRarityFromGachaResults()
	{
		int maxRarity = 0;
		if (m_IsMulti)
		{
			for (int i = 0; i < m_GachaResultData.Length; i++)
			{
				MasterData.MasterDecopartsData masterDecopartsData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(m_GachaResultData[i].MasterId);
				if (masterDecopartsData != null)
				{
					if (maxRarity < masterDecopartsData.Rarity)
					{
						maxRarity = masterDecopartsData.Rarity;
					}
				}
				else
				{
					Debug.Log("master data invalid.");
				}
			}
		}
		else
		{
			MasterData.MasterDecopartsData masterDecopartsData2 = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterDecopartsData(m_GachaResultData[0].MasterId);
			if (masterDecopartsData2 != null)
			{
				maxRarity = masterDecopartsData2.Rarity;
			}
			else
			{
				Debug.Log("master data invalid.");
			}
		}
		Debug.Log("totalRarity: " + maxRarity.ToString());
		return maxRarity;
	}

	/// <summary>
	/// Weighted draw of a flower tier from 1 to 3. Rarity 1 to 5 selects row rarity-1, and a draw
	/// in [0, row total) is compared with running sums using &lt;=. Example with rarity 3 and row
	/// {70,30,0}: a draw of 45 is within 70 and gives 1, while a draw of 85 reaches 100 on the
	/// second column and gives 2. A rarity of 0 or below, or above 5, gives 0.
	/// </summary>
	private int CalculateFlowerRarity(int rarity)
	{
		int result = 0;
		int[,] rarityWeights = new int[5, 3]
		{
			{
				100,
				0,
				0
			},
			{
				100,
				0,
				0
			},
			{
				70,
				30,
				0
			},
			{
				40,
				60,
				0
			},
			{
				5,
				60,
				35
			}
		};
		// Converts the 1-based rarity to a row index. Rarity 0, such as for crystal items or
		// missing data, becomes -1 and returns 0.
		rarity--;
		if (rarity < 0)
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
			return 0;
		}
		int totalWeight = 0;
		int cumulativeWeight = 0;
		int draw = 0;
		if (rarity < rarityWeights.GetLength(0))
		{
			for (int i = 0; i < rarityWeights.GetLength(1); i++)
			{
				totalWeight += rarityWeights[rarity, i];
			}
			draw = UnityEngine.Random.Range(0, totalWeight);
			Debug.Log("randomNum: " + draw.ToString());
			for (int j = 0; j < rarityWeights.GetLength(1); j++)
			{
				cumulativeWeight += rarityWeights[rarity, j];
				if (draw <= cumulativeWeight)
				{
					result = j + 1;
					break;
				}
			}
		}
		else
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
		}
		Debug.Log("flowerRarity : " + result.ToString() + " select numerator: " + draw.ToString());
		return result;
	}

	/// <summary>
	/// Same weighted-row draw as CalculateFlowerRarity, with the same table, but it is a separate
	/// random draw. Rarities 1 and 2 always give 1, because their only weight, 100, covers the full
	/// draw range of 0 to 99.
	/// </summary>
	private int CalculateBoxRarity(int rarity)
	{
		int result = 0;
		int[,] rarityWeights = new int[5, 3]
		{
			{
				100,
				0,
				0
			},
			{
				100,
				0,
				0
			},
			{
				70,
				30,
				0
			},
			{
				40,
				60,
				0
			},
			{
				5,
				60,
				35
			}
		};
		rarity--;
		if (rarity < 0)
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
			return 0;
		}
		int totalWeight = 0;
		int cumulativeWeight = 0;
		int draw = 0;
		if (rarity < rarityWeights.GetLength(0))
		{
			for (int i = 0; i < rarityWeights.GetLength(1); i++)
			{
				totalWeight += rarityWeights[rarity, i];
			}
			draw = UnityEngine.Random.Range(0, totalWeight);
			Debug.Log("randomNum: " + draw.ToString());
			for (int j = 0; j < rarityWeights.GetLength(1); j++)
			{
				cumulativeWeight += rarityWeights[rarity, j];
				if (draw <= cumulativeWeight)
				{
					result = j + 1;
					break;
				}
			}
		}
		else
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
		}
		Debug.Log("boxRarity : " + result.ToString() + " select numerator: " + draw.ToString());
		return result;
	}

	/// <summary>
	/// Picks an effect tier from 1 to 4 using four columns. Example for rarity 5 with row
	/// {1,3,11,85}: draws 0–1 give 1, 2–4 give 2, 5–15 give 3, and 16–99 give 4. Out-of-range input
	/// gives 0, which SetOpenBoxAnimation treats like 1.
	/// </summary>
	private int CalculateEffectRarity(int rarity)
	{
		int result = 0;
		int[,] rarityWeights = new int[5, 4]
		{
			{
				100,
				0,
				0,
				0
			},
			{
				100,
				0,
				0,
				0
			},
			{
				70,
				30,
				0,
				0
			},
			{
				3,
				17,
				80,
				0
			},
			{
				1,
				3,
				11,
				85
			}
		};
		rarity--;
		if (rarity < 0)
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
			return 0;
		}
		int totalWeight = 0;
		int cumulativeWeight = 0;
		int draw = 0;
		if (rarity < rarityWeights.GetLength(0))
		{
			for (int i = 0; i < rarityWeights.GetLength(1); i++)
			{
				totalWeight += rarityWeights[rarity, i];
			}
			draw = UnityEngine.Random.Range(0, totalWeight);
			Debug.Log("randomNum: " + draw.ToString());
			for (int j = 0; j < rarityWeights.GetLength(1); j++)
			{
				cumulativeWeight += rarityWeights[rarity, j];
				if (draw <= cumulativeWeight)
				{
					result = j + 1;
					break;
				}
			}
		}
		else
		{
			Debug.Log("rarity invalid. : " + rarity.ToString());
		}
		Debug.Log("boxRarity : " + result.ToString() + " select numerator: " + draw.ToString());
		return result;
	}

	private void SetFlowerVariation()
	{
		if (m_FlowerSelector == null)
		{
			Debug.Log("Gacha Flow needs more instance... check prefab setting : gacha_event");
			return;
		}
		// The flower reflects the best item in the whole draw, not the current item.
		int totalRarityFromGachaResults = GetTotalRarityFromGachaResults();
		int num = CalculateFlowerRarity(totalRarityFromGachaResults);
		// Tiers 1, 2 and 3 map to the three flower images; tier 0 from invalid rarity only logs
		// and leaves the image unchanged.
		switch (num)
		{
		case 1:
			m_FlowerSelector.Apply("gacha_Flower_00");
			break;
		case 2:
			m_FlowerSelector.Apply("gacha_Flower_01");
			break;
		case 3:
			m_FlowerSelector.Apply("gacha_Flower_02");
			break;
		default:
			Debug.Log("flower rarity has something wrong... :" + num.ToString());
			break;
		}
	}

	private void SetGachaMachineVariation()
	{
		if (m_GachaMachineSelector == null || m_GachaMachineEjectingMaskSelector == null || m_GachaMachineBasementMaskSelector == null || m_GachaMachineInnerBall1Selector == null || m_GachaMachineInnerBall2Selector == null || m_GachaMachineInnerBall3Selector == null || m_GachaMachineInnerBall0Selector == null)
		{
			Debug.Log("Gacha Machine needs more instance... check prefab setting : gacha_event");
			return;
		}
		int totalRarityFromGachaResults = GetTotalRarityFromGachaResults();
		// Within each gacha type, every box-rarity case applies the same images, so only the gacha
		// type changes the machine's look; the draw still uses a random number.
		int num = CalculateBoxRarity(totalRarityFromGachaResults);
		int num2;
		switch (m_GachaType)
		{
		case GachaDefs.GachaType.Normal:
			num2 = num;
			switch (num2)
			{
			case 1:
				m_GachaMachineSelector.Apply("machine_free");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask01");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask00");
				m_GachaMachineInnerBall1Selector.Apply("machine_free_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_free_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_free_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_free_tama03");
				break;
			case 2:
				m_GachaMachineSelector.Apply("machine_free");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask01");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask00");
				m_GachaMachineInnerBall1Selector.Apply("machine_free_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_free_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_free_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_free_tama03");
				break;
			case 3:
				m_GachaMachineSelector.Apply("machine_free");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask01");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask00");
				m_GachaMachineInnerBall1Selector.Apply("machine_free_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_free_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_free_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_free_tama03");
				break;
			default:
				m_GachaMachineSelector.Apply("machine_free");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask01");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask00");
				m_GachaMachineInnerBall1Selector.Apply("machine_free_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_free_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_free_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_free_tama03");
				break;
			}
			break;
		case GachaDefs.GachaType.Rare:
			num2 = num;
			switch (num2)
			{
			case 1:
				m_GachaMachineSelector.Apply("machine_chage");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask03");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask02");
				m_GachaMachineInnerBall1Selector.Apply("machine_chage_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_chage_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_chage_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_chage_tama03");
				break;
			case 2:
				m_GachaMachineSelector.Apply("machine_chage");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask03");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask02");
				m_GachaMachineInnerBall1Selector.Apply("machine_chage_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_chage_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_chage_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_chage_tama03");
				break;
			case 3:
				m_GachaMachineSelector.Apply("machine_chage");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask03");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask02");
				m_GachaMachineInnerBall1Selector.Apply("machine_chage_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_chage_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_chage_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_chage_tama03");
				break;
			default:
				m_GachaMachineSelector.Apply("machine_chage");
				m_GachaMachineEjectingMaskSelector.Apply("ghacha_mask03");
				m_GachaMachineBasementMaskSelector.Apply("ghacha_mask02");
				m_GachaMachineInnerBall1Selector.Apply("machine_chage_tama00");
				m_GachaMachineInnerBall2Selector.Apply("machine_chage_tama01");
				m_GachaMachineInnerBall3Selector.Apply("machine_chage_tama02");
				m_GachaMachineInnerBall0Selector.Apply("machine_chage_tama03");
				break;
			}
			break;
		default:
			// For an unknown gacha type no images are applied, and only the GachaActData id is
			// logged.
			num2 = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaId;
			Debug.Log("GachaActData.Instance.GachaType has something wrong... :" + num2.ToString());
			break;
		}
	}

	private void SetGachaBallVariation()
	{
		if (m_GachaBallSelector == null)
		{
			Debug.Log("Gacha Machine needs more instance... check prefab setting : gacha_event");
			return;
		}
		int totalRarityFromGachaResults = GetTotalRarityFromGachaResults();
		// A fresh box-rarity draw, independent of the one in SetGachaMachineVariation, picks the
		// capsule tier. Normal and Rare types use different image sets, and tier 0 falls back to
		// tier 00.
		int num = CalculateBoxRarity(totalRarityFromGachaResults);
		int num2;
		switch (m_GachaType)
		{
		case GachaDefs.GachaType.Normal:
			num2 = num;
			switch (num2)
			{
			case 1:
				m_GachaBallSelector.Apply("Capsule_free00");
				break;
			case 2:
				m_GachaBallSelector.Apply("Capsule_free01");
				break;
			case 3:
				m_GachaBallSelector.Apply("Capsule_free02");
				break;
			default:
				m_GachaBallSelector.Apply("Capsule_free00");
				Debug.Log("box rarity has something wrong... :" + num.ToString());
				break;
			}
			break;
		case GachaDefs.GachaType.Rare:
			num2 = num;
			switch (num2)
			{
			case 1:
				m_GachaBallSelector.Apply("Capsule_chage00");
				break;
			case 2:
				m_GachaBallSelector.Apply("Capsule_chage01");
				break;
			case 3:
				m_GachaBallSelector.Apply("Capsule_chage02");
				break;
			default:
				m_GachaBallSelector.Apply("Capsule_chage00");
				Debug.Log("box rarity has something wrong... :" + num.ToString());
				break;
			}
			break;
		default:
			num2 = App.SingletonMonoBehaviour<GachaActData>.Instance.GachaId;
			Debug.Log("GachaActData.Instance.GachaType has something wrong... :" + num2.ToString());
			break;
		}
	}

	private void SetGachaBallOpenVariation()
	{
		if (m_GachaBallSelector == null)
		{
			Debug.Log("Gacha Ball needs more instance... check prefab setting : gacha_event");
			return;
		}
		// Maps the capsule's current closed image to the matching opened image by name. If the
		// selector has nothing current, the empty name hits the default branch and nothing
		// changes.
		string value = string.Empty;
		if (m_GachaBallSelector.GetCurrent() != null)
		{
			value = m_GachaBallSelector.GetCurrent().name;
		}
		switch (value)
		{
		case "Capsule_free00":
			m_GachaBallSelector.Apply("Capsule_freeOP00");
			break;
		case "Capsule_free01":
			m_GachaBallSelector.Apply("Capsule_freeOP01");
			break;
		case "Capsule_free02":
			m_GachaBallSelector.Apply("Capsule_freeOP02");
			break;
		case "Capsule_chage00":
			m_GachaBallSelector.Apply("Capsule_chageOP00");
			break;
		case "Capsule_chage01":
			m_GachaBallSelector.Apply("Capsule_chageOP01");
			break;
		case "Capsule_chage02":
			m_GachaBallSelector.Apply("Capsule_chageOP02");
			break;
		default:
			Debug.Log("Gacha Ball need specific name... check prefab setting : Gacha_ball");
			break;
		}
	}

	private void SetOpenBoxAnimation()
	{
		if (m_GachaAnimator == null || m_GachaEffectRoot == null || m_GachaEffectWhite == null || m_GachaEffectBlue == null || m_GachaEffectGold == null || m_GachaEffectRainbow == null)
		{
			return;
		}
		// Effect tier is drawn from the current item's own rarity, not the draw-wide maximum used
		// for the flower and machine.
		StartCoroutine(MenuUtility.PlayAnimation(m_GachaAnimator, GachaPartsDefs.HashSelectOpenBox, null));
		int rarityFromGachaResults = GetRarityFromGachaResults(m_GachaCount);
		int num = CalculateEffectRarity(rarityFromGachaResults);
		GameObject gameObject = null;
		if (m_NowEffect != null)
		{
			// Detaching before Destroy removes the old effect from the root at once, since Unity
			// delays the actual destruction until the end of the frame.
			m_NowEffect.parent = null;
			Destroy(m_NowEffect.gameObject);
		}
		switch (num)
		{
		case 0:
		case 1:
			gameObject = UnityEngine.Object.Instantiate(m_GachaEffectWhite);
			gameObject.transform.parent = m_GachaEffectRoot;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			m_NowEffect = gameObject.transform;
			break;
		case 2:
			gameObject = UnityEngine.Object.Instantiate(m_GachaEffectBlue);
			gameObject.transform.parent = m_GachaEffectRoot;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			m_NowEffect = gameObject.transform;
			break;
		case 3:
			gameObject = UnityEngine.Object.Instantiate(m_GachaEffectGold);
			gameObject.transform.parent = m_GachaEffectRoot;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			m_NowEffect = gameObject.transform;
			break;
		case 4:
			gameObject = UnityEngine.Object.Instantiate(m_GachaEffectRainbow);
			gameObject.transform.parent = m_GachaEffectRoot;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0f);
			m_NowEffect = gameObject.transform;
			break;
		default:
			Debug.Log("effectRearity has something wrong... :" + num.ToString());
			break;
		}
	}

	private void SetBoxSelectAnimation()
	{
		if (m_GachaAnimator == null)
		{
			return;
		}
		// Values other than 1 to 3 only log, so no select animation plays.
		switch (m_SelectBox)
		{
		case 1:
			StartCoroutine(MenuUtility.PlayAnimation(m_GachaAnimator, GachaPartsDefs.HashSelectLeftBox, null));
			break;
		case 2:
			StartCoroutine(MenuUtility.PlayAnimation(m_GachaAnimator, GachaPartsDefs.HashSelectCenterBox, null));
			break;
		case 3:
			StartCoroutine(MenuUtility.PlayAnimation(m_GachaAnimator, GachaPartsDefs.HashSelectRightBox, null));
			break;
		default:
			Debug.Log("SelectBoxFlow something wrong... selectBox : " + m_SelectBox.ToString());
			break;
		}
	}

	private void SetResultAnimation()
	{
		if (m_GachaAnimator == null)
		{
			return;
		}
		// Starts the 0.2s countdown that removes the effect spawned when the box opened.
		StartCoroutine(DelayParticleDestroy());
		if (m_IsMulti)
		{
			// Returns before any animation when the count has run past the results, so the display
			// and rarity lookup never read past the end.
			if (m_GachaCount < m_GachaResultData.Length)
			{
				m_GachaItemDataDisplay.Setup(m_GachaResultData[m_GachaCount].MasterId, m_GachaResultData[m_GachaCount].IsNew);
			}
			else
			{
				Debug.Log("Gacha count invalid. : " + m_GachaCount.ToString());
				return;
			}
		}
		else
		{
			m_GachaItemDataDisplay.Setup(m_GachaResultData[0].MasterId, m_GachaResultData[0].IsNew);
		}
		int rarityFromGachaResults = GetRarityFromGachaResults(m_GachaCount);
		// Rarity 0 (crystal or missing data) through 5 each has its own result animation; any
		// other value only logs.
		switch (rarityFromGachaResults)
		{
		case 0:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareNone, null));
			break;
		case 1:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareOne, null));
			break;
		case 2:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareTwo, null));
			break;
		case 3:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareThree, null));
			break;
		case 4:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareFour, null));
			break;
		case 5:
			StartCoroutine(MenuUtility.PlayAnimationFromTop(m_GachaAnimator, GachaPartsDefs.HashRareFive, null));
			break;
		default:
			Debug.Log("SetResultAnimation has something wrong... :" + rarityFromGachaResults.ToString());
			break;
		}
	}

	private IEnumerator DelayParticleDestroy()
	{
		for (float timer = 0.2f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		if (m_NowEffect != null)
		{
			m_NowEffect.parent = null;
			Destroy(m_NowEffect.gameObject);
		}
	}

	private IEnumerator PlaySeDoorOpen()
	{
		for (float timer = 2.4f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_gacha_door", false);
	}

	private IEnumerator PlaySeGachaNext()
	{
		for (float timer = 0.1f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay("SE_happy", false);
	}

	/// <summary>
	/// Fades the BGM out 0.4s after the box opens, then plays the opening jingle 1.2s later, 1.6s
	/// in total.
	/// </summary>
	private IEnumerator PlayJingleGachaOpen()
	{
		for (float timer = 0.4f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.BgmFadeOut(1f, false);
		for (float timer = 1.2f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.JinglePlay("JNG_04");
	}

	private IEnumerator PlayBgmGacha()
	{
		for (float timer = 1.6f; timer > 0f; timer -= Time.deltaTime)
		{
			yield return null;
		}
		App.SingletonMonoBehaviour<SoundManager>.Instance.BgmPlay("BGM_menu_03", 0f);
	}

	/// <summary>
	/// Click handlers for the three targets. Each only records its box number while m_CanTapBox is
	/// set, and clears that flag, so later clicks are ignored until WaitForTapFlow enables tapping
	/// again.
	/// </summary>
	public void OnLeftBoxButtonClick()
	{
		if (m_CanTapBox)
		{
			m_SelectBox = 1;
			m_IsSelectBox = true;
			m_CanTapBox = false;
		}
	}

	public void OnGachaMachineButtonClick()
	{
		if (m_CanTapBox)
		{
			m_SelectBox = 2;
			m_IsSelectBox = true;
			m_CanTapBox = false;
		}
	}

	public void OnRightBoxButtonClick()
	{
		if (m_CanTapBox)
		{
			m_SelectBox = 3;
			m_IsSelectBox = true;
			m_CanTapBox = false;
		}
	}

	public void OnSkipAllButtonClick()
	{
		if (m_CanSkip)
		{
			m_IsSkipAll = true;
			// Stops every coroutine started on this component, including the current flow and any
			// pending sound or particle timers. It then removes the live effect and jumps directly
			// to ResultView.
			StopAllCoroutines();
			if (m_NowEffect != null)
			{
				m_NowEffect.parent = null;
				Destroy(m_NowEffect.gameObject);
			}
			SetGachaState(GachaPartsDefs.GachaState.ResultView);
		}
	}

	/// <summary>
	/// Only raises the skip flag; the coroutine that is waiting decides what a skip does at that
	/// point.
	/// </summary>
	public void OnSkipAreaClick()
	{
		if (m_CanSkip)
		{
			m_IsSkip = true;
			Debug.Log("SkipArea Clicked");
		}
	}
}
