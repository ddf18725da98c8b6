/*
 * Keeps a friend marker placed over a target that is identified by a user ID, using callbacks
 * assigned to the public fields before Open. Open copies those fields, fetches the
 * header-and-footer camera, and starts Flow, which instantiates the marker under m_HeadUpRoot and
 * places it once. After that, each Update checks the remove callback. While the target remains and
 * the game is in the Sugoroku phase, it moves the object to the target's screen position and
 * rescales it by the map camera size; outside that phase the marker instance is hidden.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendPosDisplay : MonoBehaviour
{
	[SerializeField] private GameObject m_FriendMark;			//表示用フレンドマークのオブジェクト
	[SerializeField] Transform m_FriendPosDisplayRoot;
	[SerializeField] Transform m_HeadUpRoot;			//オブジェクトの位置を作るボーンのトランスフォーム
	GameObject m_FriendMarkCache;
	Func<string , Vector3> m_TargetPos2DCallback = null;
	Func<string, bool> m_TargetRemoveCallback = null;
	Func<float> m_MapCameraSizeCallBack = null;	//カメラのサイズ取得用
	Camera m_HeaderAndFooterCamera;

	/// <summary>
	/// Once this becomes false it is never set back to true, so a removed marker stops positioning
	/// for good.
	/// </summary>
	private bool m_IsRemain = true;
	private string m_userID = string.Empty;		//画面もどってきたときにいるかどうかのIDチェック用

	/// <summary>
	/// Initialize copies the public callbacks and UserID into the private fields that UpdateRemove
	/// and UpdateDispPos use, so they must be set before Open.
	/// </summary>
	public Func<string, Vector3> TargetPos2DCallback;

	public Func<string, bool> TargetRemoveCallback;

	public Func<float> MapCameraSizeCallBack;

	public string UserID = string.Empty;


	void Update()
	{
		UpdateRemove();
		if(m_IsRemain == true && UpdateDispEnable())
		{
			UpdateDispPos();
			UpdateDispScale();
		}
	}


	protected void Initialize()
	{
		m_HeaderAndFooterCamera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera(MenuManager.CanvasType.HeaderAndFooter);

		m_TargetPos2DCallback = TargetPos2DCallback;
		m_TargetRemoveCallback = TargetRemoveCallback;
		m_MapCameraSizeCallBack = MapCameraSizeCallBack;

		m_userID = UserID;
	}


	public void Open()
	{
		Initialize();
		StartCoroutine(Flow());
	}

	public void Close()
	{
	}

	IEnumerator Flow()
	{
		Setup();

		UpdateRemove();
		if(m_IsRemain == true)
		{
			UpdateDispPos();
		}

		yield return null;
	}

	void Setup()
	{
		if(m_FriendMark == null || m_HeadUpRoot == null)
		{
			return;
		}

		m_FriendMarkCache = MenuUtility.CreateObject( m_FriendMark ,
												m_HeadUpRoot);

		Debug.Log("FriendMark Created!!  ID: " + m_userID);
	}

	void UpdateRemove()
	{
		if(m_TargetPos2DCallback == null)
		{
			Debug.Log ("not registed callback!");
			m_IsRemain = false;
		}
		else
		{
			if(m_TargetRemoveCallback(m_userID) == true)
			{
				Debug.Log("Remove Target!");
				m_IsRemain = false;
			}
		}
	}

	void UpdateDispPos()
	{
		if(m_TargetPos2DCallback == null ||
			m_HeaderAndFooterCamera == null)
		{
			return;
		}
		// The callback returns a screen position, which ScreenToWorldPoint turns into a world
		// position through the header camera.
		Vector3 targetPos2D = m_HeaderAndFooterCamera .ScreenToWorldPoint(m_TargetPos2DCallback(m_userID));
		targetPos2D.z = 0.0f;	//Headerに連動させるから、Footerとマップに巻き込まれないように。
        gameObject.transform.position = targetPos2D;
	}

	void UpdateDispScale()
	{
		if(m_MapCameraSizeCallBack == null ||
			m_FriendPosDisplayRoot == null)
		{
			return;
		}

		// Scale is the inverse of the camera size: size 2 gives 0.5 on x and y, and size 0.5 gives
		// 2, while z is left unchanged. A size of 0 is treated as 0.001, which gives 1000.
		float factor = MapCameraSizeCallBack();
		Vector3 changeScale = m_FriendPosDisplayRoot.localScale;
		if(factor != 0)
		{
			changeScale.x = 1.0f / factor;
			changeScale.y = 1.0f / factor;
		}
		else
		{
			//めちゃくちゃ大きくする。
			changeScale.x = 1.0f / 0.001f;
			changeScale.y = 1.0f / 0.001f;
		}
		m_FriendPosDisplayRoot.localScale = changeScale;
	}

	/// <summary>
	/// Changes the marker's active state only when it differs from the wanted state, and returns
	/// whether positioning should run this frame.
	/// </summary>
	bool UpdateDispEnable()
	{
		GameSceneController scene_controller = App.SingletonMonoBehaviour<GameSceneController>.Instance;
		if (scene_controller.currentPhase == GameSceneController.GamePhase.Sugoroku)
		{
			if(m_FriendMarkCache != null && m_FriendMarkCache.activeSelf == false)
			{
				m_FriendMarkCache.SetActive(true);
			}
			return true;
		}
		else
		{
			if(m_FriendMarkCache != null && m_FriendMarkCache.activeSelf == true)
			{
				m_FriendMarkCache.SetActive(false);
			}
			return false;
		}
	}
}
