/*
 * Shows one roulette reel element in an infinite scroll list, keeping the element and writing its
 * signed value in a colour picked by its sign.
 */
using UnityEngine;
using UnityEngine.UI;
using MasterData;

public class RouletteItemDisplay : InfiniteScrollItemBase<MasterRouletteData.ReelElemData>
{
	[SerializeField]
	private RectTransform m_RectTransform;
	public RectTransform RectTrans { get { return m_RectTransform;} }

	[SerializeField]
	private Image m_IconImage;

	[SerializeField]
	private Text m_ValueText;
  
	private MasterRouletteData.ReelElemData m_ReelElemData;
	[SerializeField] private Color m_PlusColor = Color.green;
	[SerializeField] private Color m_MinusColor = Color.red;
	public MasterRouletteData.ReelElemData ElemData{get{return m_ReelElemData;}}

	/// <summary>
	/// A null element is replaced by a default one, so the text is still written; zero counts as
	/// positive, so a value of 0 shows as "+0" in the plus colour.
	/// </summary>
	public override void Setup( MasterRouletteData.ReelElemData data )
  	{
		if( data == null ){
			data = new MasterRouletteData.ReelElemData();
		}

		m_ReelElemData = data;
		if( data.Value >= 0 )
		{
			m_ValueText.color = m_PlusColor;
			m_ValueText.text = "+" + m_ReelElemData.Value.ToString();
		}
		else
		{
			m_ValueText.color = m_MinusColor;
			m_ValueText.text = m_ReelElemData.Value.ToString();
		}
  	}
}
