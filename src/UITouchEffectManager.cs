/*
 * Spawns particle effects where the screen is touched: a short-lived effect on each new press, and
 * a single drag effect that follows the first finger once a finger moves far enough. Update turns
 * Input.touchCount into down, move and up events using m_IsTouch. m_PointerDownBasePosition, in
 * base-screen coordinates, is the point against which movement is measured. m_DragEffect holds the
 * one drag effect and is released on touch end so a new one can be created.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITouchEffectManager : App.SingletonMonoBehaviour<UITouchEffectManager>
{
	/// <summary>
	/// A lifetime of 0 disables timed destruction in UITouchEffect, so effects set with it last
	/// until told to end.
	/// </summary>
	public const float EffectLoop = 0f;
	
	[SerializeField] private Camera m_Camera;
	[SerializeField] private GameObject m_TouchEffectPrefab;
	[SerializeField] private GameObject m_DragEffectPrefab;
	[SerializeField] private Transform m_TouchEffectObjectRoot;
	
	[SerializeField] private float m_DefaultEffextZ;
	[SerializeField] private float m_DefaultEffectLifeTime;
	[SerializeField] private float m_EffectAppearMoveDistance;

	protected bool m_IsTouch;
	protected Vector3 m_PointerDownBasePosition;
	
	protected GameObject m_DragEffect;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Any number of fingers counts as one touch. The change from no fingers to some fingers is
		// the down event.
		if (IsTouch())
		{
			if (m_IsTouch == false)
			{
				OnPointerDown();
				
				m_IsTouch = true;
			}
			else
			{
				OnPointerMove();
			}
		}
		else
		{
			if (m_IsTouch == true)
			{
				OnPointerUp();
				
				m_IsTouch = false;
			}
		}
	}
	
	protected bool IsTouch()
	{
		bool rt = false;
		
		if(Input.touchCount > 0)
		{
			rt = true;
		}
		
		return rt;
	}

	protected Vector2[] GetTouchPositions()
	{
		List<Vector2> touchPositionList = new List<Vector2>();
		
		if(Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; i++)
			{
				Touch touch = Input.touches[i];
				touchPositionList.Add(touch.position);
			}
		}

		return touchPositionList.ToArray();
	}
	
	protected void OnPointerDown()
	{
		Vector2[] touchPositions = GetTouchPositions();
		if (touchPositions.Length > 0)
		{
			m_PointerDownBasePosition = iPhoneScreen.TouchScreenPositionToBaseScreenPosition(touchPositions[0]);
			
			TouchEffectCreate(touchPositions[0]);
		}
		
		// A new press ends any drag effect still held, so at most one follows the finger.
		DragEffectDestroy();
	}
	
	protected void OnPointerUp()
	{
		DragEffectDestroy();
	}
	
	protected void OnPointerMove()
	{
		Vector2[] touchPositions = GetTouchPositions();
		foreach (Vector2 position in touchPositions)
		{
			Vector2 touchScreenPosition = iPhoneScreen.TouchScreenPositionToBaseScreenPosition(position);
			
			// Every finger is measured against the same base point, and when one moves at least
			// m_EffectAppearMoveDistance away, the base moves to that finger. For example, with a
			// threshold of 50, a finger 60 units away triggers creation, which does nothing if a
			// drag effect already exists. A threshold of 0 or less turns drag effects off.
			float dist = Vector2.Distance(m_PointerDownBasePosition, touchScreenPosition);
			if (m_EffectAppearMoveDistance > 0 && dist >= m_EffectAppearMoveDistance)
			{
				m_PointerDownBasePosition = touchScreenPosition;
				DragEffectCreate(position);
			}
			
		}
		
		if (touchPositions.Length > 0)
		{
			DragEffectUpdate(touchPositions[0]);
		}
	}
	
	protected void TouchEffectCreate(Vector2 touchPosition)
	{
		if (m_TouchEffectPrefab == null)
		{
			return;
		}
		
		GameObject effect = Instantiate(m_TouchEffectPrefab);
		
		effect.transform.SetParent(m_TouchEffectObjectRoot);
		
		Vector3 touchPos = touchPosition;
		touchPos.z = m_DefaultEffextZ;
		// With z set to m_DefaultEffextZ, ScreenToWorldPoint places the effect that distance in
		// front of the camera.
		Vector3 pos = m_Camera.ScreenToWorldPoint(touchPos);
		effect.transform.position = pos;
		
		Vector3 scale = effect.transform.localScale;
		scale.x *= iPhoneScreen.ScreenScale();
		scale.y *= iPhoneScreen.ScreenScale();
		scale.z *= iPhoneScreen.ScreenScale();
		effect.transform.localScale = scale;
		
		UITouchEffect touchEffect = effect.GetComponent<UITouchEffect>();
		if (touchEffect == null)
		{
			touchEffect = effect.AddComponent<UITouchEffect>();
		}
		touchEffect.Set(m_DefaultEffectLifeTime);
	}
	
	protected void DragEffectCreate(Vector2 touchPosition)
	{
		if (m_DragEffect != null)
		{
			return;
		}

		if (m_DragEffectPrefab == null)
		{
			return;
		}
		
		GameObject effect = Instantiate(m_DragEffectPrefab);
		
		effect.transform.SetParent(m_TouchEffectObjectRoot);
		
		Vector3 scale = effect.transform.localScale;
		scale.x *= iPhoneScreen.ScreenScale();
		scale.y *= iPhoneScreen.ScreenScale();
		effect.transform.localScale = scale;
		
		m_DragEffect = effect;
		
		UITouchEffect touchEffect = effect.GetComponent<UITouchEffect>();
		if (touchEffect == null)
		{
			touchEffect = effect.AddComponent<UITouchEffect>();
		}
		touchEffect.Set(EffectLoop);
		
		DragEffectUpdate(touchPosition);
	}

	protected void DragEffectDestroy()
	{
		if (m_DragEffect != null)
		{
			// The effect stops looping and destroys itself once its particles end. Dropping the
			// reference lets DragEffectCreate make a new one.
			m_DragEffect.GetComponent<UITouchEffect>().SetLoopEndKillMySelf();
			m_DragEffect = null;
		}
	}
	
	protected void DragEffectUpdate(Vector2 touchPosition)
	{
		if (m_DragEffect == null)
		{
			return;
		}
		
		Vector3 touchPos = touchPosition;
		touchPos.z = m_DefaultEffextZ;
		Vector3 pos = m_Camera.ScreenToWorldPoint(touchPos);
		m_DragEffect.transform.transform.position = pos;
	}
}
