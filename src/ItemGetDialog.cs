/*
 * Shows a short animated popup for an item gain or loss, anchored over a screen point that a
 * callback supplies. Open runs Initialize to fetch the dialog camera and starts Flow. Flow first
 * credits the item to user data and mission counts, parks the dialog off screen for a frame, then
 * picks the icon, sound and text, spawns an up or down effect and plays one animator state. When
 * that state ends, Flow hides the animator and asks the dialog manager to close the dialog. Update
 * moves the popup onto the target every frame and also requests a close whenever the animator
 * object is inactive.
 */
using System.Collections;
using System;
using FenreTec;
using SoundControl;
using UnityEngine;
using UnityEngine.UI;

public class ItemGetDialog : MenuDialogBase
{
	private const float EffectPlayTime = 3f;

	[SerializeField]
	private Animator m_DialogAnimator;		//!< 演出用Animator.
	
	[SerializeField]
	private MultiImageSelector m_ItemSelecter;
	[SerializeField]
	private Text m_ValueText;
	/// <summary>
	/// This and the down arrow are toggled together in SetCustomParam, so exactly one shows: up for
	/// a value of zero or more, down for a negative value.
	/// </summary>
	[SerializeField]
    private GameObject m_UpArrowObject;
	[SerializeField]
    private GameObject m_DownArrowObject;
	
	private int m_ItemId;
	private int m_ItemValue;
	
	/// <summary>
	/// Null until a valid OpenParameter arrives; Setup and SetItemValue return early while it is
	/// null.
	/// </summary>
	private OpenParameter m_CustomParam;
	private Func<Vector3> m_TargetPos2DCallback;
	private GameObject m_ParticleObject;
	private Camera m_DialogCamera;

	/// <summary>
	/// When false, SetItemValue credits nothing and the dialog is display only.
	/// </summary>
	private bool m_IsMissionManagerNotice = true;

	private bool m_IsEkidenPointGet = false;
	
	private string m_CharacterIcon = string.Empty;

    //座標指定フラグ
    private bool m_IsPositionChangeFlag = false;
    private float m_IsPosChangeX = 0.0f;
    private float m_IsPosChangeY = 0.0f;

    /// <summary>
    /// Polls every frame: once the animator object has been deactivated the dialog asks to be
    /// closed, then the popup is moved to the current target.
    /// </summary>
    private void Update()
    {
        if (m_DialogAnimator != null && m_DialogAnimator.gameObject.activeSelf == false)
        {
            App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
        }

        UpdateDispPos();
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
	
	/// <summary>
	/// Resets m_CustomParam first, so an argument that is not an OpenParameter leaves it null while
	/// the other fields keep their earlier values. The offsets are copied only when the flag is
	/// set; otherwise UpdateDispPos ignores them anyway.
	/// </summary>
	protected override void SetCustomParam(object arg)
	{
		base.SetCustomParam(arg);
		
		//フィールド初期化.
		m_CustomParam = null;
		var param = arg as OpenParameter;
		if (param == null)
			return;

		m_TargetPos2DCallback = param.TargetPos2DCallback;
		m_ItemId = param.ItemId;
		m_ItemValue = param.ItemValue;
		m_IsMissionManagerNotice = param.IsMissionManagerNotice;
		m_IsEkidenPointGet = param.IsEkidenPointGet;
		m_CharacterIcon = param.CharacterIcon;
        m_IsPositionChangeFlag = param.IsPositionChangeFlag;
        if (m_IsPositionChangeFlag)
        {
            m_IsPosChangeX = param.IsPosChangeX;
            m_IsPosChangeY = param.IsPosChangeY;
        }
		
        if (m_ItemValue >= 0)
        {
            m_UpArrowObject.SetActive(true);
            m_DownArrowObject.SetActive(false);
        }
        else
        {
            m_UpArrowObject.SetActive(false);
            m_DownArrowObject.SetActive(true);
        }
        
		// 引数を格納.
		m_CustomParam = param;
	}
	
	private IEnumerator Flow()
	{
		SetItemValue();
		m_DialogAnimator.gameObject.SetActive(true);
		
		// 一旦遠くにおいてから位置を変える(余韻が残らないように)
		gameObject.transform.localPosition = new Vector3(-4000.0f, 0.0f, 0.0f);
		
		yield return null;
		
		Setup();
		
		// エフェクト再生
		GameObject prefab = null;
		// Gains, zero and happy-point rate-ups use the up effect; only a negative value without a
		// rate-up uses the down effect.
		if ( m_ItemValue >= 0 || m_CustomParam.DispHappyPointRateUp == true )
		{
				prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame,"EF_mas_Impact_UP") as GameObject;
		}
		else
		{
				prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame,"EF_mas_Impact_down") as GameObject;
		}
		
