/*
 * Animates one die: a spin while the roll is held, then, on shot, a delay, two parabolic bounces,
 * and a landing slide that flicks through preset poses. It ends by turning the model to its
 * decided face. CreateDiceModel must run first: it builds the model and sets the value, offset,
 * travel scale and delay, and SeRotateParam supplies the path arrays the bounce code indexes.
 * Update steps one IEnumerator by hand each frame, so OnRoll and OnShot replace the running
 * sequence instead of stacking. The final value returns through the callback given to OnShot.
 */
using UnityEngine;
using System.Collections;

public class DiceController : MonoBehaviour
{
	
	[SerializeField]private DiceObjectListAsset m_DiceModels;
	
	[SerializeField]private Transform m_DiceRoot;

	private DiceModelController m_Dice;

	private float m_Angle;

	/// <summary>
	/// Seconds into the current phase; SetDiceBoundParameter resets it to 0 for each phase.
	/// </summary>
	private float m_BoundsTime;
	private float m_BoundMaxTime;
	private Vector3 m_StartPosition;
	private Vector3 m_EndPosition;
	/// <summary>
	/// Seconds into the landing slide, measured against the last phase's duration in
	/// DiceGroundUpdate.
	/// </summary>
	private float m_GroundTime;
	private float m_BoundHeight;

	private bool m_LeftHand;

	private float m_timer;

	/// <summary>
	/// Rest position from the layout, added to every computed path position so each die moves
	/// relative to its own spot.
	/// </summary>
	private Vector3 m_Offset;

	/// <summary>
	/// Delay before the shot sequence, count * 0.1 s, so the die at index 2 waits 0.2 s and the
	/// dice land in turn.
	/// </summary>
	private float m_waitTime;

	private System.Action<int> OnCompleteCallBack;

	private System.Collections.IEnumerator m_Updater;

	public Vector3[] RollPositionParam;
	public Vector3[] GroundRotationParam;
	public float[] GroundBoundTime;
	public float[] GroundBoundHeight;

	private int m_DiceValue;

	private bool m_IsRoll;

	/// <summary>
	/// Travel multiplier set to 1 - moveScale; for example 0.2 gives 0.8, so that die covers 80% of
	/// the configured distances.
	/// </summary>
	private float m_moveScale = 1f;

	private float m_DiceRotateSpeed = 45.0f;

	public bool LeftHand
	{
		get { return m_LeftHand; }
		set { m_LeftHand = value; }
	}

	public int diceValue
	{
		get { return m_DiceValue; }
	}

	public GameObject diceObject
	{
		get { return m_Dice.gameObject; }
	}

	void Awake ()
	{
	}

	void Update ()
	{
		// Stepped here, not by StartCoroutine, with one MoveNext per frame; assigning m_Updater
		// abandons the old sequence.
		if(m_Updater != null)
		{
			if(! m_Updater.MoveNext())
			{
				m_Updater = null;
			}
		}
	}

	/// <summary>
	/// Loads start, end, duration and height for phase 0, 1 or 2. Each phase starts at the previous
	/// phase's target, and phase 0 starts at the origin. Phase 2 also zeroes the spin angle and
	/// feeds the landing slide. Any other count only resets the timer.
	/// </summary>
	private void SetDiceBoundParameter(int boundCount)
	{
		m_BoundsTime = 0;
		
		switch(boundCount)
		{
		case 0:
			m_DiceRotateSpeed = 45.0f;
				m_StartPosition = this.GetDicePosition(Vector3.zero);
				m_EndPosition = this.GetDicePosition(RollPositionParam[boundCount] * m_moveScale);
				m_BoundMaxTime = this.GroundBoundTime[boundCount];
				m_BoundHeight = this.GroundBoundHeight[boundCount];
				break;
		case 1:
			m_DiceRotateSpeed = 30.0f;
				m_StartPosition = this.m_EndPosition;
				m_EndPosition = this.GetDicePosition(RollPositionParam[boundCount] * m_moveScale);
				m_BoundMaxTime = this.GroundBoundTime[boundCount];
				m_BoundHeight = this.GroundBoundHeight[boundCount];
				break;
		case 2:
				m_Angle = 0;
				m_StartPosition = this.m_EndPosition;
				m_EndPosition = this.GetDicePosition(RollPositionParam[boundCount] * m_moveScale);
				m_BoundMaxTime = this.GroundBoundTime[boundCount];
				m_BoundHeight = this.GroundBoundHeight[boundCount];
				break;
		}
	}

