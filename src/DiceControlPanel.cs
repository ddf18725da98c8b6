/*
 * Singleton dice panel. Initialize instantiates one default dice icon under its root and hooks its
 * button. Each AddDiceList call appends a list dice icon to a horizontal scrolling row, places it
 * by the number of icons already added, and widens the scroll content to fit. The click handlers
 * for both icon kinds only log a message.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ダイスコントロールパネル.
/// </summary>
public class DiceControlPanel : App.SingletonMonoBehaviour<DiceControlPanel>
{
	[SerializeField]
	private UnityEngine.Object m_DefaultDiceIconObject;
	[SerializeField]
	private UnityEngine.Object m_ListDiceIconObject;
	[SerializeField]
	private Button m_StockButton;
	[SerializeField]
	private Button m_LiveButton;
	[SerializeField]
	private Button m_ItemButton;
	[SerializeField]
	private Transform m_DefaultDiceIconRoot;
	[SerializeField]
	private RectTransform m_DiceListRoot;
	[SerializeField]
	private RectTransform m_DiceListContentsRect;

	private DefaultDiceIcon m_DefaultDiceIcon = null;
	private List<ListDiceIcon> m_DiceList = new List<ListDiceIcon>();

	public void Initialize()
	{
		// m_DefaultDiceIconObject must be a GameObject prefab carrying DefaultDiceIcon and Button
		// components; otherwise the as-cast yields null and the following lines fail.
		var defaultDiceObj = Instantiate (m_DefaultDiceIconObject) as GameObject;
		defaultDiceObj.transform.SetParent (m_DefaultDiceIconRoot);
		// Resetting local position and scale after SetParent puts the icon at the root's origin at
		// unit scale.
		defaultDiceObj.transform.localPosition = Vector3.zero;
		defaultDiceObj.transform.localScale = Vector3.one;
		var defaultDice = defaultDiceObj.GetComponent<DefaultDiceIcon> ();
		defaultDice.Initialize (GameDefs.DiceType.Default);
		var defaultButton = defaultDice.GetComponent<Button> ();
		defaultButton.onClick.AddListener (() => 
		{
			this.OnClickDefaultDice(defaultDice);
		});
	}

	public void AddDiceList(GameDefs.DiceType type)
	{
		var diceObj = Instantiate (m_ListDiceIconObject) as GameObject;
		diceObj.transform.SetParent (m_DiceListRoot);
		diceObj.transform.localScale = Vector3.one;
		// Icons are laid out left to right by index: with ListDiceWidth w, the fourth icon (Count
		// 3 before adding) goes to x = 3w.
		diceObj.transform.localPosition = Vector3.right * m_DiceList.Count * GameDefs.ListDiceWidth;
		//contentWrapperのサイズを横スクロールにそって広げていく
		var diceListSizeDelta = m_DiceListContentsRect.sizeDelta;
		// Content width becomes how far the row, counting the new icon plus one spare slot,
		// overruns the parent's width. For example, with 3 icons listed, width 100 and a 400-wide
		// parent, (3+2)*100-400 = 100; negative results clamp to 0.
		float displayRange = ((m_DiceList.Count + 2) * GameDefs.ListDiceWidth) - m_DiceListContentsRect.parent.GetComponent<RectTransform> ().rect.width;
		if (displayRange < 0)
			displayRange = 0;
		Debug.Log ("size : " + m_DiceListContentsRect.parent.GetComponent<RectTransform> ().rect.width);
		diceListSizeDelta.x = displayRange;
		m_DiceListContentsRect.sizeDelta = diceListSizeDelta;
		//デフォルトダイスの写しサイコロにイベントをつける
		var diceIcon = diceObj.GetComponent<ListDiceIcon> ();
		diceIcon.Initialize (type);
		var diceButton = diceObj.GetComponent<Button> ();
		// The lambda captures this icon, so each button passes its own ListDiceIcon to the
		// handler.
		diceButton.onClick.AddListener (() => 
		{
			this.OnClickListDice(diceIcon);
		});
		// The icon is added only after positioning and sizing, so Count above is the new icon's
		// index.
		m_DiceList.Add(diceIcon);
	}

	private void OnClickListDice(ListDiceIcon listDiceIcon)
	{
		Debug.Log ("List Dice Icon");
	}

	private void OnClickDefaultDice(DefaultDiceIcon defaultDiceIcon)
	{
		Debug.Log ("Default Dice Icon");
	}

	public void OnScrollRect(Vector2 scroll)
	{
	}
}
