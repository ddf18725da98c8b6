/*
 * Detail dialog for one honor. SetCustomParam reads the honor's status to decide whether the
 * reward preview shows, whether the decide button is enabled and which label the button carries.
 * Open presets a No result, so only OnDecideButton turns it into Yes, and Close returns that
 * CloseParameter to whoever opened the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class HonorDescriptionWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public HonorItemData HonorData;
	}
	
	public class CloseParameter:DialogParameter.CloseParameter
	{
	}

	[SerializeField] private HonorRewardDisplay m_RewardDisplay = null;
	[SerializeField] private MultiButton m_DecideButton = null;
	[SerializeField] private Text m_DecideButtonText = null;

	private OpenParameter m_CustomParam = null;
	private CloseParameter m_CloseParam = null;

	public override void Open(object arg)
	{
		base.Open(arg);
		// A fresh result object on each opening, so a Yes from an earlier opening never carries
		// over.
		m_CloseParam = new CloseParameter();
		m_CloseParam.Result = DialogParameter.ResultType.No;
	}
	
	public override object Close()
	{
		base.Close();
		return m_CloseParam;
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter openParam = arg as OpenParameter;
		if(null == openParam)
		{
			return;
		}
		// Statuses 0 and 1 (not received yet) show the reward display and the "receive" label; status 2
		// (received) shows the "set" label and hides the reward display.
		bool notReceived = openParam.HonorData.MasterData.Status != 2;
		if(m_RewardDisplay != null)
		{
			// Passing null makes HonorRewardDisplay hide itself, so received honors show no reward
			// preview.
			HonorItemData rd = notReceived ? openParam.HonorData : null;
			m_RewardDisplay.Setup(rd);
		}
		if(m_DecideButton != null)
		{
			// Status 0 disables the button, while statuses 1 and 2 leave it enabled.
			bool e = openParam.HonorData.MasterData.Status != 0;
			m_DecideButton.enabled = e;
			string receivedText = "受け取る";
			string setText = "設定する";
			m_DecideButtonText.text = notReceived ? receivedText : setText;
		}
		m_CustomParam = openParam;
	}

	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
	
	public void OnDecideButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		m_CloseParam.Result = DialogParameter.ResultType.Yes;
	}
}