	private IEnumerator UpdateRollDice(float rotateSpeed)
	{
		m_IsRoll = true;
		while(m_IsRoll)
		{
			// Speed is degrees per frame, not per second, so the spin rate follows the frame rate.
			this.DiceRollUpdate(rotateSpeed);
			yield return null;
		}

		yield return null;
	}

	private IEnumerator UpdateShotDice()
	{
		int boundCount = 0;

		while(m_waitTime>0)
		{
			m_waitTime -= Time.deltaTime;
			yield return null;
		}

		// Phases 0 and 1 are the bounces, each ending with the landing sound.
		while(boundCount<2)
		{
			SetDiceBoundParameter(boundCount);

			while(! this.DiceBoundPositionUpdate())
			{
				yield return null;
			}

			boundCount ++;

			App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_dice_land");
			yield return null;
		}
		
		
		// boundCount is 2 here, so the slide uses the third path entry and its duration; the
		// rotation is cleared so the poses start from a known state.
		m_GroundTime = 0;
		this.SetDiceBoundParameter(boundCount);
		this.transform.localRotation = Quaternion.Euler(Vector3.zero);

		while(!this.DiceGroundUpdate())
		{
			yield return null;
		}
		
		// The model child takes the face rotation while this transform goes back to identity, so
		// only the model decides the visible face.
		m_Dice.SetValue(m_DiceValue, true);
		this.transform.localRotation = Quaternion.identity;
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_dice_land");
		
		m_timer = 0.2f;
		
		while(m_timer > 0)
		{
			m_timer -= Time.deltaTime;
			yield return null;
		}
		
		if (this.OnCompleteCallBack != null)
		{
			this.OnCompleteCallBack(m_DiceValue);
		}

		yield return null;
	}

	/// <summary>
	/// ダイスを転がす
	/// </summary>
	/// <param name="mDiceRotateSpeed">転がすスピード</param>
	private void DiceRollUpdate(float mDiceRotateSpeed)
	{
		// Adding 360 before the modulo keeps the angle positive after subtracting; for example 10
		// - 45 + 360 = 325.
		m_Angle = (m_Angle - mDiceRotateSpeed + 360f) % 360f;
		this.transform.localRotation = Quaternion.AngleAxis(m_Angle, Vector3.right);
	}

	/// <summary>
	/// ダイスの移動を更新、バウンドの終了をboolで返す
	/// </summary>
	/// <returns>The bound position update.</returns>
	private bool DiceBoundPositionUpdate()
	{
		// Rotation を実行
		this.DiceRollUpdate(this.m_DiceRotateSpeed);
		
		//バウンドの高さを計算し、位置を変更する
		Vector3 move_position = this.CalcBound(m_BoundsTime, m_BoundHeight, m_StartPosition, m_EndPosition, m_BoundMaxTime);
		
		// Position is sampled with the time before this advance, and the phase ends once the
		// advanced time reaches the duration.
		m_BoundsTime += Time.deltaTime;
			
		//1.5倍まで拡大をする
		
		//ダイスの位置を更新
		this.transform.localPosition = move_position + m_Offset;
		
		
		// Grows the die toward 1.5x scale at 1 unit per second; the growth carries across both
		// bounces.
		float _n_scale = Mathf.MoveTowards(this.transform.localScale.x, 1.5f, 1.0f * Time.deltaTime);
		this.transform.localScale = Vector3.one * _n_scale;

		return (m_BoundsTime >= m_BoundMaxTime);
	}

