/*
 * Lets the player cycle through hair and face options for an avatar, previews each change and
 * saves the choice to the server. SetCustomParam stores the option id lists and the starting
 * positions, and Open then shows the current option images and hooks the preview so that later
 * preview changes refresh them. Each arrow button moves a position index with wraparound, looks up
 * master data for the old and new ids and hands both to CordeSelect, which swaps the part on the
 * preview. The save button runs DialogCloseFlow, which sends the change, copies the result into
 * the profile defaults on success and closes the dialog.
 */
using System;
using System.Collections;
using App;
using MasterData;
using UnityEngine;

public class AvatarSettingWindow : MenuDialogBase
{
	/// <summary>
	/// Values passed in when the window opens; a null list or a position of -1 means the window
	/// keeps whatever it already holds.
	/// </summary>
	public class OpenParameter
	{
		public int[] HairCordeList;

		public int[] FaceCordeList;

		public int HairSelectNow = -1;

		public int FaceSelectNow = -1;
	}

	[SerializeField]
	private CordeAvatarPreview m_AvatarPreview;

	[SerializeField]
	private MultiImageSelector m_HairSelector;

	[SerializeField]
	private MultiImageSelector m_FaceSelector;

	/// <summary>
	/// Option id lists; the two select indexes below are positions in these lists, not ids.
	/// </summary>
	private int[] m_HairCordeList;

	private int[] m_FaceCordeList;

	private int m_HairSelectNow;

	private int m_FaceSelectNow;

	public override void Open(object arg)
	{
		base.Open(arg);
		// Without both lists there is nothing to index, so neither the option images nor the
		// preview are set up.
		if (this.m_HairCordeList == null || this.m_FaceCordeList == null)
		{
			return;
		}
		this.DispDataUpdate();
		if (this.m_AvatarPreview != null)
		{
			// The callback re-applies the option images whenever the preview reports a data
			// change.
			this.m_AvatarPreview.Initialize(new Action(this.AvatarDataChangeCallback), true);
		}
	}

	public override void OnOpenAnimEnd()
	{
		base.OnOpenAnimEnd();
	}

	private void AvatarDataChangeCallback()
	{
		this.DispDataUpdate();
	}

