/*
 * Shows one message in a speech balloon, revealing rich text step by step and handling the
 * balloon's size, placement, appear animation and a bobbing next cursor. Set stores the message
 * and measures it with a Check pass of AnalyMessage to size the balloon. It then runs the first
 * Normal step, which lays the balloon out through BallonAppearBase once a visible character is
 * emitted. Update then reveals the rest through AnalyMessage and UpdateMessageText, pausing while
 * m_MessageWait counts down; Skip and the SetNormal, SetBackLog and SetBackLogRead calls re-run
 * the parser to the end in other modes. AnalyMessage turns tags into TagData objects, which feed
 * OnTagOpen and OnTagClose, add wait time or change the balloon. Open tags are kept in
 * m_OpenTagList so UpdateMessageText can close any markup still open.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class MenuMessageText : MonoBehaviour
{
	/// <summary>
	/// Border thicknesses of a balloon sprite, added around the text area in GetBallonSize and
	/// BallonAppearBase. Being a class, the entry picked into m_BallonBorderSize is the same object
	/// as the list entry, so SetBallonNegaY's swap reaches it too.
	/// </summary>
	[System.Serializable]
	public class BorderSize {
		public float U;
		public float D;
		public float L;
		public float R;
	}

	/// <summary>
	/// Values double as indexes: the border list is indexed by the value itself, while the sprite
	/// list is indexed by the value minus one, so None has a border entry but no sprite. Kind
	/// equals the number of types before it.
	/// </summary>
	public enum BallonType
	{
		None = 0,
		Normal = 1,
		Surprise = 2,

		Kind,
	}

	/// <summary>
	/// Left and Right pin the balloon against that edge of the container in BallonAppearBase and
	/// pick the matching frame-in transition; Center keeps the current position and scales in.
	/// </summary>
	public enum BallonPosition
	{
		Left = 0,
		Center = 1,
		Right = 2,
		
		Kind,
	};	

	public delegate void TagOpenDeledate(TagData tagData);
	public delegate void TagCloseDeledate(TagData tagData);
	public delegate void BallonAppearDeledate(MenuMessageText thisObj);

	/// <summary>
	/// With zero, Update's timer check passes every frame and its inner loop reveals everything up
	/// to the next wait tag, or the end, within that single frame.
	/// </summary>
	protected const float MessageSpeedDefult = 0.0f;
	protected const float LineReturnWait = 0.075f;
	/// <summary>
	/// Caps the measured text width at fontSize times this, e.g. 480 for a 24-point font.
	/// </summary>
	protected const int MessageTextLineLengthMax = 20;

	/// <summary>
	/// Lower bounds applied in Set to the text area, before borders and BallonSizeBaseOffset are
	/// added.
	/// </summary>
	protected const float BallonWidthMin = 320.0f;
	protected const float BallonHeightMin = 40.0f;

	/// <summary>
	/// Colors written into color rich-text tags around the name and, in the backlog, around the
	/// whole message.
	/// </summary>
	protected const string NormalCharaNameTagColor = "#FFFFFF";
	protected const string BackLogCharaNameTagColor = "#888888";
	protected const string BackLogTextTagColor		= "#444444";
                                              
	[SerializeField]
	private Sprite[]			MessageBallonSpriteList;
	[SerializeField]
	private BorderSize[]		MessageBallonBoaderSizeList;
	[SerializeField]
	private RectTransform		MessageBallonRoot;
	[SerializeField]
	private Image				MessageBallonImage;
	[SerializeField]
	private MenuTransition		MessageBallonTransition;
	[SerializeField]
	private RectTransform		MessageTextRoot;
	[SerializeField]
	private Text				MessageText;
	[SerializeField]
	private RectTransform		CharacterNameRoot;
	[SerializeField]
	private Text				CharacterNameText;
	[SerializeField]
	private GameObject			CharacterNameIconRoot;
	[SerializeField]
	private RectTransform		CharaIconRoot;
	[SerializeField]
	private GameObject			m_NextCursor;
	/// <summary>
	/// TagData.Open does nothing unless this is set, so a null OnTagOpen also disables wait and
	/// ballon tags. It receives every opened tag except wait and ballon; OnTagClose likewise
	/// receives every closed tag except wait.
	/// </summary>
	public TagOpenDeledate OnTagOpen;
	public TagCloseDeledate OnTagClose;
	/// <summary>
	/// Raised once per Set, right after BallonAppearBase has laid out the balloon for the first
	/// visible character.
	/// </summary>
	public BallonAppearDeledate OnBallonAppear;

	/// <summary>
	/// Padding added on top of the text area and borders, both in GetBallonSize and in the image
	/// size set by BallonAppearBase.
	/// </summary>
	protected Vector2 BallonSizeBaseOffset	= new Vector2(52.0f, 35.0f);
	protected float   BackLogImageColor = 0.5f;
	/// <summary>
	/// Bob amplitude of the next cursor; Update adds between about 0.54 and 1 times this to its
	/// rest y.
	/// </summary>
	protected float   NextCursorAnimeYOffset = 20.0f;

	/// <summary>
	/// Normal and Skip parse tags and fire their callbacks; Check only measures width and height
	/// without building text; BackLog drops all tags and builds plain text.
	/// </summary>
	protected enum AnalyMessageType {
		Normal,
		Skip,
		Check,
		BackLog,
	};

	[SerializeField]
	public bool IsMessageBallonTransitionSystemOverride = true;

	/// <summary>
	/// True only once all text is out, no wait is counting down and the appear transition has
	/// stopped.
	/// </summary>
	public bool IsEnd
	{
		get { return this.m_IsMessageEnd && this.m_MessageWait <= 0.0f && !this.MessageBallonTransition.IsPlay; }
	}

	// 吹き出し出現が完了しているか
	public bool IsAppear{get; protected set;}

	/// <summary>
	/// Width of the line being measured in the Check pass, reset at each newline; Set folds the
	/// last line into the width after the pass.
	/// </summary>
	protected float m_CheckMessageSizeX;
	/// <summary>
	/// Update steps the text only while this is false, and starts the next cursor once it is true.
	/// </summary>
	protected bool		m_IsMessageEnd			= true;
	// 全文
	protected string	m_MessageOriginal;
	// 今のメッセージ
	protected string	m_MessageCurrent;
	// メッセージが出るのにかかる時間
	protected float		m_MessageSpeed;
	// 経過時間
	protected float		m_MessageTimer;
	// タグの所で止まる時間
	protected float		m_MessageWait;
	// 文章の解析地点
	protected int		m_MessageCurrentIndex;

	protected BallonType	m_BallonType;
	protected BallonPosition m_BallonPosition;
	protected BorderSize	m_BallonBorderSize;

	/// <summary>
	/// State of the 0.2-second slide that SetNextPosition starts and Update drives.
	/// </summary>
	protected bool m_IsGotoNextPosition;
	protected Vector3 m_StartPosition;
	protected Vector3 m_NextPosition;
	protected float m_GotoNextPositionTimer = 0.0f;

	protected int m_CharaId;	// キャラクターのID

	/// <summary>
	/// Estimated name plate size from SetCharacterName; its height pushes the text down and is
	/// added to the balloon height.
	/// </summary>
	protected Vector2 m_CharacterNameSize = new Vector2();
	// メッセージテキスト本文のサイズ
	protected Vector2 m_MessageTextBaseSize = new Vector2();

	/// <summary>
	/// Rest position set by BallonAppearBase; the bob in Update offsets from it each frame rather
	/// than accumulating.
	/// </summary>
	protected Vector3 m_NextCursorLocalPositionOriginal = Vector3.zero;
	protected bool m_IsNextCursorAnime = false;
	protected float m_NextCursorAnimeTimer = 0.0f;

	protected string m_CharaNameOriginal = string.Empty;	// キャラ名(通常)

	protected List<TagData> m_OpenTagList = new List<TagData>();	// 現在開いているタグのリスト
	protected char[]		m_TagNameSpacerCharList = new char[]{' ', '='};	// <flash blue3="3"> や<quake offset="100">のタグのスペース or =を分割

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A positive wait, from Set's delay or a wait tag, freezes the whole Update, including
		// cursor and slide; when it runs out the balloon root is shown and its open transition
		// played.
		if (this.m_MessageWait > 0.0f) {
			this.m_MessageWait -= Time.deltaTime;
			if (this.m_MessageWait <= 0.0f) {
				this.MessageBallonRoot.gameObject.SetActive(true);
				this.MessageBallonTransition.Play(MenuTransition.AnimePlayType.Open, 0.0f, 1.5f, true);
                this.m_MessageWait = 0.0f;
			} else {
				return;
			}
		}

		if (m_IsMessageEnd == false) {
			m_MessageTimer += Time.deltaTime;
			if (m_MessageTimer >= m_MessageSpeed) {
				m_IsMessageEnd = this.AnalyMessage(AnalyMessageType.Normal);
				this.UpdateMessageText();
				// Steps again within the same frame until the text ends or a wait tag sets
				// m_MessageWait, so with a zero speed each stretch of text between waits appears
				// at once; subtracting the speed below keeps leftover time for the next step.
				while (m_IsMessageEnd == false && m_MessageWait <= 0.0f) {
					m_IsMessageEnd = this.AnalyMessage(AnalyMessageType.Normal);
					this.UpdateMessageText();
				}
				m_MessageTimer = m_MessageTimer - m_MessageSpeed;
			}
		} else {
			if (this.m_NextCursor != null) {
				// Guarded by m_IsNextCursorAnime so the cursor's timer is reset only when it first
				// appears, not every frame.
				if (! m_IsNextCursorAnime) {
					this.m_NextCursor.gameObject.SetActive(true);
					this.m_NextCursorAnimeTimer = 0.0f;
					this.m_IsNextCursorAnime = true;
				}
			}
		}

		if (this.m_NextCursor != null) {
			if (m_IsNextCursorAnime) {
				float SECOND = 0.5f;
				this.m_NextCursorAnimeTimer += Time.deltaTime;
				if (this.m_NextCursorAnimeTimer >= SECOND) {
					this.m_NextCursorAnimeTimer = 0.0f;
				}
				float t = this.m_NextCursorAnimeTimer / SECOND;
				{
					Vector3 pos = this.m_NextCursorLocalPositionOriginal;
					// The timer wraps every 0.5 s, so t runs from 0 to 1 and cos(2t - 1) goes from
					// about 0.54 up to 1 at t = 0.5 and back down; with an offset of 20 the cursor
					// rides between about 10.8 and 20 above its rest position.
					pos.y += Mathf.Cos(t * 2.0f - 1.0f) * this.NextCursorAnimeYOffset;
					this.m_NextCursor.transform.localPosition = pos;
				}
			}
		}

		if (this.m_IsGotoNextPosition) {
			const float GOTO_NEXT_POSITION_TIME = 0.20f;
			if (this.m_GotoNextPositionTimer > GOTO_NEXT_POSITION_TIME) {
				this.m_GotoNextPositionTimer = GOTO_NEXT_POSITION_TIME;
			}
			this.m_GotoNextPositionTimer += Time.deltaTime;
			// Linear slide over 0.2 s, so after 0.1 s the box is halfway; the frame that passes
			// 0.2 can overshoot here, and the snap below then replaces that with m_NextPosition.
			this.transform.localPosition = this.m_StartPosition + (this.m_NextPosition - this.m_StartPosition) * this.m_GotoNextPositionTimer / GOTO_NEXT_POSITION_TIME;
			if (this.m_GotoNextPositionTimer >= GOTO_NEXT_POSITION_TIME) {
				this.transform.localPosition = this.m_NextPosition;
				this.m_IsGotoNextPosition = false;
			}
		}
	}

	/// <summary>
	/// Restarts the box for a new message. message must not be null, since AnalyMessage reads its
	/// Length. The balloon stays hidden until the first visible character is emitted or, with a
	/// positive delay, until Update's wait runs out.
	/// </summary>
	public void Set(BallonType ballonType, BallonPosition ballonPosition, string message, int charaId, string charaName, float delay = 0.0f)
	{
		this.IsAppear = false;

		// Must be stored before SetBallonType, which reads it to mirror the sprite for Left.
		this.m_BallonPosition = ballonPosition;

		// 文章本文セット
		this.m_MessageOriginal = message;
		this.m_IsMessageEnd = ! string.IsNullOrEmpty(this.m_MessageOriginal);

		// 時間初期化
		this.m_MessageSpeed = MessageSpeedDefult;
		this.m_MessageCurrentIndex = 0;
		this.m_MessageCurrent = string.Empty;
		this.MessageText.text = this.m_MessageCurrent;
		// A positive delay keeps the first AnalyMessage step below from showing the balloon or
		// playing its transition; Update does both when the delay runs out.
		this.m_MessageWait = delay;

		// キャラID
		this.m_CharaId = charaId;

		// 吹き出しを画像から、Border付きで取得してLayoutのサイズを調整
		this.SetBallonType(ballonType);

		// 吹き出し全体をOFF
		this.MessageBallonRoot.gameObject.SetActive(false);

		// どっちわかんねぇよ
		if( this.m_BallonType == BallonType.None )
		{
			// A None balloon has no sprite behind the text, so the text is drawn white instead of
			// black.
			this.MessageText.color = Color.white;
		}
		else
		{
			this.MessageText.color = Color.black;
		}

		// キャラ名のサイズ取得
		this.SetCharacterName(charaName);

		{
			// キャラ名などを省いた、文章単体のサイズを取得しておく
			this.m_MessageTextBaseSize.x = 0.0f;
			this.m_MessageTextBaseSize.y = 0.0f;

			// タグを解析せずにMessageBodyのtagを全て取り除いたものから計算
			this.m_CheckMessageSizeX = 0.0f;
			// Each Check step consumes any tags and one character and adds its width, with
			// newlines folded in inside AnalyMessage. Check creates no TagData, so no callbacks or
			// waits fire while measuring.
			while(true)
			{
				if(this.AnalyMessage(AnalyMessageType.Check) == true)
				{
					break;
				}
			}

			// Example, both fonts at 24, lineSpacing 1, message Hello, newline, Hi, name Bob: the
			// newline adds 24 + 4 = 28 to y and records 120 as width; Hi leaves 48 here, so x
			// stays 120; the 72-wide name does not widen it; the last line adds 24 + 2 = 26 (y =
			// 54); the name height makes 78; the minimum lifts x to 320, giving 320 by 78.
			if( this.m_CheckMessageSizeX > this.m_MessageTextBaseSize.x )
			{
				this.m_MessageTextBaseSize.x = this.m_CheckMessageSizeX;
			}
			if( this.m_MessageTextBaseSize.x < this.m_CharacterNameSize.x )
			{
				this.m_MessageTextBaseSize.x = this.m_CharacterNameSize.x;
			}
			if( this.m_MessageTextBaseSize.x >= this.MessageText.fontSize * MessageTextLineLengthMax )
			{
				this.m_MessageTextBaseSize.x = this.MessageText.fontSize * MessageTextLineLengthMax;
			}

			if( this.m_CheckMessageSizeX > 0.0f )
			{
				this.m_MessageTextBaseSize.y += this.MessageText.fontSize + this.MessageText.lineSpacing * 2.0f;
			}

			// Name height and the minimums apply only when both directions were measured; an empty
			// message keeps a zero height.
			if (this.m_MessageTextBaseSize.x > 0.0f && this.m_MessageTextBaseSize.y > 0.0f) {
				if (this.m_CharacterNameSize.y > 0.0f) {
					this.m_MessageTextBaseSize.y += this.m_CharacterNameSize.y;
				}
				if (this.m_MessageTextBaseSize.x < BallonWidthMin) {
					this.m_MessageTextBaseSize.x = BallonWidthMin;
				}
				if (this.m_MessageTextBaseSize.y < BallonHeightMin) {
					this.m_MessageTextBaseSize.y = BallonHeightMin;
				}
			}

			// 初期化された中から最初の行を取得(<color=red>等もあるから)
			this.m_MessageCurrentIndex = 0;
			// Besides emitting leading tags with the first character, this step makes the balloon
			// appear, since it is the first to emit a visible character.
			this.m_IsMessageEnd = this.AnalyMessage(AnalyMessageType.Normal);
			this.UpdateMessageText();

		}

		// Kept hidden until Update sees the end of the text.
		if (this.m_NextCursor != null) {
			this.m_NextCursor.gameObject.SetActive(false);
		}
		this.m_IsNextCursorAnime = false;
	}

	/// <summary>
	/// Jumps to the full text: finishes the appear transition and parses the rest in Skip mode.
	/// Skip mode still opens and closes tags, so callbacks fire, and a wait tag can put time back
	/// into m_MessageWait after it was zeroed here. Once the text has ended, only the wait is
	/// cleared.
	/// </summary>
	public void Skip()
	{
		this.m_MessageWait = 0.0f;
		if (this.m_IsMessageEnd == false) {
			this.MessageBallonTransition.Skip();

			while (true) {
				bool isEnd = this.AnalyMessage(AnalyMessageType.Skip);
				if (isEnd) {
					break;
				}
			}
			this.UpdateMessageText();

			this.m_IsMessageEnd = true;
		}
	}

	// 指定テキストの必要幅を取得
	public Vector2 GetBallonSize()
	{
		Vector2 size = this.m_MessageTextBaseSize;
		size += this.BallonSizeBaseOffset;

		// Borderの分も追加しとく
		size.x += this.m_BallonBorderSize.L + this.m_BallonBorderSize.R;
		size.y += this.m_BallonBorderSize.U + this.m_BallonBorderSize.D;

		return size;
	}

	// 吹き出し画像のBorder情報
	public BorderSize GetBorderSize()
	{
		return this.m_BallonBorderSize;
	}

	// 吹き出し中央の位置を取得
	public Vector3 GetBallonLocalPosition()
	{
		return this.MessageBallonRoot.localPosition;
	}

	// メッセージボックスの位置を次の位置に設定
	public void SetNextPosition(Vector3 nextPos)
	{
		this.m_IsGotoNextPosition = true;
		this.m_StartPosition = this.transform.localPosition;
		this.m_NextPosition = nextPos;
		this.m_GotoNextPositionTimer = 0.0f;
	}

	// 通常時
	public void SetNormal()
	{
		// SetNormal and SetBackLogRead pass the same arguments: full-brightness images, white
		// name, and the text rebuilt with its tags.
		this.SetState(1.0f, NormalCharaNameTagColor, AnalyMessageType.Skip, string.Empty, false);
	}

	// バックログ時
	public void SetBackLog()
	{
		// Dims every child Image to half and rebuilds the text in BackLog mode, which drops all
		// tags and wraps the result in one gray color tag.
		this.SetState(BackLogImageColor, BackLogCharaNameTagColor, AnalyMessageType.BackLog, BackLogTextTagColor, false);
	}

	// バックログ読了時
	public void SetBackLogRead()
	{
		this.SetState(1.0f, NormalCharaNameTagColor, AnalyMessageType.Skip, string.Empty, false);
	}

	// 下側表示なら、吹き出しのBorder等を逆さまにする
	public void SetBallonNegaY()
	{
		// Border逆さま
		foreach (BorderSize size in this.MessageBallonBoaderSizeList) {
			float temp = size.D;
			size.D = size.U;
			size.U = temp;
		}

		// サイズを逆
		{
			Vector3 scale = this.MessageBallonImage.rectTransform.localScale;
			scale.y *= -1.0f;
			this.MessageBallonImage.rectTransform.localScale = scale;
		}
	}

	/// <summary>
	/// Width is estimated as length times font size, e.g. Bob at 24 gives 72 by 24; a null or empty
	/// name leaves the plate empty and the size zero.
	/// </summary>
	protected void SetCharacterName(string charaName)
	{
		this.CharacterNameText.text = string.Empty;
		this.m_CharaNameOriginal = charaName;
		if (! string.IsNullOrEmpty(charaName)) {
			this.CharacterNameText.text = "<color=" + NormalCharaNameTagColor + ">" + charaName + "</color>";
			this.m_CharacterNameSize.x = charaName.Length * this.CharacterNameText.fontSize;
			this.m_CharacterNameSize.y = this.CharacterNameText.fontSize;
		} else {
			this.m_CharacterNameSize.x = 0.0f;
			this.m_CharacterNameSize.y = 0.0f;
		}
	}

	/// <summary>
	/// Appends closing tags for still-open system tags, innermost first, so the partial rich text
	/// stays balanced: with current text &lt;color=red&gt;&lt;b&gt;Hel and both tags open, the Text
	/// receives &lt;color=red&gt;&lt;b&gt;Hel&lt;/b&gt;&lt;/color&gt;. User tags are skipped
	/// because they were never written into the text.
	/// </summary>
	protected void UpdateMessageText()
	{
		string messageText = this.m_MessageCurrent;
		// 開放されていないタグを全て綴じる
		for (int i = this.m_OpenTagList.Count - 1; i >= 0; i--) {
			TagData tagData = this.m_OpenTagList[i];
			if (! tagData.IsUserTag) {
				messageText += "</" + tagData.TagName + ">";
			}
		}
		this.MessageText.text = messageText;
	}

	/// <summary>
	/// Redraws the message in a given style: sets the RGB of every child Image, inactive ones too,
	/// keeping alpha, then reparses the whole message from the start. m_MessageCurrent is written
	/// directly, without the closing tags UpdateMessageText would append. In Skip mode tags are
	/// opened again, so their callbacks fire again.
	/// </summary>
	protected void SetState(float imageAndTextColor, string tagColor, AnalyMessageType analyMessageType, string messageTagColor, bool nextCursorActive)
	{
		Image [] images = this.gameObject.GetComponentsInChildren<Image>(true);
		foreach (Image image in images) {
			Color color = image.color;
			color.r = color.g = color.b = imageAndTextColor;
			image.color = color;
		}
		this.CharacterNameText.text = "<color=" + tagColor + ">" + this.m_CharaNameOriginal + "</color>";

		this.m_MessageCurrentIndex = 0;
		this.m_MessageCurrent = string.Empty;

		while (true) {
			bool isEnd = this.AnalyMessage(analyMessageType);
			if (isEnd) {
				break;
			}
		}
		if (string.IsNullOrEmpty(messageTagColor)) {
			this.MessageText.text = this.m_MessageCurrent;
		} else {
			this.MessageText.text = "<color=" + messageTagColor + ">" + this.m_MessageCurrent + "</color>";
		}

		// m_NextCursor is optional here, as elsewhere in this class.
		if (this.m_NextCursor != null) {
			this.m_NextCursor.gameObject.SetActive(nextCursorActive);
		}
	}

	// 吹き出しの種類を設定
	protected void SetBallonType(BallonType ballonType)
	{
		this.m_BallonType = ballonType;

		if (this.m_BallonType == BallonType.None) {
			this.m_BallonBorderSize = this.MessageBallonBoaderSizeList[(int)this.m_BallonType];
			this.MessageBallonImage.gameObject.SetActive(false);
		} else {
			int index = (int)this.m_BallonType;		// ネーミングが弱点
			int imageIndex = index - 1;
			this.MessageBallonImage.sprite = this.MessageBallonSpriteList[imageIndex];
			this.m_BallonBorderSize = this.MessageBallonBoaderSizeList[index];
			this.MessageBallonImage.gameObject.SetActive(true);

			if( this.m_BallonPosition == BallonPosition.Left )
			{
				Vector3 scale = this.MessageBallonImage.rectTransform.localScale;
				scale.x = -1.0f;
				this.MessageBallonImage.rectTransform.localScale = scale;
			}
		}
	}

	/// <summary>
	/// Lays the balloon out from m_MessageTextBaseSize, so Set's measuring must come first;
	/// AnalyMessage calls it once per message, at the first visible character.
	/// </summary>
	protected void BallonAppearBase()
	{
		Vector2 nextCursorSizeDelta = Vector2.zero;
		if (this.m_NextCursor != null) {
			nextCursorSizeDelta = this.m_NextCursor.GetComponent<RectTransform>().sizeDelta;
		}

		Vector2 messageRootSize = this.m_MessageTextBaseSize;
		this.MessageBallonRoot.sizeDelta = messageRootSize;

		Vector2 messageBallonRootSize = messageRootSize;

		messageBallonRootSize.x += this.m_BallonBorderSize.L + this.m_BallonBorderSize.R + this.BallonSizeBaseOffset.x;
		messageBallonRootSize.y += this.m_BallonBorderSize.U + this.m_BallonBorderSize.D + this.BallonSizeBaseOffset.y;
		this.MessageBallonImage.rectTransform.sizeDelta = messageBallonRootSize;

		// Shifts the image by half the border difference so its inner area, without borders, stays
		// centred on the text; e.g. L 10 and R 30 give x = 10, and y uses U minus D the same way.
		float borderX = (this.m_BallonBorderSize.R - this.m_BallonBorderSize.L) * 0.5f;
		float borderY = -(this.m_BallonBorderSize.D - this.m_BallonBorderSize.U) * 0.5f;
		Vector3 imageAnchorPos = this.MessageBallonImage.transform.localPosition;
		imageAnchorPos.x = borderX;
		imageAnchorPos.y = borderY;
		this.MessageBallonImage.transform.localPosition = imageAnchorPos;

		Vector3 messageTextPos = this.MessageText.rectTransform.localPosition;
		// The text moves left by half the cursor width to leave room for the cursor, and down by
		// the name height to sit under the name plate.
		messageTextPos.x = (this.m_NextCursor != null) ? -nextCursorSizeDelta.x * 0.5f : 0.0f;
		messageTextPos.y = -this.m_CharacterNameSize.y;
		this.MessageText.rectTransform.localPosition = messageTextPos;
		this.MessageText.rectTransform.sizeDelta = messageRootSize;

		if (this.m_NextCursor != null) {
			Vector3 nextCursorPos = Vector3.zero;
			nextCursorPos.x = messageRootSize.x * 0.5f;
			// The cursor sits at the right edge of the text area, just below its bottom.
			nextCursorPos.y = -messageRootSize.y * 0.5f - nextCursorSizeDelta.y * 0.5f;
			this.m_NextCursorLocalPositionOriginal = nextCursorPos;
			this.m_NextCursor.transform.localPosition = this.m_NextCursorLocalPositionOriginal;
		}

		// 左右のどちらに出るのかも設定してる
		var canvasSize = this.transform.parent.GetComponentInParent<RectTransform>();
		float ballonOffsetX = messageBallonRootSize.x;
		Vector3 nameTagPos = this.CharacterNameRoot.transform.localPosition;
		// Half the text height up, less a quarter of the name height, e.g. 78 and 24 give 39 - 6 =
		// 33.
		nameTagPos.y = -this.m_CharacterNameSize.y * 0.25f + messageRootSize.y * 0.5f;// メッセージテキストの右上にしたかったけど適当に
		if (this.m_BallonPosition == BallonPosition.Left) {
			messageTextPos = this.MessageBallonRoot.localPosition;
			// Pins the balloon's left edge to the container's left edge, e.g. a 1280-wide
			// container and a 392-wide balloon give -640 + 196 = -444; Right below mirrors this to
			// +444.
			messageTextPos.x = -canvasSize.sizeDelta.x * 0.5f + ballonOffsetX * 0.5f;
			this.MessageBallonRoot.localPosition = messageTextPos;
			// The name plate sits at 95 percent of the half width toward the balloon's side,
			// pivoted at its left.
			nameTagPos.x = -ballonOffsetX * 0.5f * 0.95f;
			var pivot = this.CharacterNameRoot.pivot;
			pivot.x = 0.0f;
			this.CharacterNameRoot.pivot = pivot;
		}
		else if (this.m_BallonPosition == BallonPosition.Center) {
			// 現状何もしないでいいかな
		} else if (this.m_BallonPosition == BallonPosition.Right) {
			messageTextPos = this.MessageBallonRoot.localPosition;
			messageTextPos.x = canvasSize.sizeDelta.x * 0.5f - ballonOffsetX * 0.5f;
			this.MessageBallonRoot.localPosition = messageTextPos;
			nameTagPos.x = ballonOffsetX * 0.5f * 0.95f;
			var pivot = this.CharacterNameRoot.pivot;
			pivot.x = 0.0f;
			this.CharacterNameRoot.pivot = pivot;
			Vector3 scale = this.CharacterNameRoot.localScale;
			scale.x = -1.0f;
			this.CharacterNameRoot.localScale = scale;
			scale = this.CharacterNameText.rectTransform.localScale;
			scale.x = -1.0f;
			this.CharacterNameText.rectTransform.localScale = scale;
			this.CharacterNameText.alignment = TextAnchor.UpperRight;
		}
		this.CharacterNameRoot.transform.localPosition = nameTagPos;
	}

	// 現在解析文字から解析して、最後まで解析したかを返す
	protected bool AnalyMessage(AnalyMessageType analymessageType)
	{
		// 今の1文字
		string messageNowString = string.Empty;
		// タグ解析中
		bool tagAnalyzing = false;            
		// 開くタグだけを取り出す
		string tagOpenString = string.Empty;
		// 開くタグのメッセージ
		string tagMessage = string.Empty;

		while(m_MessageCurrentIndex < m_MessageOriginal.Length)
		{
			messageNowString = this.m_MessageOriginal.Substring(m_MessageCurrentIndex, 1);
			// In Check a newline closes the measured line: y grows by fontSize plus four
			// lineSpacings and the line's width is folded into the running maximum.
			if( analymessageType == AnalyMessageType.Check && messageNowString.Equals("\n") == true )
			{
				this.m_MessageTextBaseSize.y += this.MessageText.fontSize + this.MessageText.lineSpacing * 4.0f;
				if( this.m_CheckMessageSizeX > this.m_MessageTextBaseSize.x )
				{
					this.m_MessageTextBaseSize.x = this.m_CheckMessageSizeX;
				}
				this.m_CheckMessageSizeX = 0.0f;
				m_MessageCurrentIndex++;
				messageNowString = string.Empty;
				continue;
			}

			if( tagAnalyzing == true )
			{
				// Check and BackLog throw away tag text up to the closing >, without creating
				// TagData.
				if( analymessageType == AnalyMessageType.Check || analymessageType == AnalyMessageType.BackLog )
				{
					if( messageNowString.Equals(">") == true )
					{
						tagAnalyzing = false;
					}
					m_MessageCurrentIndex++;
					messageNowString = string.Empty;
					continue;
				}


				if( messageNowString.Equals(">") == true )
				{
					bool isUserTag = false;	// 演出でモード変更せねば

					// A leading / marks a closing tag: the first open tag of that name is closed
					// and removed, and an unmatched closing tag still passes into the text as a
					// system tag.
					string tagHeadString = tagMessage.Substring(0, 1);
					if( tagHeadString.Equals("/") == true )
					{
						// たぐ閉じ
						tagHeadString = tagMessage.Substring(1, tagMessage.Length - 1);
						TagData closeTagData = null;
						foreach (TagData tagDate in this.m_OpenTagList) {
							if (tagDate.TagName.Equals(tagHeadString)) {
								closeTagData = tagDate;
								break;
							}
						}
						if (closeTagData != null) {
							isUserTag = closeTagData.Close();
							this.m_OpenTagList.Remove(closeTagData);
						}
					}
					else
					{
						// タグ開き
						tagHeadString = tagMessage.Substring(tagMessage.Length - 1, 1);
						// The name runs up to the first space or =, so color=red gives color. A
						// trailing / makes a self-closing tag, opened and closed at once and never
						// listed; without a space or = its slash is dropped, so br/ gives br.
						int tagTokenIndex = tagMessage.IndexOfAny(this.m_TagNameSpacerCharList);
						string tagName = tagMessage;
						TagData tagData = null;
						bool tagTokenInvalid = false;
						if( tagHeadString.Equals("/") == true )
						{
							// 単タグ
							if (tagTokenIndex >= 0) {
								tagName = tagMessage.Substring(0, tagTokenIndex);
							} else {
								tagName = tagMessage.Substring(0, tagMessage.Length - 1);
							}
							tagData = new TagData(this, tagName, tagMessage);
							tagTokenInvalid = true;
						}else
						{
							// 開きタグ
							if (tagTokenIndex >= 0) {
								tagName = tagMessage.Substring(0, tagTokenIndex);
							}
							tagData = new TagData(this, tagName, tagMessage);
							this.m_OpenTagList.Add(tagData);
						}
						if( tagData != null )
						{
							isUserTag = tagData.Open();
							if( tagTokenInvalid == true )
							{
								tagData.Close();
							}
						}
					}

					// Only system tags go into the visible text; user tags are consumed here.
					if( isUserTag == false )
					{
						tagOpenString += "<" + tagMessage + ">";
					}
					messageNowString = string.Empty;
					tagAnalyzing = false;
					
					// A wait tag has added to m_MessageWait, so parsing stops after the tag for
					// Update to count down; the index is advanced here because the break skips the
					// shared increment below.
					if( this.m_MessageWait > 0.0f )
					{
						this.m_MessageCurrentIndex++;
						break;
					}
				}
				else
				{
					tagMessage += messageNowString;
				}

				m_MessageCurrentIndex++;
				continue;
			}
			
			// Outside a tag any character, newline included, is consumed and ends this step; <
			// switches to tag mode instead.
			bool messageEnd = false;
			if( messageNowString.Equals("\n") == true )
			{
				messageEnd = true;
			}
			else if( messageNowString.Equals("<") == true )
			{
				// タグっぽいので、終了付近をタグ解析に回す
				tagAnalyzing = true;
				tagMessage = string.Empty;
			}
			else
			{
				messageEnd = true;
			}
			m_MessageCurrentIndex++;

			if( messageEnd == true )
			{
				break;
			}
                
		}

		if( analymessageType != AnalyMessageType.Check )
		{
			// Tags come before the character so they take effect from it; when the message ends
			// with tags they are appended with an empty character.
			this.m_MessageCurrent += tagOpenString + messageNowString;
			// The first step since Set that emits a character lays out and shows the balloon; with
			// a pending wait the root stays hidden and Update plays the transition later.
			if( this.IsAppear==false && string.IsNullOrEmpty(messageNowString) == false )
			{
				this.BallonAppearBase();
				if( OnBallonAppear != null )
				{
					OnBallonAppear(this);
				}

				if( this.m_BallonType != BallonType.None )
				{
					if( this.MessageBallonRoot.gameObject.activeSelf == false )
					{
						this.MessageBallonRoot.gameObject.SetActive(this.m_MessageWait <= 0.0f);
					}
				}
				// 出現演出開始
				const float MessageBallonTransitionTime = 1.50f;

				
				if( this.IsMessageBallonTransitionSystemOverride == true )
				{
					if( this.m_BallonPosition == BallonPosition.Left )
					{
						this.MessageBallonTransition.m_AnimeType = MenuTransition.AnimeType.FrameInLeft;
					}
					else if( this.m_BallonPosition == BallonPosition.Center )
					{
						this.MessageBallonTransition.m_AnimeType = MenuTransition.AnimeType.ScaleInHeight;
					}
					else
					{
						this.MessageBallonTransition.m_AnimeType = MenuTransition.AnimeType.FrameInRight;
					}
				}

				if (! (this.m_MessageWait > 0.0f)) {
					this.MessageBallonTransition.Play(MenuTransition.AnimePlayType.Open, 0.0f, MessageBallonTransitionTime, true);
				}
				this.CharacterNameText.gameObject.SetActive(true);
				this.IsAppear = true;
			}
		}
		else if( analymessageType == AnalyMessageType.Check )
		{
			// messageNowString holds at most one character, so each Check step adds at most one
			// fontSize.
			this.m_CheckMessageSizeX += messageNowString.Length * this.MessageText.fontSize;
		}

		// MessageCurrentIndexは必ず、「最後まで」解析した時に、m_MessageOriginal.Lengthを超える
		return this.m_MessageCurrentIndex >= m_MessageOriginal.Length;
	}


	/// <summary>
	/// One parsed tag: its name, the text between &lt; and &gt;, its attributes when it is a user
	/// tag, and whether it is kept out of the rendered text.
	/// </summary>
	public class TagData {
		public string TagName;
		public string TagString;
		public List<TagAttribute> TagAttributeList;
		public bool IsUserTag;

		public enum UserTagType {
			System,	// システムタグ(</color>とか
			Wait,	// <wait time="">
			Quake,	// <quake>
			Flash,	// <flash>
			Ballon,	// 吹き出し
			Surface,	// 表情
			BGM,	// BGMタグ
			SE,	// SEタグ
			VOICE,	// 音声（時間でスキップ出来ないみたいな）
			
			Kind,
		}
		public UserTagType m_UserTagType;


		protected MenuMessageText m_Parent;

		public TagData(MenuMessageText parent, string tagName, string tagString)
		{
			this.TagName = tagName;
			this.TagString = tagString;

			// Names match exactly and case-sensitively; any other name, such as color or b, is a
			// system tag.
			if( tagName.Equals("quake") == true ) {
				this.m_UserTagType = UserTagType.Quake;
			}else if( tagName.Equals("flash") == true ) {
				this.m_UserTagType = UserTagType.Flash;
			}else if( tagName.Equals("wait") == true ) {
				this.m_UserTagType = UserTagType.Wait;
			}else if( tagName.Equals("ballon") == true ) {
				this.m_UserTagType = UserTagType.Ballon;
			}else if( tagName.Equals("surface") == true ) {
				this.m_UserTagType = UserTagType.Surface;
			}else if( tagName.Equals("BGM") == true ) {
				this.m_UserTagType = UserTagType.BGM;
			}else if( tagName.Equals("SE") == true ) {
				this.m_UserTagType = UserTagType.SE;
			}else {
				this.m_UserTagType = UserTagType.System;
			}
			this.IsUserTag = this.m_UserTagType != UserTagType.System;

			// 補助タグの書式
			// QUAKE期待値タグ 	<quake time="" move="" loop="">ABCdefGH...</quake>
			// BLINK期待値タグ 	<flash blue3="">ABCdefGH...</flash>
			// 吹き出し			<ballon ballon="normal">

			if( this.IsUserTag == true )
			{
				this.TagAttributeList = new List<TagAttribute>();
				// Attributes start right after the name. In the = form one attribute follows the
				// name directly; for a self-closing wait="1"/ the last character dropped is the
				// slash, and the name is put back in front to give wait="1".
				int startIndex = tagName.Length;
				int analySpaceIndex = 0;

				string analymessageTag = tagString;

				// 補助タグの解析
				string checkString = analymessageTag.Substring(startIndex, 1);
				if( checkString.Equals("=") )
				{
					analySpaceIndex = analymessageTag.IndexOf(' ', startIndex + 1);
					if( analySpaceIndex < 0 )
					{
						if( analymessageTag.Length - (analySpaceIndex + 1) > 0 ) {
							string attributeString = analymessageTag.Substring(startIndex, analymessageTag.Length - startIndex - 1);
							UnityEngine.Debug.Log("AttributeAnaly = " + tagName + attributeString);
							TagAttribute tagAttribute = AttributeAnaly(tagName + attributeString);
							this.TagAttributeList.Add(tagAttribute);
						}
					}
					else
					{
						string attributeString = analymessageTag.Substring(startIndex, analySpaceIndex - startIndex);
						this.TagAttributeList.Add(AttributeAnaly(tagName + attributeString));
					}
				}
				// Then each space-separated chunk after the first space becomes one attribute,
				// e.g. quake time="1" move="5" yields time="1" and move="5".
				if (analySpaceIndex >= 0) {
					startIndex = analymessageTag.IndexOf(' ', analySpaceIndex);
					if (startIndex >= 0) {
						while (startIndex < analymessageTag.Length ) {
							analySpaceIndex = analymessageTag.IndexOf(' ', startIndex + 1);
							if (analySpaceIndex < 0) {
								if (analymessageTag.Length - (startIndex + 1) > 0) {
									string attributeString = analymessageTag.Substring(startIndex + 1, analymessageTag.Length - (startIndex + 1));
									this.TagAttributeList.Add(AttributeAnaly(attributeString));
								}
								break;
							} else {
								string attributeString = analymessageTag.Substring(startIndex + 1, analySpaceIndex - (startIndex + 1));
								this.TagAttributeList.Add(AttributeAnaly(attributeString));

								startIndex = analySpaceIndex;
							}
						}
					}
				}
			}

			this.m_Parent = parent;
		}

		/// <summary>
		/// Returns IsUserTag so AnalyMessage keeps user tags out of the text. Wait and ballon tags
		/// are handled here, and every other tag goes to OnTagOpen.
		/// </summary>
		public bool Open()
		{
			if( this.m_Parent.OnTagOpen != null )
			{
				if( this.m_UserTagType == UserTagType.Wait )
				{
					// The last time attribute wins, parsed with float.Parse, and is added to any
					// wait already pending.
					float waitTime = 0.0f;
					foreach (TagAttribute tagAttribute in this.TagAttributeList) {
						if (tagAttribute.Name.Equals("time")) {
							waitTime = float.Parse(tagAttribute.Param);
						}
					}
					this.m_Parent.m_MessageWait += waitTime;
				}else
					if( this.m_UserTagType == UserTagType.Ballon )
					{
						// normal maps to 1, surprise to 2, anything else is parsed as a number;
						// only a positive result changes the balloon.
						int ballonType = 0;
						foreach (TagAttribute tagAttribute in this.TagAttributeList) {
							if (tagAttribute.Name.Equals("ballon")) {
								if (tagAttribute.Param.Equals("normal")) {
									ballonType = (int)BallonType.Normal;
								} else
								if (tagAttribute.Param.Equals("surprise")) {
									ballonType = (int)BallonType.Surprise;
								}
								else {
									ballonType = int.Parse(tagAttribute.Param);	// つまり数字指定可能	
								}
							}
						}
						if( ballonType > 0 )
						{
							m_Parent.SetBallonType((BallonType)ballonType);
						}
				} else
				{
					this.m_Parent.OnTagOpen(this);
				}
			}
			return this.IsUserTag;
		}
		/// <summary>
		/// Wait tags send no close callback; every other tag goes to OnTagClose when it is set.
		/// </summary>
		public bool Close()
		{
			if( this.m_Parent.OnTagClose != null )
			{
				if( this.m_UserTagType == UserTagType.Wait)
				{
					// 特殊タグは閉じない
				}
				else
				{
					this.m_Parent.OnTagClose(this);
				}
			}
			return this.IsUserTag;
		}

		// タグ内属性を解析
		protected TagAttribute AttributeAnaly(string attributeString)
		{
			TagAttribute tagAttribute = new TagAttribute();
			tagAttribute.Name	= string.Empty;
			tagAttribute.Param	= string.Empty;
			
			if( string.IsNullOrEmpty(attributeString) )
			{
				return tagAttribute;
			}

			// "="の位置を探して、属性名を見る
			int equalIndex = attributeString.IndexOf('=', 0);
			if( equalIndex < 0 ) {
				UnityEngine.Debug.Log("(equalIndex < 0)");
				return tagAttribute;
			}
			string name = attributeString.Substring(0, equalIndex);
			
			// 最初の「"」の位置を探す
			int firstQtIndex = attributeString.IndexOf('"', 0);
			if( firstQtIndex <= 0 ) {
				firstQtIndex = attributeString.IndexOf('”', 0);
				if( firstQtIndex <= 0 ) {
					UnityEngine.Debug.Log("(firstQtIndex <= 0)");
					return tagAttribute;
				}
			}
			
			int nextQtIndex = attributeString.IndexOf('"', firstQtIndex + 1);
			if( nextQtIndex <= 0 ) {
				nextQtIndex = attributeString.IndexOf('”', firstQtIndex + 1);
				if( nextQtIndex <= 0 ) {
					UnityEngine.Debug.Log("(nextQtIndex <= 0)");
					return tagAttribute;
				}
			}

			string param = attributeString.Substring(firstQtIndex + 1, nextQtIndex - (firstQtIndex + 1));

			tagAttribute.Name = name;
			tagAttribute.Param = param;

			UnityEngine.Debug.Log("tagAttribute.Name = " + name);
			UnityEngine.Debug.Log("tagAttribute.Param = " + param);

			return tagAttribute;
		}

		public class TagAttribute {
			public string Name;
			public string Param;
		}
	}
}
