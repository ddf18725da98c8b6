/*
 * Shows a string in the attached Text component. TextUpdateDirect writes the string and sets
 * m_IsUpdate, after which the per-frame TextUpdate returns at once.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent( typeof(Text) )]
public class UITextSetterFromMasterTextData : MonoBehaviour {
	
	[SerializeField]
	[HideInInspector]
	protected string m_DefineTypeName;
	[HideInInspector]
	[SerializeField]
	protected string m_DefineIdName;
	protected Text	m_Text;
	protected bool	m_IsUpdate = false;

	public string TypeName
	{
		get { return m_DefineTypeName; }
	}
	public string IdName
	{
		get { return m_DefineIdName; }
	}

	// Use this for initialization
	void Start () {
		m_Text = GetComponent<Text>();

	}
	
	// Update is called once per frame
	void Update () {
		TextUpdate();
	}
	
	public void TextUpdateDirect(string str)
	{
		// Fetches Text here as well, so this call works even before Start has run.
		if (m_Text == null)
		{
			m_Text = GetComponent<Text>();
		}
		
		m_Text.text = str;
		m_IsUpdate = true;
	}
	
	protected void TextUpdate()
	{
		if (m_IsUpdate)
		{
			return;
		}
	}

}