	public override object Close()
	{
		base.Close();
		return null;
	}

	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		AvatarSettingWindow.OpenParameter openParameter = arg as AvatarSettingWindow.OpenParameter;
		if (openParameter == null)
		{
			return;
		}
		if (openParameter.FaceCordeList != null)
		{
			this.m_FaceCordeList = openParameter.FaceCordeList;
		}
		if (openParameter.HairCordeList != null)
		{
			this.m_HairCordeList = openParameter.HairCordeList;
		}
		if (openParameter.FaceSelectNow != -1)
		{
			this.m_FaceSelectNow = openParameter.FaceSelectNow;
		}
		if (openParameter.HairSelectNow != -1)
		{
			this.m_HairSelectNow = openParameter.HairSelectNow;
		}
	}

	/// <summary>
	/// Either argument may be null, in which case id 0 is passed to the preview for that side.
	/// </summary>
	private void CordeSelect(MasterCordeData removeData, MasterCordeData setData)
	{
		int cordeID = 0;
		int cordeID2 = 0;
		if (removeData != null)
		{
			cordeID = removeData.Id;
		}
		if (setData != null)
		{
			cordeID2 = setData.Id;
		}
		this.m_AvatarPreview.SetCorde(cordeID, cordeID2, true);
		this.DispDataUpdate();
	}

	private void DispDataUpdate()
	{
		// The image key is "AVT" followed by the id at the current position, e.g. id 105 gives
		// "AVT105"; a position of -1 leaves that selector as it is.
		if (this.m_HairSelector != null && this.m_HairSelectNow != -1)
		{
			this.m_HairSelector.Apply("AVT" + this.m_HairCordeList[this.m_HairSelectNow]);
		}
		if (this.m_FaceSelector != null && this.m_FaceSelectNow != -1)
		{
			this.m_FaceSelector.Apply("AVT" + this.m_FaceCordeList[this.m_FaceSelectNow]);
		}
	}

	/// <summary>
	/// Coroutine started by the save button; the preview state is saved before the request is
	/// issued, and a zero handle skips both the wait and the result handling, so the dialog still
	/// closes one frame later without touching the profile.
	/// </summary>
	private IEnumerator DialogCloseFlow()
	{
		this.m_AvatarPreview.SaveNowAvatarFaceAndHairData();
		int handle = SingletonMonoBehaviour<NetworkManager>.Instance.Request(new NetworkRequestCordeSetChange());
		if (handle != 0)
		{
			while (!SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
			NetworkRequestCordeSetChange req = SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestCordeSetChange;
			Debug.Log("CordeChange Result:" + req.response.result_code);
			if (req.response.result_code == NetworkDefine.ResultCode.Common_001_Success)
			{
				// On success only slots 0 and 2 of the stored default wear array are replaced with
				// the preview's current parts; every other slot keeps its stored value when the
				// array is written back.
				int[] defCorde = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearDefaultGet();
				int[] setCorde = this.m_AvatarPreview.PreviewAvatar.nowSetparts;
				defCorde[0] = setCorde[0];
				defCorde[2] = setCorde[2];
				SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearDefaultSet(defCorde);
				this.m_AvatarPreview.SetActiveWearData();
			}
		}
		yield return null;
		SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	public void OnHairLeftButton()
	{
		// With one option or none there is nothing to switch to, so the press is ignored.
		if (this.m_HairCordeList != null && this.m_HairCordeList.Length <= 1)
		{
			return;
		}
		// The old position is kept so its part can be passed as the one to remove while the new
		// one is set.
		int hairSelectNow = this.m_HairSelectNow;
		// Wraps to the end: with 4 options, position 0 or -1 moves to 3.
		if (this.m_HairSelectNow <= 0)
		{
			this.m_HairSelectNow = this.m_HairCordeList.Length - 1;
		}
		else
		{
			this.m_HairSelectNow--;
		}
		MasterCordeData masterCordeData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_HairCordeList[hairSelectNow]);
		MasterCordeData setData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_HairCordeList[this.m_HairSelectNow]);
		this.CordeSelect(masterCordeData, setData);
	}

	public void OnHairRightButton()
	{
		if (this.m_HairCordeList != null && this.m_HairCordeList.Length <= 1)
		{
			return;
		}
		int hairSelectNow = this.m_HairSelectNow;
		// Wraps to the start: with 4 options, position 3 moves to 0, and -1 also becomes 0.
		if (this.m_HairSelectNow >= this.m_HairCordeList.Length - 1)
		{
			this.m_HairSelectNow = 0;
		}
		else
		{
			this.m_HairSelectNow++;
		}
		MasterCordeData masterCordeData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_HairCordeList[hairSelectNow]);
		MasterCordeData setData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_HairCordeList[this.m_HairSelectNow]);
		this.CordeSelect(masterCordeData, setData);
	}

	public void OnFaceLeftButton()
	{
		if (this.m_FaceCordeList != null && this.m_FaceCordeList.Length <= 1)
		{
			return;
		}
		int faceSelectNow = this.m_FaceSelectNow;
		// Same wraparound as the hair buttons, applied to the face list.
		if (this.m_FaceSelectNow <= 0)
		{
			this.m_FaceSelectNow = this.m_FaceCordeList.Length - 1;
		}
		else
		{
			this.m_FaceSelectNow--;
		}
		MasterCordeData masterCordeData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_FaceCordeList[faceSelectNow]);
		MasterCordeData setData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_FaceCordeList[this.m_FaceSelectNow]);
		this.CordeSelect(masterCordeData, setData);
	}

	public void OnFaceRightButton()
	{
		if (this.m_FaceCordeList != null && this.m_FaceCordeList.Length <= 1)
		{
			return;
		}
		int faceSelectNow = this.m_FaceSelectNow;
		// With 4 face options, position 3 wraps to 0.
		if (this.m_FaceSelectNow >= this.m_FaceCordeList.Length - 1)
		{
			this.m_FaceSelectNow = 0;
		}
		else
		{
			this.m_FaceSelectNow++;
		}
		MasterCordeData masterCordeData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_FaceCordeList[faceSelectNow]);
		MasterCordeData setData = SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeData(this.m_FaceCordeList[this.m_FaceSelectNow]);
		this.CordeSelect(masterCordeData, setData);
	}

	public void OnSaveButton()
	{
		// The save, request and close happen across frames inside DialogCloseFlow.
		base.StartCoroutine(this.DialogCloseFlow());
	}
}
