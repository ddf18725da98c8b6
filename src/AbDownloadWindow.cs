/*
 * Runs a download progress dialog. Open fills the fixed texts and starts Flow. Flow calls Setup,
 * which spawns two face prefabs and reads the maximum and current counts from the callbacks that
 * SetCustomParam stored from OpenParameter. Each frame, Update polls the current-count callback
 * and uses the percentage reached to move one face, widen the gauge and refresh the percent text.
 * When the current count reaches the maximum, Flow plays "Full" on both faces, waits three seconds
 * and closes the dialog through the dialog manager. If a callback is null when Setup runs, the
 * maximum stays 0, so Flow finishes at once.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AbDownloadWindow : MenuDialogBaseEx
{
	public class OpenParameter
	{
		public System.Func<int> ABMaxAmountCallback;
		public System.Func<int> ABCurrentAmountCallback;
	}

	[SerializeField]
	private Text m_DownloadSizeText;
	[SerializeField]
	private Text m_ProgressText;
	[SerializeField]
	private Text m_CautionText;

	[SerializeField]
	private RectTransform m_ProgressBar;
	[SerializeField]
	private RectTransform m_ProgressGauge;
	[SerializeField]
	private GameObject m_KittyFace;
	[SerializeField]
	private GameObject m_DanielFace;
	[SerializeField]
	private GameObject m_KittyRoot;
	[SerializeField]
	private GameObject m_DanielRoot;
	[SerializeField]
	private GameObject m_ProgressBackGround;

	/// <summary>
	/// Both counts start at 0, so Update does nothing and Flow's wait loop ends until Setup reads a
	/// positive maximum.
	/// </summary>
	private int m_ProgresBarMax = 0;
	private int m_ProgresBarCurrent = 0;
	private int m_TotalWidth;
	/// <summary>
	/// Pixels per one percent, from integer division of the bar width by 100. For example, a width
	/// of 550 gives 5, so 100% puts the gauge at 500 rather than 550.
	/// </summary>
	private int m_StepWidth;

	private GameObject m_KittyObject;
	private GameObject m_DanielObject;
	private RectTransform m_DanielRect;

	private System.Func<int> m_ABMaxAmountCallback;
	private System.Func<int> m_ABCurrentAmountCallback;

	void Update()
	{
		// This is the same condition that ends Flow's wait loop, so polling stops on the frame the
		// download counts as finished.
		if (m_ProgresBarCurrent >= m_ProgresBarMax)
		{
			return;
		}
		if (m_ABCurrentAmountCallback == null)
		{
			return;
		}

		// The callback's value replaces the stored count each frame. A value at or above the
		// maximum stops polling on the next frame.
		int nowAmount = m_ABCurrentAmountCallback();
		m_ProgresBarCurrent = nowAmount;

		if (m_DanielObject != null && m_DanielRect != null && m_ProgressGauge != null
			&& m_ProgresBarMax != 0)
		{
			// The percentage is truncated to an int. For example, 37 of 120 gives 30.83, which
			// becomes 30, and x becomes 30 times the step width.
			int currentValueRatio = (int)((float)m_ProgresBarCurrent / m_ProgresBarMax * 100);

			// The same x sets both the face position and the gauge width, so the two advance
			// together.
			float x = m_StepWidth * currentValueRatio;
			m_DanielRect.localPosition = new Vector3(x, m_DanielRect.localPosition.y, m_DanielRect.localPosition.z);
			m_ProgressGauge.sizeDelta = new Vector2(x, m_ProgressGauge.sizeDelta.y);

			// ProgressText - DLのパーセント表示
			if (m_ProgressText != null && App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
			{
				// Text entry 10018 is used as the format string, with the truncated percentage as
				// its argument.
				m_ProgressText.text = string.Format(App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Title, 10018), currentValueRatio);
			}
		}
	}

	public override void Open(object arg)
	{
		base.Open(arg);

		if (App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			// DownloadSizeText - ダウンロード中です
			if (m_DownloadSizeText != null)
			{
				m_DownloadSizeText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Title, 10019);
			}

			// CautionText - 通信環境の良いところでダウンロード推奨です
			if (m_CautionText != null)
			{
				m_CautionText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Title, 10020);
			}
		}

		// フロー再生
		StartCoroutine(Flow());
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		// Any other argument type leaves both callbacks null, which makes Setup return early and
		// Flow end immediately.
		var customParam = arg as OpenParameter;
		if (customParam == null)
		{
			return;
		}

		m_ABMaxAmountCallback = customParam.ABMaxAmountCallback;
		m_ABCurrentAmountCallback = customParam.ABCurrentAmountCallback;
	}

	private IEnumerator Flow()
	{
		Setup();

		// Waits one frame at a time while Update advances the current count toward the maximum.
		while (m_ProgresBarCurrent < m_ProgresBarMax)
		{
			yield return null;
		}

		// おわり
		SetFinishAnimation();
		yield return new WaitForSeconds(3f);

		// Closes only after the finish animation has had three seconds to play.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 起動時の初期化処理
	/// </summary>
	private void Setup()
	{
		// キティプレファブ
		if (m_KittyFace != null && m_KittyRoot != null)
		{
			m_KittyObject = MenuUtility.CreateObject(m_KittyFace, m_KittyRoot.transform, Vector3.zero);
			if (m_KittyObject)
			{
				//y軸がずれている、Inspecter上で調整する
				RectTransform kittyRect = m_KittyObject.GetComponent<RectTransform>();
				// Lifts the spawned face 10 units above its spawn position.
				kittyRect.localPosition = new Vector2(kittyRect.localPosition.x, kittyRect.localPosition.y + 10f);
			}
		}
		
		// ダニエルプレファブ
		if (m_DanielFace != null && m_DanielRoot != null)
		{
			m_DanielObject = MenuUtility.CreateObject(m_DanielFace, m_DanielRoot.transform, Vector3.zero);
			if (m_DanielObject)
			{
				m_DanielRect = m_DanielObject.GetComponent<RectTransform>();
			}
		}

		//Boardなどで取得したプログレスデータをセットする
		//ダウンロードの最大数
		if (m_ABMaxAmountCallback == null)
		{
			// Returning here leaves the maximum at 0, so Flow's wait loop ends and the finish
			// sequence starts immediately.
			return;
		}

		int maxAmount = m_ABMaxAmountCallback();
		Debug.Log("m_ABMaxAmountCallback: " + maxAmount);

		m_ProgresBarMax = maxAmount;


		//ダウンロードの現在数
		if (m_ABCurrentAmountCallback == null)
		{
			return;
		}
		int nowAmount = m_ABCurrentAmountCallback();
		Debug.Log("m_ABCurrentAmountCallback: " + nowAmount);

		m_ProgresBarCurrent = nowAmount;

		//ダニエルが動いた分だけプログレスバーを動かす。
		if (m_DanielRect != null && m_ProgressBar != null && m_ProgressGauge != null)
		{
			// The bar width is truncated to an int before the per-percent step is derived from it.
			m_TotalWidth = (int)m_ProgressBar.sizeDelta.x;
			m_StepWidth = m_TotalWidth / 100; //1%あたりの横幅
			Debug.Log("TotalWidth: " + m_TotalWidth + " StepWidth: " + m_StepWidth);

			// Skips placement when the maximum is 0, which also avoids dividing by zero.
			if (m_ProgresBarMax != 0)
			{
				int currentValueRatio = (int)((float)m_ProgresBarCurrent / m_ProgresBarMax * 100);

				float x = m_StepWidth * currentValueRatio;
				m_DanielRect.localPosition = new Vector3(x, m_DanielRect.localPosition.y, m_DanielRect.localPosition.z);
				m_ProgressGauge.sizeDelta = new Vector2(x, m_ProgressGauge.sizeDelta.y);
			}
		}
	}

	private void SetFinishAnimation()
	{
		if (m_KittyObject != null)
		{
			Animator kittyAnimator = m_KittyObject.GetComponent<Animator>();
			if (kittyAnimator != null)
			{
				kittyAnimator.Play("Full");
			}
		}

		if (m_DanielObject != null)
		{
			Animator danielAnimator = m_DanielObject.GetComponent<Animator>();
			if (danielAnimator != null)
			{
				danielAnimator.Play("Full");
			}
		}
	}
}
