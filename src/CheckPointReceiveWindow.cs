/*
 * Shows the outcome of a checkpoint delivery as a dialog. SetCustomParam fills the header, loop
 * count, message and character icon from master data. It picks one of two layouts by
 * OpenParameter.OpenStatus. The two button handlers write Yes or No into the shared close
 * parameter, then ask MenuDialogManager to close the dialog. Close returns that same object, so
 * the last button pressed decides the result, and Initialize resets it to No on each Open.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

/// <summary>
/// チェックポイント配送報酬受取ウインドウ.
/// </summary>
public class CheckPointReceiveWindow : MenuDialogBase
{
	/// <summary>
	/// オープンパラメータ
	/// </summary>
	public class OpenParameter
	{
		public int NowDisplayCheckPointId;      //!< 配送報酬をもらうチェックポイント
		public int TargetDeliveryContentsId;    //!< アチーブしたチェックポイントのコンテンツID
		public bool OpenStatus;                 //!< 配送表示するかのフラグ
		public int NowLoopNum;                  //!< ルーレットを回した回数
		public int ReceiveCount;                //!< 受け取った回数
		public int ReciveUpCount;               //!< アチーブされるまでに回転数を使って支払った回数
	}

	/// <summary>
	/// クローズパラメータ
	/// </summary>
	public class CloseParameter : DialogParameter.CloseParameter
	{
	}

	[SerializeField]
	private Text m_HeaderText;                    //!< 見出し文言

	[SerializeField]
	private Text m_LoopNumText;                   //!< ループ回数の表示

	[SerializeField]
	private Text m_MessageText;                   //!< 表示文言

	[SerializeField]
	private ImageSelector m_ImageIcon;            //!< アイコン画像

	private CheckPointReceiveWindow.OpenParameter m_OpenParam = null;    // オープン時のパラメータ.
	private CheckPointReceiveWindow.CloseParameter m_CloseParam = new CheckPointReceiveWindow.CloseParameter();		// クローズ時のパラメータ.
	private bool m_IsOpened = false;			// オープンしたかどうか.

	/// <summary>
	/// 開きます.
	/// </summary>
	/// <param name="arg">引数.</param>
	public override void Open(object arg)
	{
		base.Open(arg);
		Initialize();
	}

	/// <summary>
	/// 開き終わり.
	/// </summary>
	public override void OnOpenAnimEnd()
	{
		// The flag lets the base handling run only on the first call for this instance, since
		// nothing in this class clears it.
		if(m_IsOpened)
		{
			return;
		}
		base.OnOpenAnimEnd();

		m_IsOpened = true;
	}

	/// <summary>
	/// 閉じます.
	/// </summary>
	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}

	/// <summary>
	/// パラメータをセットします.
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		// An argument of any other type gives null, and every text keeps its prefab content.
		m_OpenParam = arg as CheckPointReceiveWindow.OpenParameter;
		if(m_OpenParam == null)
		{
			return;
		}

		if(m_OpenParam.OpenStatus)
		{
			//アチーブ報告用の表示
			MasterData.MasterCheckPointData checkPointData = MasterDataManager.Instance.GetMasterCheckPointData(m_OpenParam.NowDisplayCheckPointId);
			MasterData.MasterCheckPointContentsData contentsData = MasterDataManager.Instance.GetMasterCheckPointContentsData(m_OpenParam.TargetDeliveryContentsId);
			// If either master row is missing, nothing is written, so the widgets keep whatever
			// they showed before.
			if(contentsData == null || checkPointData == null)
			{
				return;
			}

			if(m_ImageIcon != null)
			{
				// The icon key is built from the checkpoint's character id; for example, character
				// 12 selects "Tips_NPC12".
				m_ImageIcon.Apply("Tips_NPC" + checkPointData.CharacterId.ToString());
			}

			if(m_LoopNumText != null)
			{
				m_LoopNumText.text = string.Format(MasterDataManager.Instance.GetText (MasterDataManager.TextCategory.Home, 3305002, true), m_OpenParam.NowLoopNum);
			}

			if(m_HeaderText != null)
			{
				m_HeaderText.text = string.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3305001, true),
				                                  MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CharacterName, checkPointData.CharacterId, true));
			}

			if(m_MessageText != null)
			{
				int giveNum = m_OpenParam.ReceiveCount;
				// The message template takes three slots: the delivered item's name, ReceiveCount,
				// and the name of the checkpoint given by CheckPointNext.
				m_MessageText.text = string.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3305003, true), 
				                                   MenuUtility.GetItemName(contentsData.DeliveryItemId), 
				                                   giveNum, 
				                                   MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CheckPointName, checkPointData.CheckPointNext, true));
				// A second text is appended only when ReciveUpCount is positive. For example, 2
				// adds the extra entry formatted with 2, and 0 leaves the message as one part.
				if(m_OpenParam.ReciveUpCount > 0)
				{
					m_MessageText.text += string.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3305004, true), m_OpenParam.ReciveUpCount);
				}
			}
		}
		else
		{
			//準備中用の表示
			MasterData.MasterCheckPointData checkPointData = MasterDataManager.Instance.GetMasterCheckPointData(m_OpenParam.NowDisplayCheckPointId);

			if(checkPointData == null)
			{
				return;
			}

			if(m_ImageIcon != null)
			{
				// The pending layout hides the icon object and empties the loop-count text, so no
				// number from another state is left showing.
				m_ImageIcon.gameObject.SetActive(false);
			}
			
			if(m_LoopNumText != null)
			{
				m_LoopNumText.text = string.Empty;
			}
			
			if(m_HeaderText != null)
			{
				m_HeaderText.text = MasterDataManager.Instance.GetText (MasterDataManager.TextCategory.Home, 3306001, true);
			}
			
			if(m_MessageText != null)
			{
				m_MessageText.text = string.Format(MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 3306002, true), 
				                                   MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CheckPointName, checkPointData.Id, true), 
				                                   MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.CheckPointName, checkPointData.CheckPointNext, true));
			}
		}
	}

	/// <summary>
	/// 初期化します.
	/// </summary>
	protected override void Initialize()
	{
		// Sets the default result to No, so any close that does not go through OnExecuteButton
		// reports No.
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}

	/// <summary>
	/// 閉じるボタン.
	/// </summary>
	public void OnCloseButton()
	{
		// エフェクトの裏で押せないように止める
		if( GameSceneController.Instance != null )
		{
			if( GameSceneController.Instance.isTouch )
			{
				return;
			}
			
			// Marks a touch as in progress, so the isTouch check above rejects further taps on
			// either button.
			GameSceneController.Instance.SetNowTouch();
		}
		
		m_CloseParam.Result = DialogParameter.ResultType.No;
		
		// メニューを閉じる.
		MenuDialogManager.Instance.CloseDialog(this);
	}

	/// <summary>
	/// 決定ボタンを押した.
	/// </summary>
	public void OnExecuteButton()
	{
		// エフェクトの裏で押せないように止める
		if( GameSceneController.Instance != null )
		{
			if( GameSceneController.Instance.isTouch )
			{
				return;
			}
			
			GameSceneController.Instance.SetNowTouch();
		}

		// Yes is the only result that differs from the default set in Initialize.
		m_CloseParam.Result = DialogParameter.ResultType.Yes;
		
		// メニューを閉じる.
		MenuDialogManager.Instance.CloseDialog(this);
	}
}
