/*
 * Shows one of two objects for an on or off page indicator; Start applies the initial Off state,
 * and SetPointerState switches the objects only when the state changes.
 */
using UnityEngine;

public class UIScrollPagePointerChild : MonoBehaviour
{
	public enum State
	{
		On = 0,
		Off,
	}

	[SerializeField]
	private GameObject m_OnObject = null;
	[SerializeField]
	private GameObject m_OffObject = null;

	protected State m_State = State.Off;

	// Use this for initialization
	void Start ()
	{
		m_OnObject.SetActive(m_State == State.On);
		m_OffObject.SetActive(m_State == State.Off);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void SetPointerState(State state)
	{
		// 状態が変わるまでは特に処理しない
		if (m_State == state)
			return;

		m_State = state;
		m_OnObject.SetActive(m_State == State.On);
		m_OffObject.SetActive(m_State == State.Off);
	}
}
