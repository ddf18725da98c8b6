/*
 * Component holding a color together with a UIBaseColorManager color type and color animation
 * type. The type and its name are hidden in the inspector but still serialized.
 */
using UnityEngine;

public class UIBaseColorDefine : MonoBehaviour {

	#region Variable
	[HideInInspector]
	[SerializeField]
	public UIBaseColorManager.ColorType m_ColorType;
	[SerializeField]
	public UIBaseColorManager.ColorAnimationType m_ColorAnimationType;
	[HideInInspector]
	[SerializeField]
	public string m_ColorTypeName = string.Empty;
	[SerializeField]
	public Color m_Color = Color.white;
	#endregion

	#region Constructor
	/// <summary>
	/// Copies type, color and animation type; m_ColorTypeName keeps its default.
	/// </summary>
	public UIBaseColorDefine(UIBaseColorDefine copyFrom)
	{
		m_ColorType = copyFrom.m_ColorType;
		m_Color = copyFrom.m_Color;
		m_ColorAnimationType = copyFrom.m_ColorAnimationType;
	}
	#endregion

	#region Accessor
	public UIBaseColorManager.ColorType GetColorType()
	{
		return m_ColorType;
	}

	public void UpdateColorType(UIBaseColorManager.ColorType colorType)
	{
		m_ColorType = colorType;
	}
	#endregion
}