	/// <summary>
	/// 着地時ののダイスの位置を計算する
	/// </summary>
	/// <returns>The ground position update.</returns>
	private bool DiceGroundUpdate()
	{
		// 時間を計算
		m_GroundTime += Time.deltaTime;
		float _n_csvMax = m_BoundMaxTime;
		// Normalised slide progress; the Lerp calls below clamp it at 1 once time passes the
		// duration.
		float _n_timeTmp = m_GroundTime / _n_csvMax;
		
		// 回転の計算をする。まず、下位値を計算して、それの計算で余りを抽出
		int _n_index = Mathf.FloorToInt(Mathf.Lerp(0,(GroundRotationParam.Length * 2) - 1, _n_timeTmp)) % GroundRotationParam.Length;
		Vector3 _v3_euler = GroundRotationParam[_n_index];
		this.transform.localRotation = Quaternion.Euler(_v3_euler);

		// 移動の計算をする。開始終了の間をそのまま計算する
		this.transform.localPosition = Vector3.Lerp(m_StartPosition, m_EndPosition, _n_timeTmp) + m_Offset;
		
		return (m_GroundTime >= _n_csvMax);
	}

	private Vector3 GetDicePosition(Vector3 pos)
	{
		if(m_LeftHand)
		{
			// Left-hand dice mirror the path horizontally.
			pos.x = - pos.x;
		}

		return pos;
	}

	/// <summary>
	/// Parabola that is 0 at both ends of the span and h at its middle; a is half the span, and x
	/// runs from -a to a. For s = 0 and e = 2, a = 1: at half time x = 0 gives h, and at the end x
	/// = 1 gives 0.
	/// </summary>
	private float CalcBound(float time, float h, float s, float e, float maxTime)
	{
		float a = (e - s) / 2f;
		float _n_bounds = h / (a * a);
		float x = Mathf.Lerp(-a,a, time / maxTime);
		float y = -_n_bounds * x * x + h;
		
		return y;
	}
	
	/// <summary>
	/// x moves linearly; y is the straight rise plus an arc whose peak is the rise plus h. With
	/// start.y 0, end.y 2 and h 0, y is 1 + 2 = 3 halfway and 2 at the end; z is always 0.
	/// </summary>
	private Vector3 CalcBound(float time, float h, Vector3 start, Vector3 end, float maxTime)
	{
		Vector3 ret = Vector3.zero;
		
		//x,zは移動をなめらかにさせます
		ret.x = Mathf.Lerp(start.x,end.x,time / maxTime);
		//yはバウンドの部分を再現します
		ret.y = Mathf.Lerp(start.y,end.y,time / maxTime) + CalcBound(time, end.y - start.y + h, start.y, end.y, maxTime);
		ret.z = 0;
		return ret;
	}

	private void OnSetParam(int value)
	{
		m_DiceValue = value;
	}

	public void OnRoll(float speed = 45.0f)
	{
		m_Updater = UpdateRollDice(speed);
	}

	public void OnShot(System.Action<int> onComplete)
	{
		m_IsRoll = false;
		OnCompleteCallBack = onComplete;
		m_Updater = UpdateShotDice();
	}

	public void OnCancel()
	{
		this.transform.localRotation = Quaternion.identity;
		m_IsRoll = false;
	}

	/// <summary>
	/// The arrays are stored by reference, so every die shares the manager's arrays and sees later
	/// edits to them.
	/// </summary>
	public void SeRotateParam(Vector3[] rollPosition,Vector3[] groundRotation,float[] groundBound,float[] boundHeight)
	{
		RollPositionParam = rollPosition;
		GroundRotationParam = groundRotation;
		GroundBoundTime = groundBound;
		GroundBoundHeight = boundHeight;
	}


	public void CreateDiceModel(GameDefs.DiceType type ,int value ,Vector3 offset ,float moveScale,int count)
	{
		GameObject obj = GameObject.Instantiate(m_DiceModels.GetDiceObject(type)) as GameObject;
		obj.transform.parent = m_DiceRoot;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale = Vector3.one;
		m_Dice = obj.GetComponent<DiceModelController>();
		if(m_Dice == null)
		{
			m_Dice =obj.AddComponent<DiceModelController>();
		}
		this.OnSetParam(value);
		m_Offset = offset;
		// The manager passes posScale * index as moveScale.
		m_moveScale = 1 - moveScale;
		m_waitTime = count * 0.1f;
	}
}
