/*
 * Exposes four public methods that each invoke their own serialized UnityEvent, so press start,
 * press end, move out and click can be wired separately for each button in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// ボタンをクリックしたときのイベントをボタンごとに登録できるクラス
/// </summary>
public class ButtonEventReciver : MonoBehaviour 
{
	[SerializeField]
	private UnityEvent onPressStart;
	
	[SerializeField]
	private UnityEvent onPressEnd;
	
	[SerializeField]
	private UnityEvent onMoveOut;
	
	[SerializeField]
	private UnityEvent onClick;
	
	public void OnPressStart()
	{
		this.onPressStart.Invoke();
	}
	
	public void OnPressEnd()
	{
		this.onPressEnd.Invoke();
	}
	
	public void OnMoveOut()
	{
		this.onMoveOut.Invoke();
	}
	
	public void OnClick()
	{
		this.onClick.Invoke();
	}
}
