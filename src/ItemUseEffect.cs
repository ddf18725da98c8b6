/*
 * Animates a flare effect from a start point to a target point in four phases. The flare first
 * sweeps clockwise around the start point on a growing radius. It then curves up to a point given
 * as a fraction of the effect canvas size, pauses, and drops between two more canvas-relative
 * points. Finally it moves to the target, where a hit effect spawns, a sound plays, and the whole
 * object destroys itself. Create instantiates the prefab and stores the two positions;
 * ExecuteUpdater runs the animation.
 */
using UnityEngine;
using System.Collections;

public class ItemUseEffect : MonoBehaviour, IGameSceneTask
{
	[SerializeField]
	GameObject				m_moveParticle;

	/// <summary>
	/// Both positions are set by Create in the UI-effect camera's world space with z = 0.
	/// </summary>
	Vector3 m_startPosition = new Vector3();
	Vector3 m_targetPosition = new Vector3();
	[SerializeField]
	float m_length;
	[SerializeField]
	float m_scale = 0.1f;
	[SerializeField]
	float m_scaleAdd = 2f;
	[SerializeField]
	float m_startLength = 20f;
	[SerializeField]
	float m_lengthMax = 80.0f;
	[SerializeField]
	float m_lengthAdd = 160.0f;
	[SerializeField]
	float m_startRot = -45f;
	[SerializeField]
	float m_endRot = 200f;
	[SerializeField]
	float m_nowRot;
	[SerializeField]
	float m_rotSpd = 500f;
	[SerializeField]
	Vector3 m_upTargetPos = new Vector3();
	[SerializeField]
	float m_upTime = 0.5f;
	[SerializeField]
	float m_nowLeap;
	[SerializeField]
	float m_waitTime = 0.1f;
	[SerializeField]
	Vector3 m_downStartPos = new Vector3();
	[SerializeField]
	Vector3 m_downTargetPos = new Vector3();
	[SerializeField]
	float m_downTime = 0.25f;


	void Start ()
	{
	
	}
	
	void Update ()
	{
	
	}

