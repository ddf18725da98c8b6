/*
 * Sets up the shuffle button's cost icon, cost amount and grey disabled style, enabling the button
 * only while RestNum is above zero. A cost of zero or less shows the free label instead of the
 * cost and stops there; otherwise, when no uses remain, the end label replaces the cost.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecyclingShopShuffleButton : MonoBehaviour
{
	public class SetupParameter
	{
		public int ExpendId; // 消費アイテムID
		public int ExpendAmount; 
		public int RestNum;
	}

	[SerializeField]
	private MultiImageSelector  m_NeedResourceIcon;
	[SerializeField]
	private Text                m_NeedResourceAmountText;
	[SerializeField]
	private GameObject m_FreeText;
	[SerializeField]
	private GameObject m_EndText;

	public void Setup(SetupParameter param)
	{
		if ( param == null )
		{
			return;
		}


		// 消費アイテム画像
		if ( m_NeedResourceIcon != null )
		{
			string imageName = MenuUtility.GetItemImageName(param.ExpendId);
			m_NeedResourceIcon.Apply( imageName );
		}

		// 消費数
		if ( m_NeedResourceAmountText != null )
		{
			m_NeedResourceAmountText.text = param.ExpendAmount.ToString();
		}

		// ボタン無効設定
		ButtonStateDisplay stateDisplay = transform.GetComponent<ButtonStateDisplay>();
		if ( stateDisplay != null )
		{
			ButtonStateDisplay.SetupParameter setupParam = new ButtonStateDisplay.SetupParameter();
			setupParam.DisableButtonName = "Button_grayL";
			setupParam.DisableButtonColor16 = "#606060FF";
			stateDisplay.Setup(setupParam);
		}

		// ボタン押下判定
		var isRest = param.RestNum <= 0;
		MultiButton multiButton = transform.GetComponent<MultiButton>();
		if ( multiButton != null )
		{
			multiButton.enabled = isRest ? false : true;
		}

		if ( m_EndText != null )
		{
			// Hidden first so that a later Setup with uses left clears an earlier exhausted state.
			m_EndText.gameObject.SetActive(false);
		}

		// 表示FREE
		var iscostEqual0 = param.ExpendAmount <= 0;
		if ( m_FreeText != null )
		{
			m_FreeText.SetActive(iscostEqual0);
		}

		// 消費アイテムテキスト
		if( m_NeedResourceAmountText != null )
		{
			m_NeedResourceAmountText.gameObject.SetActive( iscostEqual0 == false );
		}

		if( m_NeedResourceIcon != null )
		{
			m_NeedResourceIcon.gameObject.SetActive( iscostEqual0 == false );
		}

		// A free button never shows the end label: with ExpendAmount 0 and RestNum 0 the button is
		// disabled but still reads free.
		if ( iscostEqual0 )
		{
			return;
		}

		// 残回数による表示変更
		if ( isRest )
		{
			if (m_EndText != null)
			{
				m_EndText.gameObject.SetActive( isRest );
			}

			if( m_NeedResourceAmountText != null )
			{
				m_NeedResourceAmountText.gameObject.SetActive( isRest == false );
			}

			if( m_NeedResourceIcon != null )
			{
				m_NeedResourceIcon.gameObject.SetActive( isRest == false );
			}
		}
	}
}
