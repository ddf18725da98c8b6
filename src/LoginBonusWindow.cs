/*
 * Shows the login bonus stamp sheet with up to ten reward slots, a title ribbon, an optional
 * validity period and a short sequence of animations. Open fills the slots from the OpenParameter,
 * marks the days before today as collected, and then starts Flow. Flow stamps today's slot and
 * then plays either the sheet-end effect or the reveal of the next slot. An InputReceiver is
 * created on top of the dialog, but the close action is attached to it only after these animations
 * finish. Close returns a CloseParameter whose OpenNewSheet tells the caller that a repeating
 * sheet has run out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class LoginBonusWindow : MenuDialogBase
{
	//=============================================
	//Inner classes
	//=============================================

	public class OpenParameter
	{
		public NWLoginBonusCheck.LoginBonusInfo			BonusInfo;		//ログインボーナスの情報
		public NWLoginBonusCheck.LoginBonusContents[]	Contents;		//ログインボーナスのコンテンツ
		public int										LoginDayNum = 1;//ログインボーナスを受け取った回数
		public bool                                     IsLastDate;     //ログインボーナスの最終日かどうか
        public bool                                     NewSheet;       //ログインボーナスをリピートしたかどうか
	}

	/// <summary>
	/// OpenNewSheet is set only when a repeat sheet has no further slot to reveal after today's
	/// stamp.
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
        public bool OpenNewSheet;
    }

	[System.Serializable]
	private class TitleRibbon
	{
		[SerializeField] public Image	m_RibbonBG;
		[SerializeField] Text			m_TitleText;

		// デフォルトに入っている横幅
		[SerializeField] float			m_DefaultWidth = 430f;

		//----------------------------------------------------------------
		//<summary>
		//文字列をセットする
		//</summary>
		//----------------------------------------------------------------
		public void SetTitleText(string strTitle)
		{
			m_TitleText.text = strTitle;
			Resize();
		}

		//----------------------------------------------------------------
		//<summary>
		//リボンの大きさを調整する
		//</summary>
		//----------------------------------------------------------------
		private void Resize()
		{
			if (m_RibbonBG == null || m_TitleText == null)
			{
				return;
			}

			// 文字の長さを取得してその分だけ伸ばす
			Vector2 size = m_RibbonBG.rectTransform.sizeDelta;
			// The width grows with the text. With the default 430 and a preferred text width of
			// 200, the ribbon becomes 630 wide, and the height is kept.
			size.x = m_DefaultWidth + m_TitleText.preferredWidth;

			m_RibbonBG.rectTransform.sizeDelta = size;
		}
	}

	//=============================================
	//Attributes
	//=============================================
	private const int								ItemMax = 10;					//アイテム数

	[SerializeField] GameObject						m_InputReceiverPrefab;			//タッチ受け取り用プレハブ
	[SerializeField] TitleRibbon					m_Ribbon;						//タイトルリボン
	[SerializeField] GridLayoutGroup				m_RewardRoot;					//報酬項目のルート
	[SerializeField] GameObject						m_DateRoot;						//有効期限のルート
	[SerializeField] Text							m_SheetDataText;				//シートの有効期間
	[SerializeField] GameObject						m_RewardItemPrefab;				//報酬項目のプレハブ

	OpenParameter									m_CustomParam		= null;		//ダイアログに渡すパラメータ
	CloseParameter									m_CloseParam		= null;		//ダイアログに渡す返却用パラメータ

	InputReceiver									m_InputReceiver		= null;		//タッチ受け取り
	bool                                            m_IsOpened          = false;
	[SerializeField] List<LoginBonusItem>	        m_ItemList          = new List<LoginBonusItem>();	//報酬項目のリスト
	
	//=============================================
	//Operations
	//=============================================
	public override void Open(object arg)
	{
		base.Open(arg);
		m_CloseParam = new CloseParameter();

		//入力受け取りインスタンスを生成する
		m_InputReceiver = MenuUtility.CreateObject(m_InputReceiverPrefab, this.transform).GetComponent<InputReceiver>();
		if (m_InputReceiver != null)
		{
			//最前面に持ってきてタッチを受け取れるようにする
			m_InputReceiver.transform.SetAsLastSibling();
		}
		
		//データを表示
		if (m_SheetDataText != null && m_DateRoot != null)
		{
			//有効期限を表示
			string limit = m_CustomParam.BonusInfo.limit_text;

			if (string.IsNullOrEmpty(limit))
			{
				m_DateRoot.SetActive(false);
			}
			else
			{
				m_DateRoot.SetActive(true);
				m_SheetDataText.text = limit;
			}
		}

		// Zero-based index of the slot stamped today, so LoginDayNum 3 gives slot 2.
		int completedId = m_CustomParam.LoginDayNum - 1;
		
		//最終日チェック
		if (m_CustomParam.BonusInfo.is_loop == NWLoginBonusCheck.IsLoop.End
			&& (completedId) == (m_CustomParam.Contents.Length - 1))
		{
			m_CustomParam.IsLastDate = true;
		}

		//新しいシートが開かれた
		if (m_CustomParam.NewSheet == true)
		{
			//最初の項目から出現する演出をさせる
			completedId = 0;
		}

		// Slots before completedId show as collected, and slots past the content count get null
		// content. With completedId 2, slots 0 and 1 are marked and slot 2 is left for the stamp
		// animation. On a new sheet completedId is 0, so no slot is marked.
		for (int loop = 0; loop < m_ItemList.Count; ++loop)
		{
			if (loop < m_CustomParam.Contents.Length)
			{
				bool isBackGoundDisplay = loop < (completedId);
                m_ItemList[loop].Setup(m_CustomParam.Contents[loop], null, loop, isBackGoundDisplay);
            }
            else
			{
				//報酬内容がなければヌルを入れておく
				m_ItemList[loop].Setup(null, null, 0, false);
			}
		}

		string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.LoginBonusTitle, m_CustomParam.BonusInfo.titletext_id);
		//タイトルを設定
		m_Ribbon.SetTitleText(title);

		StartCoroutine(Flow(completedId));
	}

	public override void OnOpenAnimEnd()
	{
        if (m_IsOpened == true)
        {
            return;
        }

		base.OnOpenAnimEnd();

		m_IsOpened = true;
	}

	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}

	//アイテム生成
	public void CreateItemList()
	{
		for (int loop = m_ItemList.Count - 1; loop >= 0; loop--)
		{
			if (m_ItemList[loop] != null)
			{
				DestroyImmediate(m_ItemList[loop].gameObject);
			}
		}
		m_ItemList.Clear();

		//アイテム数分生成
		for (int loop = 0; loop < ItemMax; loop++)
		{
			GameObject obj = GameObject.Instantiate(m_RewardItemPrefab);
			if (obj == null)
			{
				//注意：生成できなかった場合continue
				continue;
			}
			//横幅調整
			if (m_RewardRoot != null)
			{
				obj.transform.parent	  = m_RewardRoot.transform;
				// The scale is reset after reparenting because assigning parent keeps the world
				// scale, which would otherwise change the local scale under the grid.
				obj.transform.localScale  = new Vector3(1f, 1f, 1f);
				obj.name                  = "Item_" + (loop + 1);
			}
			LoginBonusItem script = obj.GetComponent<LoginBonusItem>();
			if (script == null)
			{
				//注意：コンポーネントが足りなかった場合continue
				continue;
			}
			m_ItemList.Add(script);
		}
	}

	//----------------------------------------------------------------
	//<summary>
	//ダイアログ情報をセットする
	//</summary>
	//----------------------------------------------------------------
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		m_CustomParam = arg as OpenParameter;
	}

	//----------------------------------------------------------------
	//<summary>
	//追加演出を行う前のアニメーションを行う
	//</summary>
	//----------------------------------------------------------------
	private IEnumerator Flow(int completedId)
	{
		//新しいシートの場合
		if (m_CustomParam.NewSheet == true)
		{
			// For a new sheet nothing is stamped. Only slot 0 is revealed, and NextBonusEffectFlow
			// attaches the close action.
			yield return StartCoroutine(NextBonusEffectFlow(0));
		}
		//通常表示の場合
		else
		{
			yield return StartCoroutine(GetBonusEffectFlow(completedId));

			//最終日チェック
			if (m_CustomParam.IsLastDate == true)
			{
				yield return StartCoroutine(LoginBonusEndFlow(completedId));

				if (m_InputReceiver != null)
				{
					m_InputReceiver.EndTouchAction = CloseWindow;
				}
			}
			else
			{
				// A next slot is revealed only if one exists within both the contents and the slot
				// list. LoginDayNum 3 with 7 contents and 10 slots reveals slot 3, because 3 < 7,
				// while LoginDayNum 7 does not.
				if (m_CustomParam.LoginDayNum < Mathf.Min(m_CustomParam.Contents.Length, m_ItemList.Count))
				{
					yield return StartCoroutine(NextBonusEffectFlow(completedId + 1));
					yield return null;
				}
				else
				{
					//リピートなら更新フラグを入れる
					if (m_CustomParam.BonusInfo.is_loop == NWLoginBonusCheck.IsLoop.Repeat)
					{
						// Only a repeat sheet asks the caller to open a new one. Otherwise the
						// dialog just becomes closable.
						m_CloseParam.OpenNewSheet = true;
					}

					if (m_InputReceiver != null)
					{
						m_InputReceiver.EndTouchAction = CloseWindow;
					}
                }
            }
		}
	}

	/// <summary>
	/// ゲットボーナス演出
	/// </summary>
	/// <param name="completeId"></param>
	/// <returns></returns>
	private IEnumerator GetBonusEffectFlow(int completeId)
	{
		// An index past the slot list ends the coroutine with no animation, so the caller
		// continues at once.
		if (completeId >= m_ItemList.Count)
		{
			yield break;
		}
		LoginBonusItem logibonus = m_ItemList[completeId];
		yield return StartCoroutine(logibonus.PlayStampAnimation());
	}

	/// <summary>
	/// ログインボーナス終了演出
	/// </summary>
	/// <param name="completeId"></param>
	/// <returns></returns>
	private IEnumerator LoginBonusEndFlow(int completeId)
	{
		if (completeId >= m_ItemList.Count)
		{
			yield break;
		}
        LoginBonusItem logibonus = m_ItemList[completeId];
		yield return StartCoroutine(logibonus.PlayLoginBonusEndAnimation());
	}

	/// <summary>
	/// 次のボーナスを見せる演出
	/// </summary>
	/// <param name="nextId"></param>
	/// <returns></returns>
	private IEnumerator NextBonusEffectFlow(int nextId)
	{
		if (nextId >= m_ItemList.Count)
		{
			yield break;
		}
        LoginBonusItem logibonus = m_ItemList[nextId];
		yield return StartCoroutine(logibonus.PlayNextBonusAnimation());

		//タップ入力を受け取る
		if (m_InputReceiver != null)
		{
			// The close action is attached only after the reveal animation has finished.
			m_InputReceiver.EndTouchAction = CloseWindow;
		}
	}

	//ウィンドウ閉じる
	private void CloseWindow(PointerEventData data)
	{
		//ダイアログを閉じる
		MenuDialogManager.Instance.CloseDialog(this);
	}
}