	/// <summary>
	/// Each phase advances by Time.deltaTime and yields once per frame.
	/// </summary>
	public IEnumerator ExecuteUpdater()
	{
		GameObject effectMove = null;
		GameObject effectSrc = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_itemuse_flara") as GameObject;
		if(effectSrc != null){
			effectMove = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(effectSrc, EffectUtility.GetGameEffectCanvasTransform());
			effectMove.transform.localPosition = m_startPosition;
			EffectUtility.SetLocalScale( effectMove, Vector3.one * m_scale );
		}

		

		//外へ
		m_nowRot = m_startRot;
		m_length = m_startLength;
		m_scale = 0.1f;

		//初期位置
		{
			// Angle is in degrees, with y negated; at -45° the direction is (0.707, 0.707), and
			// rising angles turn clockwise.
			Vector3 pos = new Vector3(Mathf.Cos(m_nowRot * Mathf.Deg2Rad), -Mathf.Sin(m_nowRot * Mathf.Deg2Rad), 0) * m_length;
			effectMove.transform.localPosition = m_startPosition + pos;
		}

		yield return null;
		
		// With the defaults (-45 to 200 at 500°/s), the sweep takes about 0.49s while the radius
		// grows by 160 per second up to 80.
		while(m_nowRot < m_endRot)
		{
			float time = Time.deltaTime;
			if( m_scale < 1.0f )
			{
				m_scale = Mathf.Min( m_scale + m_scaleAdd * time, 1.0f );
				EffectUtility.SetLocalScale( effectMove, Vector3.one * m_scale );
			}
			m_nowRot =Mathf.Min(m_nowRot + m_rotSpd* time ,m_endRot);
			m_length = Mathf.Min(m_length + m_lengthAdd* time,m_lengthMax);

			//位置を計算
			Vector3 pos = new Vector3(Mathf.Cos(m_nowRot * Mathf.Deg2Rad), -Mathf.Sin(m_nowRot * Mathf.Deg2Rad), 0) * m_length;
			effectMove.transform.localPosition = m_startPosition + pos;

			yield return null;
		}

		// 上空へ

		m_nowLeap= 0.0f;
		// Converts the duration into a per-second step, e.g. 0.5s gives 2, so the lerp reaches 1
		// in about 0.5s.
		float leapParam = 1.0f / m_upTime;
		Vector3 targetPos = Vector3.zero;

		Vector3 startPos = effectMove.transform.position;
		startPos.z = 0f;

		RectTransform canvas = EffectUtility.GetGameEffectCanvasRectTransform();
		if( canvas != null ){
			// m_upTargetPos is a fraction of the canvas size; (0.5, 0.5) on a 1000×600 canvas
			// gives (500, 300).
			targetPos = new Vector3(canvas.sizeDelta.x * m_upTargetPos.x,canvas.sizeDelta.y * m_upTargetPos.y,0.0f);
		}

		while(m_nowLeap<1.0f)
		{
			float z = effectMove.transform.localPosition.z;
			Vector3 pos = Vector3.Slerp(startPos,targetPos,m_nowLeap);
			pos.z = z;
			effectMove.transform.localPosition = pos;
			m_nowLeap+=  leapParam*Time.deltaTime;
			yield return null;
		}

		// 次の操作まで待つ
		m_nowLeap = m_waitTime;
		while(m_nowLeap>0.0f)
		{
			m_nowLeap-=Time.deltaTime;
			yield return null;
		}

		m_nowLeap= 0.0f;
		leapParam = 1.0f / m_downTime;

		startPos = new Vector3(canvas.sizeDelta.x * m_downStartPos.x,canvas.sizeDelta.y * m_downStartPos.y,0.0f);
		if( canvas != null ){
			targetPos = new Vector3(canvas.sizeDelta.x * m_downTargetPos.x,canvas.sizeDelta.y * m_downTargetPos.y,0.0f);
		}

		while(m_nowLeap<1.0f)
		{
			float z = effectMove.transform.localPosition.z;
			Vector3 pos = Vector3.Slerp(startPos,targetPos,m_nowLeap);
			pos.z = z;
			effectMove.transform.localPosition = pos;

			m_nowLeap+=  leapParam*Time.deltaTime;
			yield return null;
		}

		m_nowLeap= 0.0f;
		leapParam = 1.0f / m_downTime;
		startPos = effectMove.transform.localPosition;
		startPos.z = 0f;

		// The last leg ends at the stored target, then the position is set exactly there.
		targetPos = m_targetPosition;
		targetPos.z = 0.0f;

		while(m_nowLeap<1.0f)
		{
			
			float z = effectMove.transform.localPosition.z;
			Vector3 pos = Vector3.Slerp(startPos,targetPos,m_nowLeap);
			pos.z = z;
			effectMove.transform.localPosition = pos;
			m_nowLeap+=  leapParam*Time.deltaTime;
			yield return null;
		}
		effectMove.transform.position = m_targetPosition;
		if ( effectMove != null ) { EffectUtility.StopEffect( effectMove, true ); }

		// ヒットエフェクト
		effectSrc = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_itemuuse_bom") as GameObject;
		if(effectSrc != null){
			GameObject effectBomb= App.SingletonMonoBehaviour<EffectManager>.Instance.Create(effectSrc, EffectUtility.GetGameEffectCanvasTransform());
			effectBomb.transform.position = m_targetPosition;
		}
		App.SingletonMonoBehaviour<SoundControl.SoundManager>.Instance.SePlay("SE_item_set", false);

		// Destroys the object that owns this component once the sequence ends.
		Destroy(this.gameObject);

		yield return null;
	}

	/// <summary>
	/// Returns null when the prefab resource is missing. Nothing here starts ExecuteUpdater.
	/// </summary>
	public static ItemUseEffect Create(Vector3 startPos,Vector3 targetPos)
	{
		GameObject prefab =  App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "ItemUseEffect") as GameObject;
		
		if(prefab == null)
		{
			return null;
		}
		GameObject instPrefab = UnityEngine.Object.Instantiate(prefab);
		ItemUseEffect particle = instPrefab.GetComponent<ItemUseEffect>();

		Camera cameraUIEffect = GameCameraControllerUtil.GetUIEffectCamera();

		if( cameraUIEffect != null )
		{
			// Converts both screen positions to world space when the UI-effect camera exists;
			// otherwise they are stored as given.
			startPos = cameraUIEffect.ScreenToWorldPoint( startPos );
			startPos.z = 0.0f;
			targetPos = cameraUIEffect.ScreenToWorldPoint( targetPos );
			targetPos.z = 0.0f;
		}

		particle.m_targetPosition = targetPos;

		particle.m_startPosition = startPos;
		return particle;
	}
}
