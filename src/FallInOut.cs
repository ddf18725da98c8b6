/*
 * Slides the object vertically between a y taken from the top of the screen and its own local y.
 * InitializeIn starts it above the screen and drops it to where it was placed. InitializeOut moves
 * it from its current y up to that top y, then deactivates it. Movement is linear over totalTime.
 * With pause true, it waits until MoveStart, and MoveWait reports true until the move ends.
 */
using UnityEngine;

public class FallInOut : MonoBehaviour
{
	private enum Phase
	{
		Idle,
		In,
		Out,
	};

	private Phase m_Phase;
	private float m_TotalTime;
	private float m_Time;
	private float m_StartY;
	private float m_EndY;
	private bool m_Pause = true;

	void Start ()
	{

	}

	void Update ()
	{
		if( m_Pause == false )
		{
			// Shows the object only on the first running frame of an In move, before any time has
			// elapsed.
			if( m_Phase == Phase.In && m_Time == m_TotalTime )
			{
				this.gameObject.SetActive( true );
			}
			
			Vector3 pos = this.gameObject.transform.localPosition;
			
			m_Time -= Time.deltaTime;
			if( m_Time < 0.0f ){ m_Time = 0.0f; }
			
			// Linear interpolation by remaining time. Example: start 100, end 0, total 1s; after
			// 0.25s, m_Time is 0.75 and y is 75.
			pos.y = m_EndY + (( m_StartY - m_EndY ) * ( m_Time / m_TotalTime ));
			
			this.gameObject.transform.localPosition = pos;
			
			// Exact comparison works because m_Time is clamped to 0, which makes y equal m_EndY
			// exactly.
			if( pos.y == m_EndY )
			{
				if( m_Phase == Phase.Out )
				{
					this.gameObject.SetActive( false );
				}
				m_Phase = Phase.Idle;
				m_Pause = true;
			}
		}
	}

	public void InitializeIn( float totalTime, bool pause=true )
	{
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		// World y of the top screen edge, scaled by the camera's y scale; x and z come from the
		// object.
		Vector3 v = (Vector3)gameCameraController.GetScreen2World( new Vector2( 0, iPhoneScreen.CurrentScreenSizeY() * 0.5f * gameCameraController.transform.localScale.y ));
		Vector3 p = this.gameObject.transform.localPosition;
		v.x = p.x;
		v.z = p.z;
		m_EndY = p.y;
		m_StartY = v.y;
		this.gameObject.transform.localPosition = v;
		if( pause )
		{
			this.gameObject.SetActive( false );
		}
		m_TotalTime = totalTime;
		m_Time = m_TotalTime;
		m_Pause = pause;
		m_Phase = Phase.In;
	}
	
	public void InitializeOut( float totalTime, bool pause=true )
	{
		GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		Vector3 v = (Vector3)gameCameraController.GetScreen2World( new Vector2( 0, iPhoneScreen.CurrentScreenSizeY() * 0.5f * gameCameraController.transform.localScale.y ));
		Vector3 p = this.gameObject.transform.localPosition;
		m_EndY = v.y;
		m_StartY = p.y;
		this.gameObject.SetActive( true );
		m_TotalTime = totalTime;
		m_Time = m_TotalTime;
		m_Pause = pause;
		m_Phase = Phase.Out;
	}
	
	public void MoveStart()
	{
		// A paused In move hid the object, so it is shown here when the move starts.
		if( m_Phase == Phase.In && m_Pause )
		{
			this.gameObject.SetActive( true );
		}
		m_Pause = false;
	}

	public bool MoveWait()
	{
		if( m_Phase != Phase.Idle )
		{
			return true;
		}
		return false;
	}
}
