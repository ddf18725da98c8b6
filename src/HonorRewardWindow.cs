/*
 * Reward dialog opened after an honor is received. SetCustomParam writes the honor's RewardId,
 * followed by a fixed quantity suffix, into the reward text, and OnCloseButton asks the dialog
 * manager to close it.
 */
using UnityEngine;
using UnityEngine.UI;
using FenreTec;

public class HonorRewardWindow : MenuDialogBase
{
	public class OpenParameter
	{
		public HonorItemData HonorData;
	}

	[SerializeField] private Text m_RewardText = null;

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		OpenParameter openParam = arg as OpenParameter;
		if(null == openParam || openParam.HonorData == null)
		{
			return;
		}
		if(m_RewardText != null)
		{
			m_RewardText.text = openParam.HonorData.MasterData.RewardId.ToString() + " × １２３４５６";
		}
	}
	
	public void OnCloseButton()
	{
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}
}
