/*
 * Floating step counter that follows a screen point and shows the steps left, both read from
 * callbacks in OpenParameter. Update repositions the dialog and polls the count every frame. Flow
 * parks the dialog off screen for one frame, draws the first count, then waits until the count
 * reaches 0 and closes the dialog.
 */
using System.Collections;
using System;
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

public class LeftStepDialog : MenuDialogBase
{
	[SerializeField]
	private Animator m_DialogAnimator;		//!< ダイアログ開閉用Animator.
	
	[SerializeField]
	private ImageSelector m_NumSelecter1_1;
	[SerializeField]
	private ImageSelector m_NumSelecter2_1;
	[SerializeField]
	private ImageSelector m_NumSelecter2_2;
	
	/// <summary>
	/// Last drawn count, starting at 0; if the callback is missing or already returns 0, Flow
	/// closes the dialog straight after its first check.
	/// </summary>
	private int		m_LeftSteps;
	
	private Func<Vector3> m_TargetPos2DCallback;
	private Func<int> m_LeftStepCallback;
	private Camera m_DialogCamera;

	private void Update()
	{
		UpdateDispPos();
		UpdateLeftStep();
	}


	protected override void Initialize()
	{
		base.Initialize();

		// Dialog用のカメラを取得しておく
		m_DialogCamera = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetDialogCamera();
	}

	public override void Open(object arg)
	{
		base.Open(arg);
		Initialize();

		StartCoroutine(Flow());
	}
	
	public override object Close()
	{
		return base.Close();
	}
	
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);

		var param = arg as OpenParameter;
		if (param == null)
			return;

		m_TargetPos2DCallback = param.TargetPos2DCallback;
		m_LeftStepCallback = param.LeftStepCallback;
	}
	
	private IEnumerator Flow()
	{		
		m_DialogAnimator.gameObject.SetActive(true);
		
		// 一旦遠くにおいてから位置を変える(余韻が残らないように)
		gameObject.transform.localPosition = new Vector3(-4000.0f, 0.0f, 0.0f);
		
		yield return null;
		
		Setup();
		UpdateDispPos();
		UpdateLeftStep();
		
		while(m_LeftSteps > 0)
		{
			yield return null;
		}
		
		// Dialog終了通知.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		
		yield break;
	}
	
	private void Setup()
	{
	}

	private void UpdateDispPos()
	{
		if (m_TargetPos2DCallback == null ||
		    m_DialogCamera == null)
			return;
		
		Vector3 pos = m_DialogCamera.ScreenToWorldPoint(m_TargetPos2DCallback());
		// Drops the depth so the dialog sits on the z = 0 plane.
		pos.z = 0.0f;
		gameObject.transform.position = pos;
	}
	
	/// <summary>
	/// Redraws only when the count changes. Below 10, one digit image is used, e.g. 7 shows
	/// Num01_07; otherwise the ones and tens go to two images, so 23 shows Num01_03 and Num01_02. A
	/// count of 0 hides all digits.
	/// </summary>
	private void UpdateLeftStep()
	{
		if (m_LeftStepCallback == null)
			return;
		
		int left = m_LeftStepCallback();
		
		//自身の管理の残り歩数を更新.
		if(m_LeftSteps != left)
		{
			if(0 == left)
			{
				m_NumSelecter1_1.gameObject.SetActive(false);
				m_NumSelecter2_1.gameObject.SetActive(false);
				m_NumSelecter2_2.gameObject.SetActive(false);
				m_LeftSteps = left;
				return;
			}
			else if(left < 10)
			{
				string num1Spr = "Num01_" + left.ToString("D2");
				m_NumSelecter1_1.Apply(num1Spr);
				
				m_NumSelecter1_1.gameObject.SetActive(true);
				m_NumSelecter2_1.gameObject.SetActive(false);
				m_NumSelecter2_2.gameObject.SetActive(false);
			}
			else
			{
				string num1Spr = "Num01_" + (left % 10).ToString("D2");
				string num2Spr = "Num01_" + (left / 10).ToString("D2");

				m_NumSelecter2_1.Apply(num1Spr);
				m_NumSelecter2_2.Apply(num2Spr);
				
				m_NumSelecter1_1.gameObject.SetActive(false);
				m_NumSelecter2_1.gameObject.SetActive(true);
				m_NumSelecter2_2.gameObject.SetActive(true);
			}

			if(m_DialogAnimator != null)
			{
				// No CountChange trigger when the previous count was 0, so the first count appears
				// without it.
				if(m_LeftSteps != 0)
				{
					m_DialogAnimator.SetTrigger("CountChange");
				}
			}
			
            m_LeftSteps = left;
		}
	}
	
	public class OpenParameter
	{
		public Func<Vector3> TargetPos2DCallback;
		public Func<int> LeftStepCallback;
	}
}
