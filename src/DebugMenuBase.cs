/*
 * Builds a runtime debug menu under a UI root by cloning prefab templates for text labels,
 * clickable text links, input fields and scrolling lists. Every clone is recorded in one of two
 * PartsInfo lists, tagged with a layer number, so it can later be removed by layer or all at once.
 * Character-cell overloads turn column and row units into pixels using the current font size and
 * spacing, then hand off to pixel overloads. Those overloads treat negative coordinates as offsets
 * from the parent's right or bottom edge and flip y so it grows downward. Lists create only enough
 * rows to fill the viewport plus one. Update recycles those rows as the view scrolls, calling the
 * caller's initializer to fill each reused row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// デバックメニュー用のベースクラス
/// </summary>
public class DebugMenuBase : MonoBehaviour
{
	// --------------------------------------------------------------
	// public/protected
	// --------------------------------------------------------------
	/// <summary>
	/// リストの１項目当たりの初期化コールバック
	/// オブジェクトアサイン用
	/// </summary>
	public delegate void OnInitializeContentDelegate(int no, RectTransform obj);

	// --------------------------------------------------------------
	// private
	// --------------------------------------------------------------
	/// <summary>
	/// UI部品管理クラス
	/// </summary>
	private class PartsInfo
	{
		/// <summary>
		/// For text and input parts this holds the anchored position after the y flip, so y is zero
		/// or negative.
		/// </summary>
		public Vector2 pos;				// 配置座標
		/// <summary>
		/// Lists store the row height in y and leave x at 0; text parts store zero, and input parts
		/// store their field size.
		/// </summary>
		public Vector2 size;			// 配置サイズ
		public GameObject	obj;		// 表示オブジェクト
		public int			layer;		// UI配置階層
		/// <summary>
		/// Total number of logical rows; row indices from itemCount upward are hidden rather than
		/// initialized.
		/// </summary>
		public int			itemCount;	// リスト管理用（リスト要素の数）
		/// <summary>
		/// Index of the logical row shown by itemList[0]; Update raises or lowers it as rows are
		/// recycled.
		/// </summary>
		public int			itemCurrent;// リスト管理用（現在見ている先頭位置）
		/// <summary>
		/// Called with the logical row index and the recycled row so the caller can attach its own
		/// UI to that row.
		/// </summary>
		public OnInitializeContentDelegate initializer;	// リスト管理用（オブジェクトアサイン用）

		// リスト管理用（リストの基本要素１個分サイズ）
		public Vector2 anchorPos = Vector2.zero;
		// リスト管理用（リストの基本要素のRectTransform（固定））
		public List<RectTransform> itemList = new List<RectTransform>();

		// コンストラクタ
		public PartsInfo(Vector2 initialPos, Vector2 initialSize, int initialLayer, GameObject createObj)
		{
			pos = initialPos;
			size = initialSize;
			obj = createObj;
			layer = initialLayer;
			itemCount = 0;
			itemCurrent = 0;
		}
	}

	[SerializeField		]
	private Transform	m_Root;					// 描画ルート
	[SerializeField		]
	private GameObject	m_TextTemplate  = null;	// テキスト用プレハブ
	[SerializeField		]
	private GameObject	m_ListTemplate  = null;	// リスト用プレハブ
	[SerializeField		]
	private GameObject	m_ListContentTemplate  = null;	// リスト用コンテンツ用プレハブ
	[SerializeField		]
	private GameObject	m_InputTemplate = null;	// 入力フィールド用プレハブ
	private int m_FontSize = 16;		// フォントサイズ
	private int m_Space    = 0;			// フォント間スペース

	/// <summary>
	/// Holds both text labels and input fields; the list rows' child texts are also registered here
	/// when the initializer creates them with TextPrint.
	/// </summary>
	private List<PartsInfo> m_TextList = new List<PartsInfo>();
	private List<PartsInfo> m_ListList = new List<PartsInfo>();

	// --------------------------------------------------------------
	// Unity側コールバック
	// --------------------------------------------------------------
	private void Start()
	{
	}

	// 更新
	private void Update()
	{
		// 非表示解除
		if ( !m_Root.gameObject.activeInHierarchy )
		{
			// 左手コントローラの　メニューボタン　および　Ｂボタン長押し
			bool menuButton = false;
			bool bButton    = false;
			if ( menuButton && bButton )
			{
				// デバッグメニュー表示
				MenuShow();
			}
			// While the root is hidden, no list scrolling is processed.
			return;
		}

		// リストの面倒をみる所
		for ( int i = 0; i < m_ListList.Count; ++i )
		{
			// スクロールビュー表示位置
			RectTransform contentsView = m_ListList[ i ].obj.GetComponent<RectTransform>().FindChild( "Content" ).GetComponent<RectTransform>();

			// スクロールビューが下までスクロールした
			while ( ( -contentsView.anchoredPosition.y - m_ListList[ i ].anchorPos.y ) < -m_ListList[ i ].size.y )
			{
				// anchorPos.y stays equal to -rowHeight * itemCurrent, so it marks where the
				// current head row sits in content space.
				m_ListList[ i ].anchorPos.y -= m_ListList[ i ].size.y;

				// リストを一個下へ
				RectTransform content = m_ListList[ i ].itemList[ 0 ];
				// The head row has scrolled above the view, so it moves to the tail to show the
				// next logical row below.
				m_ListList[ i ].itemList.RemoveAt( 0 );
				m_ListList[ i ].itemList.Add( content );

				// 追加分をアサーインし直す
				ListContentSetter( m_ListList[ i ].itemList.Count, content, m_ListList[ i ] );

				// Incremented after the setter, so the setter places the row at itemCurrent +
				// Count, one past the old last row. Example with row height 20 and content y of
				// 45: two passes move anchor to -40, and itemCurrent becomes 2.
				++m_ListList[ i ].itemCurrent;
			}
			// スクロールビューが上までスクロールした
			while ( ( -contentsView.anchoredPosition.y - m_ListList[ i ].anchorPos.y ) > 0 )
			{
				// Example: with anchor at -40 and content y at 15, two passes move the anchor back
				// to 0 and itemCurrent back to 0.
				m_ListList[ i ].anchorPos.y += m_ListList[ i ].size.y;

				// リストを一個上へ
				int lastNo = m_ListList[ i ].itemList.Count - 1;	// 最後
				RectTransform content = m_ListList[ i ].itemList[ lastNo ];
				m_ListList[ i ].itemList.RemoveAt( lastNo );
				m_ListList[ i ].itemList.Insert( 0, content );

				// Decremented before the setter, so row 0 is assigned logical index itemCurrent,
				// the row just above the old head.
				--m_ListList[ i ].itemCurrent;

				// 先頭分をアサーインし直す
				ListContentSetter( 0, content, m_ListList[ i ] );
			}
		}
	}

	// --------------------------------------------------------------
	// 表示系
	// --------------------------------------------------------------
	/// <summary>
	/// 文字出力
	/// </summary>
	/// <param name="x">X座標</param>
	/// <param name="y">Y座標</param>
	/// <param name="text">出力テキスト</param>
	/// <param name="parent">Text親オブジェクト</param>
	public Text TextPrint( int x, int y, string text, int layer = 0, Transform parent = null )
	{
		// Example: font 16 and space 4 with x=3, y=2 gives pixel position (48, 40).
		return TextPrint( new Vector2( x * m_FontSize, y * ( m_FontSize + m_Space ) ), text, layer, parent );
	}
	public Text TextPrint( Vector2 pos, string text, int layer = 0, Transform parent = null )
	{
		Text t = null;

		GameObject obj = Instantiate( m_TextTemplate );
		if ( obj != null )
		{
			t = obj.GetComponent<Text>();
			if ( t != null )
			{
				t.text = text;
				t.fontSize = m_FontSize;
			}

			// (0,0)は左上
			RectTransform rect = obj.GetComponent<RectTransform>();
			if ( parent == null )
			{
				parent = m_Root;
			}
			rect.SetParent( parent );
			RectTransform parentRect = parent.GetComponent<RectTransform>();
			// Negative values count back from the parent's far edge; for example, x=-32 in an
			// 800-wide parent becomes 768.
			if ( pos.x < 0 ) pos.x += parentRect.rect.width;
			if ( pos.y < 0 ) pos.y += parentRect.rect.height;
			// UI anchored y grows upward, so it is negated to make positive input move down from
			// the top.
			pos.y *= -1;
			rect.anchoredPosition = pos;
			// The width assumes one font-size square per character, so a 5-character string at
			// size 16 is 80 wide.
			rect.sizeDelta = new Vector2( text.Length * m_FontSize, m_FontSize );
			rect.localScale = Vector3.one;
			obj.name = "Text";
			obj.SetActive( true );

			m_TextList.Add( new PartsInfo( pos, Vector2.zero, layer, obj ) );
		}

		return t;
	}
	/// <summary>
	/// 文字出力（リンク）
	/// </summary>
	/// <param name="x">X座標（文字数単位）</param>
	/// <param name="y">Y座標（文字数単位）</param>
	/// <param name="text">出力テキスト</param>
	/// <param name="parent">Text親オブジェクト</param>
	public Text TextLinkPrint( int x, int y, string text,UnityEngine.Events.UnityAction clickCallback, int layer = 0, Transform parent = null )
	{
		return TextLinkPrint( new Vector2( x * m_FontSize, y * ( m_FontSize + m_Space ) ), text, clickCallback, layer, parent );
	}
	public Text TextLinkPrint( Vector2 pos, string text, UnityEngine.Events.UnityAction clickCallback, int layer = 0, Transform parent = null )
	{
		// テキスト表示
		Text t  = TextPrint( pos, text, layer, parent );
		if ( t != null )
		{
			// 表示したテキスト（無効の状態）に　ボタンを付ける
			Button b = t.GetComponent<Button>();
			if ( b != null )
			{
				// The text prefab carries a Button; it is enabled here so only link texts react to
				// clicks.
				b.enabled = true;
				b.onClick.AddListener( clickCallback );
			}
		}

		return t;
	}

	/// <summary>
	/// 文字列入力フィールド表示
	/// </summary>
	public InputField TextInput( int x, int y, int w, string text, UnityEngine.Events.UnityAction<string> editCallback, int layer = 0, Transform parent = null )
	{
		// Width counts half-width characters: w=20 at size 16 gives 160 pixels; the height is one
		// font size.
		return TextInput( new Rect( x * m_FontSize, y * ( m_FontSize + m_Space ), w * m_FontSize * 0.5f, m_FontSize ), text, editCallback, layer, parent );
	}
	public InputField TextInput( Rect rect, string text, UnityEngine.Events.UnityAction<string> editCallback, int layer = 0, Transform parent = null )
	{
		InputField f = null;

		// 入力フィールド
		GameObject obj = Instantiate( m_InputTemplate );
		if ( obj != null )
		{
			f = obj.GetComponent<InputField>();
			if ( f != null )
			{
				f.enabled = true;
				f.onEndEdit.AddListener( editCallback );
				f.text = text;
			}

			// (0,0)は左上
			RectTransform rectTransform = obj.GetComponent<RectTransform>();

			// フォントサイズ
			Transform t = rectTransform.FindChild( "Text" );
			Text text_t = t.GetComponent<Text>();
			if ( text_t != null )
			{
				text_t.fontSize = m_FontSize;
			}

			if ( parent == null )
			{
				parent = m_Root;
			}
			rectTransform.SetParent( parent );
			RectTransform parentRect = parent.GetComponent<RectTransform>();
			Vector2 pos = new Vector2( rect.x, rect.y );
			if ( pos.x < 0 ) pos.x += parentRect.rect.width;
			if ( pos.y < 0 ) pos.y += parentRect.rect.height;
			pos.y *= -1;
			rectTransform.anchoredPosition = pos;
			Vector2 size = new Vector2( rect.width, m_FontSize );
			rectTransform.sizeDelta = size;
			rectTransform.localScale = Vector3.one;
			obj.name = "Input";
			obj.SetActive( true );

			// Input fields share the text list, so TextClear and TextRemove also remove them.
			m_TextList.Add( new PartsInfo( pos, size, layer, obj ) );
		}

		return f;
	}

	/// <summary>
	/// 文字表示を消す
	/// </summary>
	public void TextClear( int layer = -1 )
	{
		// 全部消す
		if ( layer < 0 )
		{
			for ( int i = 0; i < m_TextList.Count; ++i )
			{
				Destroy( m_TextList[ i ].obj );
			}
			m_TextList.Clear();
		}
		// 指定レイヤーを消す
		else
		{
			// Iterates backward because TextRemove deletes entries from m_TextList during the
			// loop.
			for ( int i = m_TextList.Count - 1; i >= 0; --i )
			{
				if ( layer == m_TextList[ i ].layer )
				{
					TextRemove( m_TextList[ i ].obj.transform );
				}
			}
		}
	}
	/// <summary>
	/// 指定のオブジェクトを消す
	/// </summary>
	private void TextRemove( Transform target )
	{
		PartsInfo remove = null;

		// 終了するものをリストから削除
		for ( int i = 0; i < m_TextList.Count; ++i )
		{
			// If several entries share the target, the last match is the one removed.
			if ( m_TextList[ i ].obj.transform == target )
			{
				remove = m_TextList[ i ];
			}
		}

		// 実行
		if ( remove != null )
		{
			Destroy( remove.obj );
			m_TextList.Remove( remove );
		}
	}

	/// <summary>
	/// フォントサイズの設定
	/// </summary>
	public void FontSize( int size = 16, int space = 0 )
	{
		m_FontSize = size;
		m_Space = space;
	}

	/// <summary>
	/// リスト表示
	/// </summary>
	/// <param name="x">左上座標（文字単位）（省略：（０，０）</param>
	/// <param name="y">左上座標（文字単位）</param>
	/// <param name="w">横幅（文字単位）（０で省略（幅いっぱいに表示））</param>
	/// <param name="h">縦幅（文字単位）（０で省略（高さいっぱいに表示））</param>
	/// <param name="contentSize">１項目サイズ</param>
	/// <param name="contentCnt">項目数</param>
	/// <param name="initializer">リスト項目初期化用コールバック</param>
	public void List( int x, int y, int w, int h, int contentSize, int contentCnt, OnInitializeContentDelegate initializer, int layer = 0 )
	{
		// contentSize is given in rows and becomes pixels as rows times (font + space).
		List( new Rect( x * m_FontSize, y * ( m_FontSize + m_Space ), w * m_FontSize, h * ( m_FontSize + m_Space ) ), contentSize * ( m_FontSize + m_Space ), contentCnt, initializer, layer );
	}
	public void List( Rect rect, float contentSize, int contentCnt, OnInitializeContentDelegate initializer, int layer = 0 )
	{
		// リスト
		GameObject obj = Instantiate( m_ListTemplate );
		if ( obj != null )
		{
			// (0,0)は左上
			RectTransform rectTransform = obj.GetComponent<RectTransform>();
			rectTransform.SetParent( m_Root );
			RectTransform parentRect = m_Root.GetComponent<RectTransform>();
			if ( rect.x < 0 ) rect.x += parentRect.rect.width;
			if ( rect.y < 0 ) rect.y += parentRect.rect.height;
			// A width of zero or less is added to the space left to the right edge; 0 at x=100 in
			// an 800-wide root gives 700.
			if ( rect.width <= 0 ) rect.width += parentRect.rect.width - rect.x;
			if ( rect.height <= 0 ) rect.height += parentRect.rect.height - rect.y;
			Vector2 pos = new Vector2( rect.x, rect.y * -1 );
			// localPosition is set instead of anchoredPosition because, per the original note,
			// anchoring rotated the list when used with an HMD camera.
			rectTransform.localPosition = pos;		// HMDカメラ使ってると回転しちゃう（何でｗ）
			rectTransform.sizeDelta = new Vector2( rect.width, rect.height );
			rectTransform.localScale = Vector3.one;
			obj.name = "List";
			obj.SetActive( true );

			// リスト枠のデータ作る
			PartsInfo parts = new PartsInfo( pos, new Vector2( 0, contentSize ), layer, obj );
			parts.itemCount = contentCnt;
			parts.initializer = initializer;

			// 表示項目数
			float rectHeight = rectTransform.rect.height;
			// One extra row covers the partial rows at both edges while scrolling; a height of 200
			// with 20-pixel rows gives 11 rows.
			int itemCnt = (int)Mathf.Ceil( rectHeight / contentSize ) + 1;	// 多めに作る

			// スクロールビューのコンテンツ（Listの子供）
			Transform content = rectTransform.FindChild( "Content" );
			if ( content != null )
			{
				RectTransform contentRect = content.GetComponent<RectTransform>();
				// The content height spans every logical row, so the scroll range matches the full
				// list even though few row objects exist.
				contentRect.sizeDelta = new Vector2( 0, contentSize * contentCnt );

				for ( int i = 0; i < itemCnt; ++i )
				{
					GameObject item = Instantiate( m_ListContentTemplate );
					RectTransform   itemRect = item.GetComponent<RectTransform>();
					itemRect.SetParent( content );
					itemRect.name = i.ToString();
					itemRect.anchoredPosition = new Vector2( 0, -contentSize * i );	// 上詰めで並べとく
					itemRect.localScale = Vector3.one;
					itemRect.sizeDelta = new Vector2( 0, contentSize );
					itemRect.gameObject.SetActive( true );

					parts.itemList.Add( itemRect );		// リストに保持（リストボックスが足りない場合はスクロールとセットでいじる）

					// Surplus rows beyond itemCount are left without the setter, keeping the
					// template's default state.
					if ( i < parts.itemCount )
					{
						// 通常項目
						ListContentSetter( i, itemRect, parts );
					}
				}
			}

			m_ListList.Add( parts );
		}
	}
	/// <summary>
	/// リスト設定
	/// </summary>
	/// <param name="no"></param>
	/// <param name="content"></param>
	/// <param name="parts"></param>
	private void ListContentSetter( int no, RectTransform content, PartsInfo parts )
	{
		// no is the slot's offset from the head, so the logical row is the head index plus that
		// offset.
		int itemNo = parts.itemCurrent + no;

		float anchorY = parts.size.y * itemNo;	// ボックス基本サイズ＊現在先頭位置

		// Each row is placed at its logical position inside the tall content, not at its slot
		// position.
		content.anchoredPosition = new Vector2( 0, -anchorY );

		GameObject itemObj = content.gameObject;
		Transform t = itemObj.GetComponentInChildren<Transform>();
		// 子供を削除
		foreach ( Transform childT in t )
		{
			// Clears whatever the previous initializer attached, so a recycled row does not show
			// stale text; children not in m_TextList are left untouched.
			TextRemove( childT );
		}
		// Out-of-range indices arise when the list has fewer rows than slots or the view scrolls
		// past either end.
		if ( ( itemNo < 0 ) || ( itemNo >= parts.itemCount ) )
		{
			// 非アクティブ化
			itemObj.SetActive( false );
		}
		else
		{
			// コールバックでオブジェクトのアサインを行う
			parts.initializer( itemNo, content );
			itemObj.SetActive( true );
		}
	}

	/// <summary>
	/// デバッグメニューリスト表示を消す
	/// </summary>
	public void ListClear( int layer = -1 )
	{
		// 全部消す
		if ( layer < 0 )
		{
			for ( int i = 0; i < m_ListList.Count; ++i )
			{
				Destroy( m_ListList[ i ].obj );
			}

			m_ListList.Clear();
		}
		// 指定レイヤーを消す
		else
		{
			for ( int i = m_ListList.Count - 1; i >= 0; --i )
			{
				if ( layer == m_ListList[ i ].layer )
				{
					// Iterates backward because ListRemove deletes entries from m_ListList.
					ListRemove( m_ListList[ i ].obj.transform );
				}
			}
		}
	}
	/// <summary>
	/// 指定のオブジェクトを消す
	/// </summary>
	private void ListRemove( Transform target )
	{
		PartsInfo remove = null;

		// 終了するものをリストから削除
		for ( int i = 0; i < m_ListList.Count; ++i )
		{
			if ( m_ListList[ i ].obj.transform == target )
			{
				remove = m_ListList[ i ];
			}
		}

		// 実行
		if ( remove != null )
		{
			// 子供を先に消す
			Transform[] child = remove.obj.GetComponentsInChildren<Transform>( true );
			foreach ( Transform childT in child )
			{
				TextRemove( childT );
			}

			Destroy( remove.obj );
			m_ListList.Remove( remove );
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Clear( int layer = -1 )
	{
		// Texts are cleared before lists, so row texts of the given layer go first.
		TextClear( layer );
		ListClear( layer );
	}

	/// <summary>
	/// メニュー表示開始
	/// </summary>
	public void MenuShow()
	{
		// Update resumes scroll handling on the next frame once the root is active.
		m_Root.gameObject.SetActive( true );
	}
	/// <summary>
	/// メニュー表示終了
	/// </summary>
	public void MenuHide()
	{
		m_Root.gameObject.SetActive( false );
	}
}
