/*
 * Shows a floating value popup with an up or down effect that follows a screen point.
 * SetCustomParam stores the value and a position callback and picks the arrow by sign. Open
 * re-runs Initialize to fetch the dialog camera, then starts Flow. Flow refreshes the menu
 * display, writes the signed value, spawns the effect, plays the animation, then hides the
 * animator and closes the dialog. Update moves the popup and effect each frame, and closes the
 * dialog once the animator object is inactive.
 */
using UnityEngine;
using System.Collections;

public class FriendCrossDialog : MenuDialogBase 
{
	// コンポーネント
	[SerializeField] private Animator m_DialogAnimator;
	[SerializeField] private UnityEngine.UI.Text m_ValueText;
	[SerializeField] private GameObject m_UpArrowObject;
	[SerializeField] private GameObject m_DownArrowObject;
	
	// 引数
	private int m_ItemValue;
	
	
	// オブジェクトの位置.
	private System.Func<Vector3> m_TargetPos2DCallback = null;

	// パーティクルオブジェクト.
	GameObject	m_ParticleObject;

	/// <summary>
	/// Lifetime, in seconds, passed to the effect manager for the spawned particle.
	/// </summary>
	const float EffectPlayTime = 3.0f;
	
	// カメラ
	private	Camera	m_DialogCamera;

	// 周期更新
	void Update ()
	{
		// Flow deactivates this object after its animation, so this check closes the dialog on the
		// frame that follows.
		if (m_DialogAnimator != null && !m_DialogAnimator.gameObject.activeSelf)
		{
			App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog (this);
		}
		
		UpdateDispPos();
	}
	
	// 初期化.
	protected override void Initialize()
	{
		base.Initialize();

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

	// オープンパラメータ
	public class OpenParameter
	{
		public System.Func<Vector3> TargetPos2DCallback;
		public int ItemValue;
	}
	protected override void SetCustomParam (object arg)
	{
		base.SetCustomParam (arg);
		
		OpenParameter data = arg as OpenParameter;
		if (data == null) return;
		
		m_TargetPos2DCallback = data.TargetPos2DCallback;
		m_ItemValue = data.ItemValue;
		// Zero counts as an increase and shows the up arrow.
		if (m_ItemValue >= 0) {
			m_UpArrowObject.SetActive (true);
			m_DownArrowObject.SetActive (false);
		} else {
			m_UpArrowObject.SetActive (false);
			m_DownArrowObject.SetActive (true);
		}
		
	}

	// 演出フロー.
	private IEnumerator Flow()
	{
		SetItemValue();

		m_DialogAnimator.gameObject.SetActive(true);
		// Placed here for one frame before Setup; UpdateDispPos sets the world position whenever a
		// callback and camera are available.
		gameObject.transform.localPosition = new Vector3(-4000, 0, 0);
		yield return null;
		Setup();

		GameObject effectSrc = null;
		
		// EffectPrefab.
		if(m_ItemValue >= 0) {
			effectSrc = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_mas_Impact_UP") as GameObject;
		}
		else {
			effectSrc = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_mas_Impact_down") as GameObject;
		}
		
		// エフェクト生成.
		if( effectSrc != null )
		{
			m_ParticleObject = App.SingletonMonoBehaviour<EffectManager>.Instance.Create( effectSrc, EffectPlayTime, false );
		}
		
		UpdateDispPos();

		// The animation state is chosen by sign, as the effect prefab was, so zero uses the up
		// variant.
		int targetAnim = Animator.StringToHash("EF_charaheadUP_info");

		if(m_ItemValue < 0) {
			targetAnim = Animator.StringToHash("EF_charaheadUP_info_down");
		}

		yield return StartCoroutine(MenuUtility.PlayAnimation(m_DialogAnimator, targetAnim));
		m_DialogAnimator.gameObject.SetActive(false);

		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
	}

	private void Setup()
	{
		if(m_ValueText != null) {
			if(m_ItemValue >= 0) {
				// Positive values and zero get an explicit plus sign, for example "+5"; negative
				// values already carry their minus sign.
				m_ValueText.text = "+" + m_ItemValue;
			}
			else {
				m_ValueText.text = m_ItemValue.ToString();
			}
		}
	}

	private void SetItemValue()
	{
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
	}
	
	private void UpdateDispPos ()
	{
		if (null == m_TargetPos2DCallback || m_DialogCamera == null)	{
			return;
		}
		
		Vector3	worldPos = m_DialogCamera.ScreenToWorldPoint(m_TargetPos2DCallback());
		gameObject.transform.position = worldPos;
		
		// ちらわせるObjectの位置を更新.
		if( m_ParticleObject != null )
		{
			Vector3 num = m_TargetPos2DCallback();
			// Shifts the screen point so the origin is at the screen center before
			// GetScreen2World; for example, with a 1136x640 screen, (700, 400) becomes (132, 80).
			num.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
			num.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;
			
			
			Vector2 worldParticleNum = App.SingletonMonoBehaviour<GameCameraController>.Instance.GetScreen2World( num );
			// Assigning the Vector2 sets the particle's z position to 0.
			m_ParticleObject.transform.position = worldParticleNum;
		}
	}
}
