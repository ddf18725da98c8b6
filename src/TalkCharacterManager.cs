using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Singleton that runs character dialogue: it creates a talking character, shows speech-bubble text
/// taken from master data, waits for a tap on an input receiver, then tears everything down. The
/// public playback coroutines set m_IsPlaying and the back-button flag, run a private flow that
/// follows message records through NextMasterId, wait for the flow to clear m_IsPlaying, then reset
/// the flag. A dummy menu dialog is opened only while m_HaveDummyDialog is false, and
/// DestroyCharacter destroys it. While a tutorial is active, the tutorial tap mask is disabled
/// before each message, hidden while the code waits for one tap, and disabled again afterwards.
/// </summary>
public class TalkCharacterManager : App.SingletonMonoBehaviour<TalkCharacterManager>
{
	[SerializeField]
	private Camera[] m_CameraList = null;
	[SerializeField]
	private CanvasScaler[] m_CanvasScalerList = null;
	[SerializeField]
	private GameObject m_Root = null;
	[SerializeField]
	private SpeechBubbleCtrl m_SpeechBubbleCtrl = null;
	[SerializeField]
	private SpeechBubbleCtrlEx m_SpeechBubbleCtrlEx = null;
	[SerializeField]
	private TalkCharacter m_TalkCharacter = null;
	[SerializeField]
	public GameObject[] m_CharacterPrefabList = null;
	[SerializeField]
	private InputReceiver m_InputRecever = null;
	protected bool m_IsInitialize = false;

	private bool m_HaveDummyDialog = false;			// ダミーダイアログを持っているかどうか

	private bool m_IsPlaying = false;				// 再生中にtrue

	//!< アンドロイド用のバックボタンの有効/無効
	private bool m_CanAndroidBackButton = false;

	public CanvasScaler CanvasUICharacter
	{
		// Returns the first entry, so m_CanvasScalerList needs at least one element or this throws
		// IndexOutOfRangeException.
		get { return m_CanvasScalerList[0]; }
	}

	/// <summary>
	/// The public setter changes whether the next opening path creates a dummy dialog and whether
	/// DestroyCharacter destroys one, so outside code must keep it in step with the real dialog.
	/// </summary>
	public bool HaveDummyDialog
	{
		get { return m_HaveDummyDialog; }
		set { m_HaveDummyDialog = value; }
	}

	public bool IsPlaying
	{
		get { return m_IsPlaying; }
	}