		if (prefab != null) {

			m_ParticleObject = App.SingletonMonoBehaviour<EffectManager>.Instance.Create(prefab, EffectPlayTime, false);
		}
		UpdateDispPos();
		
		//ステートをセットして演出再生.
		var stateHash = (Animator.StringToHash("EF_charaheadUP_info"));
		if (m_CustomParam.DispHappyPointRateUp == true)
		{
			stateHash = Animator.StringToHash("EF_HappyPointRateUp");
		}
		else if ( m_ItemValue < 0 ) {
		
			stateHash = Animator.StringToHash("EF_charaheadUP_info_down");
			
		}
		yield return StartCoroutine(  MenuUtility.PlayAnimation(m_DialogAnimator, stateHash) );

		m_DialogAnimator.gameObject.SetActive(false);

		// Dialog終了通知.
		App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
		
		yield break;
	}
	
	/// <summary>
	/// Chooses icon and sound from the item type, then applies overrides in order: a rate-up sets
	/// Icon_happy, and IsEkidenPointGet then replaces it with m_CharacterIcon, both with
	/// SE_get_coin. The sound plays even when no icon is applied.
	/// </summary>
	private void Setup()
	{
		if (m_CustomParam == null)
			return;

		string iconName = string.Empty;
		string seName = "SE_get_other";
		
		MenuDefs.ItemType type = MenuUtility.GetItemType(m_ItemId);
		switch(type)
		{
		case MenuDefs.ItemType.Coin:
			iconName = "Icon_gold";
			seName = "SE_get_coin";
			break;
		case MenuDefs.ItemType.Apple:
			iconName = "Icon_apple";
			seName = "SE_get_apple";
			break;
		case MenuDefs.ItemType.Gem:
			iconName = "Icon_coin";
			seName = "SE_get_diamond";
			break;
		case MenuDefs.ItemType.Stamina:
			iconName = "Icon_stamina";
			break;
		case MenuDefs.ItemType.BoardItem:
			iconName = MenuUtility.GetBoardItemImageName(m_ItemId);
			break;
		case MenuDefs.ItemType.Crystal:
			iconName = MenuUtility.GetCrystalImageName(m_ItemId);
			break;
		case MenuDefs.ItemType.EventPoint:
			iconName = MenuUtility.GetEventPointImageName(m_ItemId);
			break;
		default:
			iconName = "Icon_coin";
			break;
		}
		if(m_CustomParam.DispHappyPointRateUp == true)
		{
			iconName = "Icon_happy";
			seName = "SE_get_coin";
		}
		
		if(m_IsEkidenPointGet == true)
		{
			iconName = m_CharacterIcon;
			seName = "SE_get_coin";
		}
		
		App.SingletonMonoBehaviour<SoundManager>.Instance.SePlay(seName);
		
		if (iconName != string.Empty)
		{
			m_ItemSelecter.Apply(iconName);
		}

		if(m_ValueText != null)
		{
			// Zero and positive values get an explicit plus, e.g. 12 gives "+12" and 0 gives "+0";
			// negatives carry their own minus, so -3 gives "-3". A rate-up overwrites this with
			// the float multiplier, e.g. 1.5 gives "x1.5".
			if ( m_ItemValue >= 0 ) {
		
				m_ValueText.text = "+" + m_ItemValue;		
			
			} else {
				
				m_ValueText.text = "" + m_ItemValue;		
				
			}
			if (m_CustomParam.DispHappyPointRateUp == true)
			{
				m_ValueText.text = "x" + m_CustomParam.HappyPointRateUpValue;
			}
		}
	}
	
	/// <summary>
	/// Skipped when there is no parameter, notices are off, or only a rate-up is shown. Coin and
	/// Apple only feed the delayed mission count, Stamina only adds moves to the profile, and board
	/// items, crystals and event points go to inventory and are counted. Other types, Gem among
	/// them, reach the default branch. The data display is refreshed afterwards.
	/// </summary>
	private void SetItemValue()
	{
		if (m_CustomParam == null)
			return;
		
		if(m_IsMissionManagerNotice == false)
			return;
		if(m_CustomParam.DispHappyPointRateUp == true)
			return;
		
		MenuDefs.ItemType type = MenuUtility.GetItemType(m_ItemId);
		switch(type)
		{
		case MenuDefs.ItemType.Coin:
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get_Delay(MissionDefs.ItemType.Coin, 0, m_ItemValue);
			break;
		case MenuDefs.ItemType.Apple:
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get_Delay(MissionDefs.ItemType.Apple, 0, m_ItemValue);
			break;
		case MenuDefs.ItemType.Stamina:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddMoveNum(m_ItemValue);
			break;
		case MenuDefs.ItemType.BoardItem:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddBoardItem(m_ItemId, m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get_Delay(MissionDefs.ItemType.Board, m_ItemId, m_ItemValue);
			break;
		case MenuDefs.ItemType.Crystal:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddCrystalData(m_ItemId, m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get_Delay(MissionDefs.ItemType.Crystal, m_ItemId, m_ItemValue);
			break;
		case MenuDefs.ItemType.EventPoint:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.AddEventPointData(m_ItemId, m_ItemValue);
			App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Get_Delay(MissionDefs.ItemType.EventPoint, m_ItemId, m_ItemValue);
			break;
		default:
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.AddGem(0);
			break;
		}
		
		App.SingletonMonoBehaviour<GameMenuController>.Instance.UpdateDataDisplay();
	}

	/// <summary>
	/// Places the dialog with the dialog camera and the particle with the game camera. For the
	/// particle, the screen point is first shifted by half of CurrentScreenSizeX and
	/// CurrentScreenSizeY: with sizes 1136 and 640, target (800, 400) becomes (232, 80) before
	/// GetScreen2World.
	/// </summary>
	private void UpdateDispPos()
	{
		if (m_TargetPos2DCallback == null ||
		    m_DialogCamera == null)
			return;
		
		Vector3 pos = m_DialogCamera.ScreenToWorldPoint(m_TargetPos2DCallback());
        if (m_IsPositionChangeFlag)
        {
            pos = pos + new Vector3(m_IsPosChangeX, m_IsPosChangeY, 0.0f);
        }
		gameObject.transform.position = pos;
		
		if (m_ParticleObject != null)
		{
			Vector3 pos2 = m_TargetPos2DCallback();
			pos2.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
			pos2.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;
			Vector2 tmp = App.SingletonMonoBehaviour<GameCameraController>.Instance.GetScreen2World(pos2);
			m_ParticleObject.transform.position = tmp;
		}
	}
	
	public class OpenParameter
	{
		public Func<Vector3> TargetPos2DCallback;
		public int ItemId;
		public int ItemValue;
		public bool DispHappyPointRateUp = false;
		public float HappyPointRateUpValue = 1.0f;
		public bool IsMissionManagerNotice = true;
		public bool IsEkidenPointGet = false;
		public string CharacterIcon = string.Empty;
        public bool IsPositionChangeFlag = false;
        public float IsPosChangeX = 0.0f;
        public float IsPosChangeY = 0.0f;
	}
}
