using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// デバッグメニュー.
/// </summary>
public class MenuDebugBase : MenuBehaviour
{ 

	/// <summary>
	/// ボタンプレファブ
	/// </summary>
	[SerializeField]
	private GameObject			m_Button;
	/// <summary>
	/// テキストプレファブ
	/// </summary>
	[SerializeField]
	private GameObject			m_Text;
	/// <summary>
	/// テーブルビュープレファブ
	/// </summary>
	[SerializeField]
	private GameObject			m_TableView;

	/// <summary>
	/// 生成したボタンGameObjectのリスト
	/// </summary>
	private List<GameObject>	m_ButtonList;
	/// <summary>
	/// 生成したテキストGameObjectのリスト
	/// </summary>
	private List<GameObject>	m_TextList;
	/// <summary>
	/// デバッグテーブルビュー
	/// </summary>
	private GameObject			m_ScrollView;
	
	/// <summary>
	/// ボタン、テキスト、スクロールビューを全て削除する
	/// </summary>
	protected  void	DeleteAll()
	{
		// Each delete is a no-op when nothing was created, so DeleteAll is fine to call on a fresh
		// menu.
		DeleteText ();
		DeleteButton ();
		DeleteTableView ();
	}
	/// <summary>
	/// テキストを生成する
	/// </summary>
	/// <returns>テキストを返す.</returns>
	/// <param name="caption">表示文字列</param>
	/// <param name="rect">Rect.</param>
	protected Text	CreateText( string caption, Rect rect )
	{
		// テキストをインスタンス化
		GameObject	obj	= Instantiate ( m_Text );
		// 親の子供に設定
		obj.transform.SetParent ( transform );
		// Rect情報取得
		var	rectTrans = obj.GetComponent<RectTransform>();
		// World-space position, set after parenting; x and y of rect become the object's position
		// and width and height its size.
		rectTrans.position	= new Vector3( rect.x, rect.y );
		rectTrans.sizeDelta	= new Vector2( rect.width, rect.height );
		// 文字列コンポーネントを取得
		var text = obj.GetComponent<Text> ();
		// 文字列を指定
		text.text = caption;
		// リストがない場合はリストを生成
		if (m_TextList == null)
		{
			// Created lazily, so DeleteText must cope with a null list.
			m_TextList	= new List<GameObject>();
		}
		// リストに追加
		m_TextList.Add ( obj );
		// 文字列コンポーネントを返す
		return	text;
	}
	/// <summary>
	/// テキストGameObjectを削除する
	/// </summary>
	protected void	DeleteText()
	{
		// Null means CreateText was never called; nothing to destroy.
		if (m_TextList == null)
		{
			return;
		}
		for (int i = 0; i < m_TextList.Count; i++)
		{
			Destroy ( m_TextList[i] );
		}
		// Clearing drops references to destroyed objects so later CreateText calls start from an
		// empty list.
		m_TextList.Clear();
	}
	/// <summary>
	/// ボタンを生成する
	/// </summary>
	/// <returns>The button.</returns>
	/// <param name="caption">Caption.</param>
	/// <param name="rect">Rect.</param>
	/// <param name="callback">Callback.</param>
	protected Button	CreateButton( string caption, Rect rect, UnityEngine.Events.UnityAction callback )
	{
		// ボタンをインスタンス化
		GameObject	obj	= Instantiate ( m_Button );
		// 親の子供に設定
		obj.transform.SetParent ( transform );
		// Rect情報取得
		var	rectTrans = obj.GetComponent<RectTransform>();
		// Same layout rule as CreateText: rect x,y is world position, width,height is sizeDelta.
		rectTrans.position	= new Vector3( rect.x, rect.y );
		rectTrans.sizeDelta	= new Vector2( rect.width, rect.height );
		// ボタンコンポーネントを取得
		var button = obj.GetComponent<Button> ();
		// イベント登録
		button.onClick.AddListener( callback );
		// リストがない場合はリストを生成
		if (m_ButtonList == null)
		{
			// Lazily created, matching the null check in DeleteButton.
			m_ButtonList	= new List<GameObject>();
		}
		// リストに追加
		m_ButtonList.Add ( obj );
		// 生成したボタンコンポーネントを返す
		return	button;
	}
	/// <summary>
	/// ボタンGameObjectを削除する
	/// </summary>
	protected void	DeleteButton()
	{
		if (m_ButtonList == null)
		{
			return;
		}
		// Only buttons made through CreateButton are tracked and destroyed here.
		for (int i = 0; i < m_ButtonList.Count; i++)
		{
			Destroy ( m_ButtonList[i] );
		}
		m_ButtonList.Clear();
	}
	/// <summary>
	/// テーブルビューを生成する
	/// </summary>
	/// <returns>テーブルビュー</returns>
	/// <typeparam name="ViewClass">コントローラを登録する.</typeparam>
	protected ViewClass	CreateTableView<ViewClass>()
	{	// テーブルビューをインスタンス化
		// Only the latest table view is kept; a second call overwrites m_ScrollView and the
		// earlier one is no longer removed by DeleteTableView.
		GameObject	obj	= Instantiate(m_TableView);
		// 親の子供に設定
		obj.transform.SetParent ( transform );
		// 削除用に保持
		m_ScrollView	= obj;
		// View情報を返す
		return obj.GetComponent<ViewClass>();
	}
	/// <summary>
	///  テーブルビューGameObjectを削除する
	/// </summary>
	protected	void	DeleteTableView()
	{
		// Called with a null m_ScrollView when no table view exists, as from DeleteAll on a menu
		// without one.
		Destroy( m_ScrollView );
		m_ScrollView	= null;
	}
}
