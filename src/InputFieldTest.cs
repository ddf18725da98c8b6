/*
 * Wraps the InputField required on the same object: Start caches it and subscribes OnValueChanged
 * and OnSubmit to its value-change and end-edit events, and GetText reads the cached field, so it
 * needs Start to have run.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(InputField))]
public class InputFieldTest : MonoBehaviour
{
	public enum ValidateTypes
	{
		ALL,
	}

	private InputField m_InputField = null;
	[SerializeField] private ValidateTypes m_ValidateType = ValidateTypes.ALL;

	public ValidateTypes ValidateType
	{
		get
		{
			return m_ValidateType;
		}
		set
		{
			m_ValidateType = value;
		}
	}

	void Start()
	{
		m_InputField = GetComponent<InputField>();

		m_InputField.onValueChanged.AddListener(OnValueChanged);
		m_InputField.onEndEdit.AddListener(OnSubmit);
	}

	public void OnValueChanged(string value)
	{
		
	}

	public void OnSubmit(string value)
	{

	}

	public string GetText()
	{
		return m_InputField.text;
	}
}
