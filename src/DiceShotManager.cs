/*
 * Runs a dice throw on the board: it builds one DiceController per requested value, spins them on
 * roll, throws them on shot, and gathers the landed values. OnRoll, OnShot and OnCancel do nothing
 * unless SetDiceWaitState(true) was called and dice exist. OnShot also starts a dice-use network
 * request. Once every die reports through OnDecideDice, AllDiceDestroyWait waits for that request,
 * then raises the decide event and removes the dice. Wait and roll effects and the looping roll
 * sound are created and torn down around these steps.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class DiceShotManager : App.SingletonMonoBehaviour<DiceShotManager>,ISugorokuDiceRequestHandler
{
	
	
	
	
	[SerializeField]
	private Object m_DiceObject;

	/// <summary>
	/// Dice of the current throw in creation order; an empty list blocks the input methods through
	/// DiceReady.
	/// </summary>
	private List<DiceController> m_DiceControllers = new List<DiceController>();

	/// <summary>
	/// Values in the order the dice finish, not by index; cleared on each shot.
	/// </summary>
	private List<int> m_Values = new List<int>();

	private Camera m_DiceCamera;

	private bool m_IsDiceWait;

	/// <summary>
	/// Layouts by dice count: entry 1 for two dice, entry 2 for three, entry 0 for any other count.
	/// </summary>
	[SerializeField]
	private DiceOffsetParam[] OffsetParams;

	/// <summary>
	/// Screen point that places both the manager in world space and the wait and roll effects.
	/// </summary>
	private Vector3 m_DiceDispPos2D = new Vector3(0, 0, 0);

	private GameObject m_effect;

	private GameObject m_rollEffect;

	private GameObject m_waitEffect;

	private SoundControl.SoundPlayer m_rollSE;

	/// <summary>
	/// Set by OnShot and OnCancel so that a RollDice still in its 0.1 s delay aborts instead of
	/// spinning after the throw or cancel.
	/// </summary>
	private bool m_rollBreak;

	/// <summary>
	/// Handle of the dice-use request; 0 means there is none to wait for.
	/// </summary>
	private int m_NWHandle;
	
	// 外部からサイコロの移動位置を設定できるように変更
	[SerializeField]
	public Vector3[] RollPositionParam = 
	{
		new Vector3(-3.75f,2.0f,0.0f),
		new Vector3(-6.75f,4.15f,0.0f),
		new Vector3(-12,9.5f,0.0f),
	};
	
	// サイコロの着地が外から設定できるように変更
	[SerializeField]
	public Vector3[] GroundRotationParam = 
	{
		new Vector3(315,0,0),
		new Vector3(90,0,0),
		new Vector3(315,175,180),
		new Vector3(0,175,180),
	};

	/// <summary>
	/// One duration per path phase, indexed 0..2: two bounces, then the landing slide, whose length
	/// also times the pose sweep.
	/// </summary>
	[SerializeField]
	public float[] GroundBoundTime = {0.4f,0.4f,0.5f};

	/// <summary>
	/// Extra arc height per phase on top of the rise to the target; all zero by default, so each
	/// arc peaks at the rise itself.
	/// </summary>
	[SerializeField]
	public float[] GroundBoundHeight = new float[3];

	private event System.Action<List<int>> OnCompleteCallback;

	bool DiceReady { get { return this.m_DiceControllers.Count > 0; } }

	public Vector3 DiceDispPos2D
	{
		get { return m_DiceDispPos2D; }
		set { this.m_DiceDispPos2D = value; }
	}

	public void InitializeDices(GameDefs.DiceType type, int[] diceValue)
	{
		this.AllDiceDestroy();

		// Two or more dice use the default model type, whatever type was passed.
		if (diceValue.Length >= 2)
		{
			type = GameDefs.DiceType.Default; 
		}


		GameObject obj;

		Camera sugorokuDiceCamera = GameObjectUtil.FindGameObjectComponentWithTag<Camera>("Camera", "Dice Camera");
		if (sugorokuDiceCamera != null)
		{
			// The dice offsets are local to this transform, so the whole group appears at the
			// screen point.
			transform.position = sugorokuDiceCamera.ScreenToWorldPoint(m_DiceDispPos2D);
		}

		DiceOffsetParam offsetParam = null;
		switch(diceValue.Length)
		{
		case 2:
			offsetParam = OffsetParams[1];
			break;
		case 3:
			offsetParam = OffsetParams[2];
			break;
		default:
			offsetParam = OffsetParams[0];
			break;
		}

		for (int i = 0; i < diceValue.Length; i++)
		{
			obj = GameObject.Instantiate(m_DiceObject) as GameObject;
			obj.transform.parent = this.transform;
			
			// An offset list shorter than the dice count puts the extra dice at the origin.
			Vector3 offset = (i < offsetParam.Offset.Length) ? offsetParam.Offset[i] : Vector3.zero;
			obj.transform.localPosition = offset;

			obj.transform.localRotation = Quaternion.identity;
			obj.transform.localScale = Vector3.one * offsetParam.Scale;
			
			
			DiceController controller = obj.GetComponent<DiceController>();

			// Later dice get a larger moveScale and so travel less; index i also sets each die's
			// start delay.
			float moveScale = offsetParam.posScale * i;
			controller.CreateDiceModel(type, diceValue[i], offset, moveScale,i);
			// 外部で設定ているパラメータをそのまま代入する
			controller.SeRotateParam(RollPositionParam, GroundRotationParam, GroundBoundTime, GroundBoundHeight);
			m_DiceControllers.Add(controller);
		}

		Debug.Log("InitializeDices!!");
		CreateWaitEffect();
	}
	
	public void OnRoll()
	{	
		if (!m_IsDiceWait)
		{
			return;
		}

		if (!DiceReady)
		{
			return;
		}

		m_rollBreak = false;

		DestroyWaitEffect();
		DestroyRollEffect();

		// The spin starts after the short delay in RollDice, so a shot or cancel right after this
		// can still stop it.
		StartCoroutine(this.RollDice());
	}

	private IEnumerator RollDice()
	{
		if (!m_IsDiceWait)
		{
			yield break;
		}

		yield return new WaitForSeconds(0.1f);

		// A set flag means OnShot or OnCancel ran during the wait; it is cleared and nothing
		// starts.
		if (m_rollBreak)
		{
			m_rollBreak = false;
			yield break;
		}

		m_rollBreak = false;

		// Any earlier roll sound is stopped and destroyed before the new looping one starts.
		DestroyRollSound();
		m_rollSE = App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_dice_roll", true);
		
		for (int i = 0; i < m_DiceControllers.Count; i++)
		{
			m_DiceControllers[i].OnRoll(45.0f);
		}

		DestroyRollEffect();

		
		GameObject srcEffect = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_Dicerolling") as GameObject;
		if (srcEffect != null)
		{
			m_rollEffect = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(
					srcEffect,
					EffectUtility.GetGameEffectCanvasRectTransform(),
					true
			);


			Camera effectCamera = GameCameraControllerUtil.GetUIEffectCamera();
			if (effectCamera != null)
			{
				// The effect sits at the dice screen point as seen by the UI effect camera, on the
				// UI effect layer.
				m_rollEffect.transform.position = effectCamera.ScreenToWorldPoint(m_DiceDispPos2D);
			}

			GameObjectUtil.SetLayerRecursive(m_rollEffect, LayerDefs.LayerUIEffect);
		}

	}


	
	public void OnShot()
	{
		
		if (!m_IsDiceWait)
		{
			return;
		}

		if (!DiceReady)
		{
			return;
		}

		m_rollBreak = true;

		m_Values.Clear();
		for (int i = 0; i < m_DiceControllers.Count; i++)
		{
			// Each die reports its landed value to OnDecideDice.
			m_DiceControllers[i].OnShot(OnDecideDice);
		}
		
		if (m_effect != null)
		{
			EffectUtility.StopEffect(m_effect);
			m_effect = null;
		}

		DestroyWaitEffect();
		DestroyRollEffect();

		// Tells the board controller's ISugorokuDiceEventShot handlers that the dice were thrown.
		ExecuteEvents.Execute<ISugorokuDiceEventShot>(App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.gameObject, null, (reciever, y) => reciever.OnShot());

		// ダイスを振った時にプレイヤーマーカーを非表示
		App.SingletonMonoBehaviour<GameMenuController>.Instance.SetActivePlayerMarker( false );
		
		SoundControl.SoundManager.Stop(m_rollSE);
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_dice_shot");

		// チュートリアルのタップを反映させる
		TutorialManager.CheckTapAndStopTutorial(TutorialDefs.TapTiming.ShotDice);

		// The handle is kept so AllDiceDestroyWait can hold back the decide event until this
		// request finishes.
		m_NWHandle = App.SingletonMonoBehaviour<NetworkManager>.Instance.Request(
				new NetworkRequestDiceUse(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld)
		);
	}
	
	public void OnCancel()
	{
		if (!m_IsDiceWait)
		{
			return;
		}

		if (!DiceReady)
		{
			return;
		}

		m_rollBreak = true;


		if (m_effect != null)
		{
			EffectUtility.StopEffect(m_effect);
			m_effect = null;
		}

		DestroyRollEffect();

		SoundControl.SoundManager.Stop(m_rollSE);

		// Cancel goes back to waiting, so the wait effect returns and the dice stop spinning.
		this.CreateWaitEffect();

		for (int i = 0; i < m_DiceControllers.Count; i++)
		{
			m_DiceControllers[i].OnCancel();
		}
	}

	public void SetItem(int masterID)
	{
	}
	
	private void OnDecideDice(int value)
	{
		if (!DiceReady)
		{
			return;
		}

		Debug.Log("OnDecideDice : " + value + "," + m_Values.Count + "," + m_DiceControllers.Count);
		
		this.m_Values.Add(value);
		// Only the report that brings the count up to the number of dice caches the values and
		// starts the wind-down; with two dice, the first call just stores its value.
		if (this.m_Values.Count == m_DiceControllers.Count)
		{
			App.SingletonMonoBehaviour<UserDataManager>.Instance.CacheDiceValues(m_Values.ToArray());
			StartCoroutine (AllDiceDestroyWait (0.5f));
		}
		
		if (m_effect != null)
		{
			EffectUtility.StopEffect(m_effect);
			m_effect = null;
		}

		DestroyWaitEffect();
	}

	public void OnDecide(List<int> values)
	{
	}
	
	public void OnDestroy()
	{
		OnDestroyDice();
	}
	
	public void OnDestroyDice()
	{
		AllDiceDestroy();

		if (m_effect != null)
		{
			Destroy(m_effect);
			m_effect = null;
		}
		
		if (m_waitEffect != null)
		{
			Destroy(m_waitEffect);
			m_waitEffect = null;
		}

		SoundControl.SoundManager.Stop(m_rollSE);
		
		m_rollBreak = false;
	}

	private void AllDiceDestroy()
	{
		// Returns at once when there are no dice.
		if (m_DiceControllers == null || m_DiceControllers.Count <= 0)
		{
			return;
		}
		
		for (int i = 0; i < m_DiceControllers.Count; i++)
		{
			Destroy(m_DiceControllers[i].gameObject);
		}
		
		m_DiceControllers.Clear();

		Debug.Log("AllDiceDestroy!!");

	}

	IEnumerator AllDiceDestroyWait(float waittime)
	{
		// Waits one frame, then the given seconds, before checking the request.
		yield return null;
		//移動分の待機
		while (waittime > 0) 
		{
			waittime -= Time.deltaTime;
			yield return null;
		}
		
		// With a request pending, the decide event waits until it completes.
		if (m_NWHandle != 0)
		{
			while (!App.SingletonMonoBehaviour<NetworkManager>.Instance.RequestIsDone(m_NWHandle))
			{
				yield return null;
			}
			m_NWHandle = 0;
		}
		
		// The handlers receive the m_Values list itself, and the dice are destroyed afterwards.
		ExecuteEvents.Execute<ISugorokuDiceEventDecide>(App.SingletonMonoBehaviour<GameSugorokuPartController>.Instance.gameObject, null, (reciever, y) => reciever.OnDecide(m_Values));
		// 全部をDestroy
		AllDiceDestroy();
	}

	public Vector3 GetDiceWorldPosition()
	{
		return this.transform.position;
	}

	public Vector3 GetDiceScreenPosition()
	{
		return this.m_DiceDispPos2D;
	}
	
	private void CreateWaitEffect()
	{
		// At most one wait effect exists at a time.
		if (m_waitEffect != null)
		{
			return;
		}

		// サイコロの残り回数が0の場合は、エフェクトを表示しない
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.NumMove <= 0)
		{
			return;
		}
		

		GameObject srcEffect = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_Dicewait") as GameObject;
		if (srcEffect != null)
		{
			m_waitEffect = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(
					srcEffect,
					EffectUtility.GetGameEffectCanvasRectTransform(),
					true
			);

			Camera effectCamera = GameCameraControllerUtil.GetUIEffectCamera();
			if (effectCamera != null)
			{
				m_waitEffect.transform.position = effectCamera.ScreenToWorldPoint(m_DiceDispPos2D);
			}

			GameObjectUtil.SetLayerRecursive(m_waitEffect, LayerDefs.LayerUIEffect);
		}
	}

	private void DestroyWaitEffect()
	{
		if (m_waitEffect != null)
		{
			Destroy(m_waitEffect);
			m_waitEffect = null;
		}
	}

	private void DestroyRollEffect()
	{
		if (m_rollEffect != null)
		{
			Destroy(m_rollEffect);
			m_rollEffect = null;
		}
	}

	private void DestroyRollSound()
	{
		if (m_rollSE != null) 
		{
			SoundControl.SoundManager.Stop(m_rollSE);
			Destroy(m_rollSE);
			m_rollSE = null;
		}
	}

	public void OnDrawOff()
	{
		if (m_DiceCamera == null)
		{
			// The camera is found once and cached; OnDrawOn re-enables it only after OnDrawOff has
			// found it.
			m_DiceCamera = GameObjectUtil.FindGameObjectComponentWithTag<Camera>("Camera", "Dice Camera");
		}

		if (m_DiceCamera != null)
		{
			m_DiceCamera.enabled = false;
		}

		if (m_waitEffect != null)
		{
			// Only a Renderer on the effect's root object is toggled, not those on its children.
			Renderer waitEffectRenderer = m_waitEffect.GetComponent<Renderer>();
			if (waitEffectRenderer != null)
			{
				waitEffectRenderer.enabled = false;
			}
		}

		if (m_effect != null)
		{
			Renderer foodEffectRenderer = m_effect.GetComponent<Renderer>();
			if (foodEffectRenderer != null)
			{
				foodEffectRenderer.enabled = false;
			}
		}
	}

	public void OnDrawOn()
	{
		if (m_DiceCamera != null)
		{
			m_DiceCamera.enabled = true;
		}

		if (m_waitEffect != null)
		{
			Renderer waitEffectRenderer = m_waitEffect.GetComponent<Renderer>();
			if (waitEffectRenderer != null)
			{
				waitEffectRenderer.enabled = true;
			}
		}

		if (m_effect != null)
		{
			Renderer foodEffectRenderer = m_effect.GetComponent<Renderer>();
			if (foodEffectRenderer != null)
			{
				foodEffectRenderer.enabled = true;
			}
		}
	}

	public void SetDiceWaitState(bool state)
	{
		// Opens or closes OnRoll, OnShot and OnCancel.
		m_IsDiceWait = state;
	}

	/// <summary>
	/// Layout for one dice count: local offsets by die index, a uniform scale, and the per-index
	/// step that shortens each later die's travel.
	/// </summary>
	[System.Serializable]
	public class DiceOffsetParam
	{
		public Vector3[] Offset;
		public float Scale;
		public float posScale;
	}
}
