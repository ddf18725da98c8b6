/*
 * Dialog for choosing the player's name. Opening it fills its labels from master text data, counts
 * the name parts in the user-name master table and proposes a random name. Input loses line breaks
 * and spaces as it changes and is cut to 12 characters when editing ends. Deciding runs a
 * coroutine that has the server check the name, then stores it in the profile, sets the initial
 * avatar outfit and closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class NameSettingWindow : MenuDialogBase
{
	private const int InputTextLimit = 12;

	//---------------------------------------------------
	[SerializeField]
	private Text m_WindowTitleText;

	[SerializeField]
	private InputField m_NameField;

	[SerializeField]
	private Text m_MaxNameNumText;

	[SerializeField]
	private Text m_CanRenameText;

	[SerializeField]
	private Text m_OkButtonText;

	private int FirstNameNumber ;
	private int SecondNameNumber ;
	private int ThridNameNumber ;

	//---------------------------------------------------
	public override void Open (object arg)
	{
		base.Open( arg );

		//setting
		if(App.SingletonMonoBehaviour<MasterDataManager>.Instance != null)
		{
			//普通段階対応
			if( m_WindowTitleText != null )
			{
				m_WindowTitleText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title,10007).Text;
			}

			if( m_MaxNameNumText != null )
			{
				m_MaxNameNumText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title,10008).Text;
			}

			if( m_CanRenameText != null )
			{
				m_CanRenameText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title,10009).Text;
			}

			if( m_OkButtonText != null )
			{
				m_OkButtonText.text =  	App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(
															MasterDataManager.TextCategory.Global,	103			).Text;
			}

			//名前サンプル数取得
			InitNameNumber();
			// InitNameNumber must run first, because OnButtonRandomName draws row indices from the
			// counts it sets.
			OnButtonRandomName();
		}
	}

	/// <summary>
	/// Each loop walks user-name rows from index 1 until a row is missing or its name part is null
	/// or empty, and keeps that stopping index. Example: rows 1 to 5 filled and row 6 missing gives
	/// 6. In every loop the first check reads FirstName of row 1, and later rows read the part
	/// being counted.
	/// </summary>
	private void InitNameNumber()
	{
		int index = 1;
		MasterData.MasterUserNameData nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
		string first_name = string.Empty;
		if(nameData != null)
		{
			first_name = nameData.FirstName;
		}
		while(nameData != null && first_name != null &&  first_name != string.Empty )
		{
			index++;
			nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
			if(nameData != null)
			{
				first_name = nameData.FirstName;
			}
		}
		FirstNameNumber = index;

		index = 1;
		nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
		first_name = string.Empty;
		if(nameData != null)
		{
			first_name = nameData.FirstName;
		}
		while(nameData != null && first_name != null &&  first_name != string.Empty )
		{
			index++;
			nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
			if(nameData != null)
			{
				first_name = nameData.SecondName;
			}
		}
		SecondNameNumber = index;

		index = 1;
		nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
		first_name = string.Empty;
		if(nameData != null)
		{
			first_name = nameData.FirstName;
		}
		while(nameData != null && first_name != null &&  first_name != string.Empty )
		{
			index++;
			nameData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(index);
			if(nameData != null)
			{

				first_name = nameData.ThridName;
			}
		}
		ThridNameNumber = index;
	}

	public void OnNameValueChange()
	{
		string textstring = m_NameField.text;
		// Removes carriage returns, line feeds, ASCII spaces and the full-width space U+3000, then
		// writes the result back to the field.
		textstring = textstring.Replace("\r",string.Empty).Replace("\n",string.Empty);
		textstring = textstring.Replace(" ",string.Empty).Replace("\u3000",string.Empty);
		m_NameField.text = textstring;
	}

	public void OnNameEditEnd()
	{
		if( m_NameField.text == null )
		{
			return;
		}

		if(App.SingletonMonoBehaviour<GameMenuController>.Instance != null)
		{
			App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
		}

		//名前长度超限
		if( m_NameField.text.Length >= InputTextLimit)
		{
			// Keeps the first 12 characters; a name of exactly 12 stays as it was.
			m_NameField.text = m_NameField.text.Substring(0,InputTextLimit);
		}
	}

	public void OnButtonRandomName()
	{
		// Integer Random.Range excludes its upper bound, so with a count of 6 each part comes from
		// rows 1 to 5. Each part is drawn from its own row.
		string firstName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(Random.Range(1 , FirstNameNumber)).FirstName;
		string secondName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(Random.Range(1 , SecondNameNumber)).SecondName;
		string thridName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterUserNameData(Random.Range(1 , ThridNameNumber)).ThridName;

		if ((m_NameField.text != null))
		{
			m_NameField.text = firstName + secondName + thridName;
		}
	}

	public void OnDicedeButton ()
	{
		StartCoroutine(DecideNameFlow());
	}

	private IEnumerator DecideNameFlow()
	{
		string name = string.Empty;
		// An empty name opens a notice dialog and ends the flow without any request.
		if(m_NameField.text.Length > 0)
		{
			name = m_NameField.text;
		}
		else
		{
			//空の場合ダイアログ出す
			var customParam = new MenuDialogDecide.OpenParameter();
			customParam.ButtonName =App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103, true);
			string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10010).Text;
			string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Title, 10011).Text;
			var dialogParam = new DialogParameter.OpenParameter(title ,message , null , customParam , TextAnchor.UpperCenter);
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart ,null , dialogParam , true);
			yield break;
		}

		//名称チェック
		int handle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request( new NetworkRequestNameCheck(name));
		// A handle of 0 ends the flow with no check and no change.
		if(handle != 0)
		{
			//Wait
			while(!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(handle))
			{
				yield return null;
			}

			//リクエストデータ取得
			NetworkRequestNameCheck req = App.SingletonMonoBehaviour<NetworkManager>.Instance.GetRequestObj(handle) as NetworkRequestNameCheck;
			Debug.Log ("NameCheck Result:" + req.response.result_code); 
			// Only result code 0 lets the name through; any other code clears the field and ends
			// the flow with the dialog still open.
			if (req.response.result_code == 0)
			{
				//成功
			} else {
				//任棋なのでエラー処理しない
				m_NameField.text = string.Empty;
				yield break;
			}
		}
		else
		{
			yield break;
		}

		//プロフィールに名前を登録
		if(App.SingletonMonoBehaviour<UserDataManager>.Instance != null )
		{
			// The name and the outfit from preset row 1 are written only when a UserDataManager
			// exists; the dialog closes either way.
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserName = name;
			MasterData.MasterCordePresetData corde = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordePresetData(1);
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AvatarWearInitialSet(corde.CategoryElementId);
		}

		//メニューを終了
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		yield return null;
	}



}