	public void Initialize()
	{
		// Hides the receiver so that no taps register before a message opens; the tutorial mask is
		// ended only when a TutorialManager exists and no tutorial is running.
		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive( false );
			if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
				App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() == false )
			{
				m_InputRecever.SetTutorialMaskEnd();
			}
		}
	}
	#region ムービー用

	/// <summary>
	/// キャラクター登場
	/// </summary>
	public IEnumerator MoveIn( int characterId )
	{
		if ( !m_HaveDummyDialog )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}
		// CreateInstance runs to completion before the entrance animation starts, so the instance
		// exists when MoveIn plays.
		yield return StartCoroutine( m_TalkCharacter.CreateInstance( characterId ) );
		yield return StartCoroutine( m_TalkCharacter.MoveIn() );
	}

	/// <summary>
	/// キャラクター退場
	/// </summary>
	public IEnumerator MoveOutEx()
	{
		if ( m_TalkCharacter == null )
		{
			yield break;
		}

		if(!m_HaveDummyDialog)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}

		yield return StartCoroutine( m_TalkCharacter.MoveOut() );
		// Beyond destroying the instance, this also hides the receiver, resets the bubble and
		// closes the dummy dialog.
		DestroyCharacter();
	}

	/// <summary>
	/// キャラクター登場メッセージ
	/// 指定のキャラクターでメッセージを表示させる
	/// </summary>
	public IEnumerator OpenMessageEx(
		MasterData.MasterCharacterMessageData data,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		// 退避処理
		if ( m_TalkCharacter == null )
		{
			yield break;
		}

		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;

		if ( m_HaveDummyDialog == false )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}

		yield return StartCoroutine( m_TalkCharacter.CreateInstance( data.CharacterId ) );
		// The record's own CharacterId is passed explicitly, so OpenMessage uses it for the
		// displayed name.
		yield return StartCoroutine( OpenMessage( data, data.CharacterId, waitForTap, tapAction ) );
		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	}

	public IEnumerator OpenMessageEx(
		MasterData.MasterCharacterMessageData data,
		string addValue,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		// 退避処理
		if ( m_TalkCharacter == null )
		{
			yield break;
		}

		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;

		if ( m_HaveDummyDialog == false )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}

		yield return StartCoroutine( m_TalkCharacter.CreateInstance( data.CharacterId ) );
		// Same as the overload above, except that addValue is substituted into the message text by
		// string.Format inside OpenMessage.
		yield return StartCoroutine( OpenMessage( data, addValue, data.CharacterId, waitForTap, tapAction ) );

		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	}

	/// <summary>
	/// メッセージ閉じる
	/// </summary>
	public IEnumerator CloseMessage()
	{
		if ( m_SpeechBubbleCtrlEx == null )
		{
			yield break;
		}

		// Only animates the bubble closed; the character, the receiver and the dummy dialog stay
		// as they are.
		yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayClose() );
	}

	/// <summary>
	/// メッセージ切り替え
	/// </summary>
	public IEnumerator ChangeMessage(
		MasterData.MasterCharacterMessageData data,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;
		string name = string.Empty;
		// A CharacterId of 0 or below leaves the name blank instead of looking one up.
		if ( data.CharacterId > 0 )
		{
			name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
				MasterDataManager.TextCategory.CharacterName, data.CharacterId );
		}

		// The motion starts before the text changes; the character instance is not recreated here.
		m_TalkCharacter.PlayMotion( data.MotionType );
		string message = CreateMessage( data );
		yield return StartCoroutine( ChangeMessage( name, message, waitForTap, tapAction ) );

		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	} 
	#endregion


	#region メッセージ

	/// <summary>
	/// メッセージ切り替え
	/// </summary>
	public IEnumerator ChangeMessage(
		string name,
		string message,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		// Without a character or bubble nothing happens, and tapAction is not called.
		if ( m_TalkCharacter == null || m_SpeechBubbleCtrlEx == null )
		{
			yield break;
		}

		TutorialTapMaskManager tapMask;
		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			// タップできないように
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive(true);
		}

		m_SpeechBubbleCtrlEx.ChangeMessage(name, message);
		// Without waiting, the receiver is hidden at once and neither the sound nor tapAction
		// runs.
		if ( !waitForTap )
		{
			if ( m_InputRecever != null )
			{
				m_InputRecever.gameObject.SetActive(false);
			}
			yield break;
		}

		bool isOpen = true;
		if ( m_InputRecever != null )
		{
			// The handler is replaced rather than added, and it clears this call's local isOpen,
			// so a tap releases only the coroutine that set the handler most recently.
			m_InputRecever.EndTouchAction =
				( PointerEventData eventData ) =>
				{
					isOpen = false;
				};
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce( true );
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.SetActiveMask( false );
			}
		}
		// Polls once per frame until the tap handler clears isOpen.
		while ( isOpen )
		{
			yield return null;
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce( false );
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}

		// The sound and tapAction run only after the tutorial mask has been restored.
		SoundUtil.PlaySystemSE( SoundUtil.SystemSE.Switch );
		if ( tapAction != null )
		{
			tapAction();
		}
	}

	/// <summary>
	/// With isSingle true only the first record is shown; otherwise it follows NextMasterId until a
	/// lookup returns null, then closes the bubble, hides the receiver, destroys the character and
	/// clears m_IsPlaying.
	/// </summary>
	private IEnumerator PlayCharacterMessageFlow( int masterId, bool isSingle = false )
	{
		if ( m_TalkCharacter == null )
		{
			yield break;
		}

		m_TalkCharacter.Initialize();

		MasterData.MasterCharacterMessageData masterData =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( masterId );
		if ( masterData == null )
		{
			// Clearing m_IsPlaying here lets the public caller's wait loop end even though nothing
			// was shown.
			m_IsPlaying = false;
			yield break;
		}

		if ( !m_HaveDummyDialog )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}

		MasterData.MasterCharacterMessageData messageData =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( masterData.Id );
		if(messageData == null)
		{
			m_IsPlaying = false;
			yield break;
		}
		
		while ( messageData != null )
		{
			// Falls back to the starting record's character: with masterData.CharacterId 3, a
			// message with CharacterId 0 uses 3, and one with 5 uses 5.
			int characterId = masterData.CharacterId;
			if ( messageData.CharacterId > 0 )
			{
				characterId = messageData.CharacterId;
			}
			yield return StartCoroutine( m_TalkCharacter.CreateInstance( characterId ) );
			// An open bubble has its text replaced in place; a closed one goes through OpenMessage
			// with its delay and open animation.
			if ( m_SpeechBubbleCtrlEx.IsOpen )
			{
				yield return StartCoroutine( ChangeMessage( messageData ) );
			}
			else
			{
				yield return StartCoroutine( OpenMessage( messageData, characterId ) );
			}

			MasterData.MasterCharacterMessageData nextMessageData =
				App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( messageData.NextMasterId );
			// The bubble is closed before the next record only when one exists and characterId
			// differs from the character the TalkCharacter reports.
			if ( nextMessageData != null && characterId != m_TalkCharacter.NowCharacterID )
			{
				yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayClose() );
			}

			// チュートリアルストーリーの場合はチュートリアルの更新をかける
			if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null )
			{
				// Runs for every message whenever a TutorialManager exists, passing the record's
				// Option.
				yield return StartCoroutine( App.SingletonMonoBehaviour<TutorialManager>.
					Instance.CheckOptionOnTutorialClose( messageData.Option ) );
			}
			// Waits one frame between messages.
			yield return null;

			// The next record is assigned before the isSingle break, so in single mode it is
			// looked up but never shown.
			messageData = nextMessageData;
			if ( isSingle == true )
			{
				break;
			}
		}

		// Teardown order: close the bubble if it is still active, hide the receiver, destroy the
		// character, and clear m_IsPlaying last so the waiting caller resumes after cleanup.
		if ( m_SpeechBubbleCtrlEx.gameObject.activeSelf )
		{
			yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayClose() );
		}
		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive( false );
		}

		DestroyCharacter();
		m_IsPlaying = false;
	}

	/// <summary>
	/// Like the character flow, but it starts from the mission's StoryId, falls back to the
	/// mission's CaractorId, never stops after one record and does no tutorial option check.
	/// </summary>
	private IEnumerator PlayMissionMessageFlow( int missionId )
	{
		if ( m_TalkCharacter == null )
		{
			yield break;
		}

		m_TalkCharacter.Initialize();

		MasterData.MasterMissionData missionData =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterMissionData( missionId );
		if ( missionData == null )
		{
			m_IsPlaying = false;
			yield break;
		}

		MasterData.MasterCharacterMessageData messageData =
			App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( missionData.StoryId );
		if ( messageData == null )
		{
			m_IsPlaying = false;
			yield break;
		}

		if ( !m_HaveDummyDialog )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = true;
		}

		while ( messageData != null )
		{
			int characterId = missionData.CaractorId;
			if ( messageData.CharacterId > 0 )
			{
				characterId = messageData.CharacterId;
			}
			yield return StartCoroutine( m_TalkCharacter.CreateInstance( characterId ) );
			if (m_SpeechBubbleCtrlEx.IsOpen)
			{
				yield return StartCoroutine( ChangeMessage( messageData ) );
			}
			else
			{
				yield return StartCoroutine( OpenMessage( messageData, characterId ) );
			}

			// The reassigned record also ends the loop when the lookup returns null.
			messageData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCharacterMessageData( messageData.NextMasterId );
			if ( messageData != null && characterId != m_TalkCharacter.NowCharacterID )
			{
				yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayClose() );
			}
		}

		if ( m_SpeechBubbleCtrlEx.gameObject.activeSelf )
		{
			yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayClose() );
		}
		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive( false );
		}

		// m_IsPlaying is cleared before DestroyCharacter, but both run synchronously in the same
		// frame before the waiting caller checks the flag.
		m_IsPlaying = false;
		DestroyCharacter();
	}

	private IEnumerator OpenMessage(
		MasterData.MasterCharacterMessageData data,
		int characterId = -1,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		// Local flag captured by the tap handler set below; each call has its own.
		bool isOpen = true;

		TutorialTapMaskManager tapMask;
		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			// タップできないように
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}

		// The default of -1 means "use the record's character": a characterId of 0 or below falls
		// back to data.CharacterId for the name.
		int nameId = characterId;
		if ( nameId <= 0 )
		{
			nameId = data.CharacterId;
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive(true);
		}

		// The character stays hidden for DelayTime seconds counted frame by frame; at 60 fps, 0.5
		// is about 30 frames, and 0 or less skips the wait.
		float waitTimer = data.DelayTime;
		while ( waitTimer > 0.0f )
		{

			if ( m_TalkCharacter.gameObject.activeSelf )
			{
				m_TalkCharacter.gameObject.SetActive( false );
			}
			waitTimer -= Time.deltaTime;
			yield return null;
		}
		
		// Shown unconditionally, even when there was no delay.
		m_TalkCharacter.gameObject.SetActive( true );

		m_TalkCharacter.PlayMotion( data.MotionType );
		string message = CreateMessage( data );
		string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.CharacterName, nameId );

		// The bubble object must be active before PlayOpen runs its coroutine on it.
		m_SpeechBubbleCtrlEx.gameObject.SetActive(true);

		yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayOpen(name, message) );
		if ( !waitForTap )
		{
			if ( m_InputRecever != null )
			{
				m_InputRecever.gameObject.SetActive(false);
			}
			yield break;
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.EndTouchAction = 
				( PointerEventData eventData ) =>
				{
					isOpen = false;
				};
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce( true );
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.SetActiveMask( false );
			}
		}
		while ( isOpen )
		{
			yield return null;
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce(false);
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}
		SoundUtil.PlaySystemSE( SoundUtil.SystemSE.Switch );
		if ( tapAction != null)
		{
			tapAction();
		}
	}

	private IEnumerator OpenMessage(
		MasterData.MasterCharacterMessageData data,
		string AddValue,
		int characterId = -1,
		bool waitForTap = true,
		System.Action tapAction = null )
	{
		bool isOpen = true;

		TutorialTapMaskManager tapMask;
		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			// タップできないように
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}

		//nameIdにキャラの名前のディクスを代入
		int nameId = characterId;
		// Same fallback as the other overload: a characterId of 0 or below uses data.CharacterId.
		if ( nameId <= 0 )
		{
			nameId = data.CharacterId;
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive( true );
		}

		float waitTimer = data.DelayTime;
		while ( waitTimer > 0.0f )
		{
			if ( m_TalkCharacter.gameObject.activeSelf )
			{
				m_TalkCharacter.gameObject.SetActive( false );
			}
			waitTimer -= Time.deltaTime;
			yield return null;
		}

		m_TalkCharacter.gameObject.SetActive( true );


		m_TalkCharacter.PlayMotion( data.MotionType );

		//メッセージの作成
		string message = CreateMessage( data );
		// AddValue fills {0} in the master text; for example, "Got {0} items" with "3" gives "Got
		// 3 items", and any literal brace must be written as {{ or }} or string.Format throws
		// FormatException.
		message = string.Format( message, AddValue );

		//キャラ名の作成
		string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText( MasterDataManager.TextCategory.CharacterName, nameId );

		m_SpeechBubbleCtrlEx.gameObject.SetActive( true );

		yield return StartCoroutine( m_SpeechBubbleCtrlEx.PlayOpen( name, message ) );
		if ( !waitForTap )
		{
			if ( m_InputRecever != null )
			{
				m_InputRecever.gameObject.SetActive( false );
			}
			yield break;
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.EndTouchAction =
				( PointerEventData eventData ) =>
				{
					isOpen = false;
				};
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce( true );
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.SetActiveMask( false );
			}
		}
		while ( isOpen )
		{
			yield return null;
		}

		if ( App.SingletonMonoBehaviour<TutorialManager>.Instance != null &&
			App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial() )
		{
			m_InputRecever.SetTutorialMaskTapOnce( false );
			tapMask = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTutorialTapMask();
			if ( tapMask != null )
			{
				tapMask.DisableTapAll();
			}
		}
		SoundUtil.PlaySystemSE( SoundUtil.SystemSE.Switch );
		if ( tapAction != null )
		{
			tapAction();
		}
	}

	/// <summary>
	/// Picks the text table from the record's category and uses the record's Id as the key in that
	/// table; any other category yields an empty string.
	/// </summary>
	private string CreateMessage(
		MasterData.MasterCharacterMessageData data )
	{
		switch ( data.Category )
		{
			case CharacterMessageDefs.MessageCategory.Tutorial:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.Tutorial, data.Id );
			case CharacterMessageDefs.MessageCategory.Mission:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.MissionStory, data.Id );
			case CharacterMessageDefs.MessageCategory.Arrival:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.ArrivalMessage, data.Id );
			case CharacterMessageDefs.MessageCategory.Lilizabeth:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.LilizabethMessage, data.Id );
			case CharacterMessageDefs.MessageCategory.FirstInfo:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.FirstInfo, data.Id );
			case CharacterMessageDefs.MessageCategory.Event:
				return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(
					MasterDataManager.TextCategory.Event, data.Id );
			default:
				return string.Empty;
		}
	}
	#endregion

	/// <summary>
	/// 指定のメッセージを流す。
	/// </summary>
	public IEnumerator PlayCharacterMessage( int messageId )
	{
		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;
		// Set before the flow starts so IsPlaying reads true for the whole run; the flow itself
		// clears it.
		m_IsPlaying = true;

		// true: only the record with messageId is shown.
		yield return StartCoroutine( PlayCharacterMessageFlow( messageId, true ) );
		// The flow has already finished here, so this loop only ends once the flow has cleared
		// m_IsPlaying, either at its end or when master data is missing.
		while ( m_IsPlaying )
		{
			yield return null;
		}

		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	}

	/// <summary>
	/// 指定のストーリーの最初から流す。
	/// </summary>
	public IEnumerator PlayCharacterMessageContinuous( int masterId )
	{
		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;
		m_IsPlaying = true;

		// false: follows the NextMasterId chain from masterId to its end.
		yield return StartCoroutine( PlayCharacterMessageFlow( masterId, false ) );
		while ( m_IsPlaying )
		{
			yield return null;
		}

		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	}

	public IEnumerator PlayMissionTalk( int missionId )
	{
		//アンドロイドの戻るボタンで遷移しないように止める
		m_CanAndroidBackButton = true;
		// Same pattern, with the flow driven by the mission's story.
		m_IsPlaying = true;

		yield return StartCoroutine( PlayMissionMessageFlow( missionId ) );
		while ( m_IsPlaying )
		{
			yield return null;
		}

		//アンドロイドの戻るボタンでの遷移を戻す
		m_CanAndroidBackButton = false;
	}

	/// <summary>
	/// キャラ削除
	/// </summary>
	public void DestroyCharacter()
	{
		// Each step is null-checked, and the dialog step runs only while the flag is set, so a
		// second call leaves the dialog alone.
		if ( m_TalkCharacter != null )
		{
			m_TalkCharacter.DestroyInstance();
		}

		if ( m_InputRecever != null )
		{
			m_InputRecever.gameObject.SetActive( false );
		}

		if ( m_SpeechBubbleCtrlEx != null )
		{
			m_SpeechBubbleCtrlEx.Initialize();
		}

		if ( m_HaveDummyDialog )
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.DestroyDialog(
				MenuDialogId.TalkCharacterDummy );
			m_HaveDummyDialog = false;
		}

	}

	// チュートリアル時のみにつかう。
	public void SetTutorialMaskEnd()
	{
		// Forwards to the receiver; does nothing without one.
		if ( m_InputRecever != null )
		{
			m_InputRecever.SetTutorialMaskEnd();
		}
	}

	public void SetTutorialMaskStart()
	{
		if ( m_InputRecever != null )
		{
			m_InputRecever.SetTutorialMaskStart();
		}
	}

	/// <summary>
	/// アンドロイド用のバックボタンの動き
	/// ストーリー再生中にシーンが切り替わらないように止める
	/// </summary>
	public void ExecAndroidBackButton()
	{
		// Delegates the back-button behaviour to the receiver; nothing happens without one.
		if ( m_InputRecever != null )
		{
			m_InputRecever.ExecuteAndroidBackButton();
		}
	}

	/// <summary>
	/// アンドロイド用のバックボタンを有効化しているか
	/// </summary>
	public bool IsAndroidBackButtonEnable()
	{
		// True from the start to the end of each public playback or message coroutine that sets
		// it.
		return m_CanAndroidBackButton;
	}

}
