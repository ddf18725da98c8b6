/*
 * Represents one card in the lucky event. Setup stores the event data, picks the card face from
 * its EventId and keeps the click callback, while the face image starts hidden. The face is shown
 * later through DispEventImage or DispEventImageOn. PlayAnimation runs an Animator state to the
 * end as a coroutine. The button forwards clicks to the stored callback, with the card itself as
 * the argument.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LuckeyCard : MonoBehaviour
{
	[SerializeField] Animator		m_Animator;			//アニメーター

	[SerializeField] FenreTec.ImageSelector m_ImageSelector;	//イメージ

	[SerializeField] Button			m_Button;			//ボタン

	System.Action<LuckeyCard>		m_ClickAction;		//クリックイベント

	MasterData.MasterLuckeyEventData m_EventData;
	public MasterData.MasterLuckeyEventData EventData{ get{ return m_EventData; } }

	//カードデータで初期化する。
	public void Setup(MasterData.MasterLuckeyEventData data, System.Action<LuckeyCard> clickAction)
	{
		m_EventData = data;
		SetCardData(data);
		m_ClickAction = clickAction;
		
		// The face just chosen by SetCardData stays hidden until DispEventImage or
		// DispEventImageOn shows it.
		m_ImageSelector.gameObject.SetActive(false);
	}
	
	//クリック可能、クリック不可のステートにする。
	public void SetTouchEnable(bool enable)
	{
		if(m_Button != null)
		{
			// Disabling the Button component stops it from reacting to clicks while the card stays
			// visible.
			m_Button.enabled = enable;
		}
	}
	
	//特殊表示演出
	public void DispEventImage(bool isActive = true)
	{
		if(m_ImageSelector != null)
		{
			m_ImageSelector.gameObject.SetActive(isActive);
		}
	}
	public void DispEventImageOn()
	{
		if(m_ImageSelector != null)
		{
			m_ImageSelector.gameObject.SetActive(true);
		}
	}
	
	//アニメーションの再生
	public IEnumerator PlayAnimation(int hash)
	{
		//アニメーターがついていなければ終了
		if(m_Animator != null && m_Animator.runtimeAnimatorController != null)
		{
			m_Animator.Play(hash);
			yield return null;			// Animatorの更新を待つ
	    	yield return new WaitForAnimation(m_Animator, 0);			// 再生し終えるのを待つ
		}
        
        yield break;
	}
	
	//cardイベントデータから、カードの表示を入れ替える。
	public void SetCardData(MasterData.MasterLuckeyEventData data)
	{
		// Null data leaves the current face unchanged, and so does any EventId outside 1 to 14.
		if(data == null)
		{
			return;
		}
		
		switch(data.EventId)
		{
		case 1:// ディフェンスUP:1～3枚目からの確率
			m_ImageSelector.Apply("Card_00");
			break;
		case 3:// 当たり：1～3枚目からの確率
			m_ImageSelector.Apply("Card_02");
			break;
		case 2:// 召喚コスト数：1～3枚目からの確率
			m_ImageSelector.Apply("Card_01");
			break;
		case 4:// 経験値：4枚目からの確率
			m_ImageSelector.Apply("Card_03");
			break;
		case 5:// ハートJ：4枚目からの確率
			m_ImageSelector.Apply("Card_04");
			break;
		case 6:// ハートQ：4枚目からの確率
			m_ImageSelector.Apply("Card_05");
			break;
		case 7:// クラブJ：4枚目からの確率
			m_ImageSelector.Apply("Card_06");
			break;
		case 8:// クラブQ：4枚目からの確率
			m_ImageSelector.Apply("Card_07");
			break;
		case 9:// ハートK：マスターのみ
			m_ImageSelector.Apply("Card_08");
			
			break;
		case 10:// ダイヤK：マスターのみ
			m_ImageSelector.Apply("Card_09");
			break;
		case 11:// スペードK：マスターのみ
			m_ImageSelector.Apply("Card_10");
			break;
		case 12:// クラブK：マスターのみ
			m_ImageSelector.Apply("Card_11");
			break;
		case 13:// ハートA：マスターのみ
			m_ImageSelector.Apply("Card_12");
			break;
		case 14:// スペードA：マスターのみ
			m_ImageSelector.Apply("Card_13");
			break;
		}
	}

	public void OnButtonClick()
	{
		// When no callback is set, clicks are ignored.
		if(m_ClickAction != null)
		{
			m_ClickAction(this);
		}
	}
}
