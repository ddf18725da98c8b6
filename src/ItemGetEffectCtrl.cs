/*
 * Plays the result of a lucky event and then applies it. Play sends event 8 to MoveEffect, which
 * waits for the character controller's forced exit, and sends every other event to GetEffect.
 * GetEffect shows an icon and an amount near the player, plays an effect and an animation, then
 * adds the amount to the user's data. Setup draws the item id and the amount into fields, and
 * SetItemValue later reads what Setup stored for the same event.
 */
using UnityEngine;
using System.Collections;
using FenreTec;
using MasterData;
using UnityEngine.UI;

public class ItemGetEffectCtrl : MonoBehaviour
{
	[SerializeField] private GameObject m_Root = null;
	[SerializeField] private Animator m_Animator = null;
	[SerializeField] private ImageSelector m_IconSelecter = null;
	[SerializeField] private Text m_ValueText = null;

	/// <summary>
	/// Drawn in Setup for events 1 and 4 and read by SetItemValue; Initialize resets it and the
	/// amount to 0.
	/// </summary>
	private int m_ItemId;
	private int m_ItemValue;
	
	public void Initialize()
	{
		if(m_Root != null)
		{
			m_Root.SetActive(false);
		}
		m_ItemId = 0;
		m_ItemValue = 0;
	}

	public IEnumerator Play(MasterLuckeyEventData data)
	{
		if(m_Root == null || data == null)
		{
			yield break;
		}
		if(data.EventId == 8)
		{
            yield return StartCoroutine(MoveEffect(data));
        } else {
            yield return StartCoroutine(GetEffect(data));
        }
	}

	private IEnumerator MoveEffect(MasterLuckeyEventData data)
	{
		switch(data.EventId)
		{
		//リリザベス先頭移動
		case 6:
			break;
		//リリザベス真ん中移動
		case 7:
			break;
		//リリザベス後方移動
		case 8:
			//リリザベスが画面外へ出ていく
			yield return StartCoroutine(
				App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExit(false)
				);
			// ForceExit is awaited first, and the loop then polls each frame until ForceExitWait
			// reports that the exit has finished.
			while(App.SingletonMonoBehaviour<LilizabethController>.Instance.ForceExitWait())
			{
				yield return null;
			}
			break;
		}
		yield break;
	}
	
	private IEnumerator GetEffect(MasterLuckeyEventData data)
	{
		m_Root.SetActive(true);
		// Keeps the effect far off-screen for one frame before Setup runs and the final position
		// is applied.
		gameObject.transform.localPosition = new Vector3(-4000, 0, 0);
		yield return null;
		Setup(data);
        var camera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);
		// The player's screen position is turned into a world point through the header and footer
		// canvas camera.
		Vector3 pos = camera.ScreenToWorldPoint(GameCameraControllerUtil.GetPlayerScreenPosition());
		gameObject.transform.localPosition = pos;

		GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(
			ResourceCategory.ObjectInGame,
			"EF_mas_Impact_UP"
		) as GameObject;

		App.SingletonMonoBehaviour<EffectManager>.Instance.Create(prefab, true);

		int hash = Animator.StringToHash("EF_charaheadUP_info");
		yield return StartCoroutine(
			MenuUtility.PlayAnimation(
				m_Animator,
				hash,
				null
			)
		);
		m_Root.SetActive(false);
		SetItemValue(data);
	}

	private void Setup(MasterLuckeyEventData data)
	{
		if(data == null)
		{
			return;
		}
		string iconImageName = string.Empty;
		switch(data.EventId)
		{
			//プレイヤーのコイン
		case 2:
			iconImageName = "Icon_gold";
			break;
			//プレイヤーのりんご
		case 3:
			iconImageName = "Icon_apple";
			break;
			//プレイヤーの体力
		case 5:
			iconImageName = "Icon_stamina";
			break;
			//盤面アイテム
		case 1:
			// Random.Range with ints excludes the upper bound, hence the +1; RangeMin 3 and
			// RangeMax 5 yield 3, 4 or 5.
			m_ItemId = Random.Range(data.RangeMin, data.RangeMax + 1);
			iconImageName = MenuUtility.GetBoardItemImageName(m_ItemId);
			break;
			//クリスタル（エピソードクリア）
		case 4:
			//クリスタルはitemIdランダムで持ってくる
			m_ItemId = Random.Range(data.RangeMin, data.RangeMax + 1);
			iconImageName = MenuUtility.GetCrystalImageName(m_ItemId);
			break;
		default:
			iconImageName = "Icon_coin";
			break;
		}
		//アイコン反映
		if(iconImageName != string.Empty)
		{
			m_IconSelecter.Apply(iconImageName);
		}
		//取得値反映
		if(m_ValueText != null)
		{
			// The amount is drawn only when the value text exists; without it, SetItemValue uses
			// whatever amount is already stored.
			m_ItemValue = Random.Range(data.ValueMin, data.ValueMax + 1);
			//減った場合にマイナス記号表示
			if(m_ItemValue >= 0)
			{
				// Non-negative amounts get a plus sign, so 0 shows "+0" and -3 shows "-3".
				m_ValueText.text = "+" + m_ItemValue;
			}
			else
			{
				m_ValueText.text = m_ItemValue.ToString();
			}
		}
	}
	
	private void SetItemValue(MasterLuckeyEventData data)
	{
		if(data == null)
		{
			return;
		}
		// Each event kind adds the drawn amount to the profile or the item store; every kind
		// except event 5 and the default case also counts the amount toward missions.
		switch(data.EventId)
		{
			//プレイヤーのコイン
		case 2:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddCoin(m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Coin,0,m_ItemValue);
			break;
			//プレイヤーのりんご
		case 3:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddApple(m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Apple,0,m_ItemValue);
			break;
			//プレイヤーの体力
		case 5:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(m_ItemValue);
			break;
			//盤面アイテム
		case 1:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(m_ItemId, m_ItemValue);
				App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Board, m_ItemId, m_ItemValue);
			break;
			//クリスタル（エピソードクリア）
		case 4:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(m_ItemId, m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get(MissionDefs.ItemType.Crystal,m_ItemId,m_ItemValue);
			break;
		default:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(0);
			break;
		}
		// Refreshes the on-screen counters for every event kind.
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
	}

}
