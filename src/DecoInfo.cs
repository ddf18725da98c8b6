/*
 * Shows a harvest marker over a field-map decoration and lets the player collect from it.
 * Initialize picks the icon from the harvest item id and resets the marker to hidden at scale 0.
 * Each frame, Update looks up the decoration's data on the player's own map or on the other user's
 * map being viewed. It grows the marker to full size over 0.5 s while resources are available,
 * then registers it with the FieldMapController batch. It shrinks the marker again when the
 * resource runs out or the item changes. Harvest checks the holding cap, then either warns or
 * queues the harvest with DecoHarvestCastManager and opens the item-get dialog.
 */
using UnityEngine;

public class DecoInfo : MonoBehaviour {
	#region property
	/// <summary>
	/// Static, so it is shared by every marker: only one over-cap warning can be open at a time,
	/// and the dialog's close callback clears it.
	/// </summary>
	static bool m_IsOpenDialog = false;
	public tk2dSprite	IconSprite { get { return m_Icon; } }
	#endregion


	#region engine event
	// Use this for initialization
	void Start () {
		// 大きさは0.
		transform.localScale = new Vector3(0,0,1);
		
		//タッチしやすくするために当たり判定を1.5f倍する
		BoxCollider2D col = gameObject.GetComponent<BoxCollider2D>();
		if (col != null)
		{
			Vector2 size = col.size;
			size *= 1.5f;
			col.size = size;
		}
	}
	
	/// <summary>
	/// Returns true only when the marker is fully grown and its data now shows zero resource or a
	/// different harvest item, which is the same test Update uses to start hiding. It returns false
	/// while hidden, animating or when no data is found, and changes no state.
	/// </summary>
	public bool UpdateCheck()
	{
		Vector3 scale = transform.localScale;
		if (m_Disp && scale.x >= 1.0f)
		{
			//アイテムのリソースが取れなくなったかどうか
			UserDecopartsData decoData = null;
			// On the player's own map the data comes from UserDataManager; otherwise it comes from
			// the viewed user's data, which may be null and leave decoData null.
			if(App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
			{
				decoData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_UniqueId);
			}
			else
			{
				OtherUserData other = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
				if(other != null)
				{
					decoData = other.GetDecopartsData(m_UniqueId);
				}
			}
			if (decoData == null) { return false; }
			if (decoData.NowResource == 0 || m_ItemId != decoData.MasterData.HarvestItemId)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Runs four checks in order against the scale read once at the top, so a frame's checks all
	/// see the scale from before that frame's animation step. Nothing happens when the data lookup
	/// fails.
	/// </summary>
	void Update ()
	{		
		UserDecopartsData data = null;
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
		{
			data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_UniqueId);
		}
		else
		{
			OtherUserData other = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
			if(other != null)
			{
				data = other.GetDecopartsData(m_UniqueId);
			}
		}
		if(data != null)
		{	
			Vector3 scale = transform.localScale;
			// A show starts only from fully hidden. If the item changed, Initialize sets m_Disp
			// back to false, so growth begins on the next frame, when m_ItemId already matches.
			if (!m_Disp && scale.x <= 0.0f)
			{
				int nowResource = data.NowResource;
				if (nowResource != 0)
				{
					m_Disp = true;
					
					//リソースアイテムが変わっていたら初期化
					if(m_ItemId != data.MasterData.HarvestItemId)
					{
						Initialize(data);
					}
				}
			}

			if (m_Disp && scale.x >= 1.0f)
			{
				//アイテムのリソースが取れなくなったかどうか
				int nowResource = data.NowResource;
				if (nowResource == 0 || m_ItemId != data.MasterData.HarvestItemId)
				{
					m_Disp = false;
				}
			}
	
			// Grow step: m_Timer is clamped to 0..0.5 and the scale is m_Timer / 0.5, so after
			// 0.25 s the scale is 0.5.
			if (m_Disp && scale.x < 1.0f)
			{
				m_Timer += Time.deltaTime;
				m_Timer = Mathf.Clamp(m_Timer, 0f, 0.5f);
				float p = m_Timer / 0.5f;
				transform.localScale = new Vector3(p, p, 1);
				if (p >= 1.0f)
				{
					// Once full size is reached, the timer is set to 1.0 and the marker is
					// registered for batching. The shrink step's clamp pulls the timer back to
					// 0.5, so a shrink keeps scale 1 on its first frame and then takes the full
					// 0.5 s.
					m_Timer = 1.0f;
					SetBatchObjectActive(true);
				}
			}
	
			// Shrink step, the mirror of the grow step: the timer counts down to 0, where the
			// scale reaches 0 and a new show can start.
			if (!m_Disp && scale.x > 0.0f)
			{
				m_Timer -= Time.deltaTime;
				m_Timer = Mathf.Clamp(m_Timer, 0f, 0.5f);
				float p = m_Timer / 0.5f;
				transform.localScale = new Vector3(p, p, 1);
				if (p <= 0.0f)
				{
					m_Timer = 0.0f;
				}
			}
		}
	}
	#endregion

	#region public method
	//	初期化
	//	@param data リソースを含んでいるデータ
	public void Initialize(UserDecopartsData data)
	{
		if(data == null){ return; }

		m_UniqueId = data.UniqueId;
		
		// Coin, apple and gem use fixed sprites. For example, item 400123 uses "Crystal_400123",
		// and ids 800001–899999 use "Event_" plus the id. Ids 100011–199999 and 50000001–79999999
		// are only logged, and the icon keeps whatever sprite it had.
		switch(data.MasterData.HarvestItemId)
		{
		case MenuDefs.IdCoin:							//金
			m_Icon.SetSprite("Icon_gold");
			break;
		
		case MenuDefs.IdApple:							//リンゴ
			m_Icon.SetSprite("Icon_apple");
			break;
	
		case MenuDefs.IdGem:							//魔石
			m_Icon.SetSprite("Icon_coin");
			break;
	
		default:
			if ( data.MasterData.HarvestItemId >= 100011 && data.MasterData.HarvestItemId <= 199999 ) 
			{
				DebugCommon.Log("[??:DecoInfo] Harvest Request " + data.MasterData.HarvestItemId + " !");
			}
			else if( data.MasterData.HarvestItemId >= 400001 && data.MasterData.HarvestItemId <= 499999 )	// 欠片
			{
				m_Icon.SetSprite("Crystal_" + data.MasterData.HarvestItemId.ToString());
			}
			else if( data.MasterData.HarvestItemId >= 50000001 && data.MasterData.HarvestItemId <= 79999999 )	// わりと汎用
			{
				DebugCommon.Log("[??:DecoInfo] Harvest Request " + data.MasterData.HarvestItemId + " !");
			}
			else if( data.MasterData.HarvestItemId >= 800001 && data.MasterData.HarvestItemId <= 899999 )	// イベントアイテム
			{
				m_Icon.SetSprite("Event_" + data.MasterData.HarvestItemId.ToString());
			}
			break;
		}
		
		// Storing the item id lets Update detect a later item change; the marker starts hidden at
		// scale 0 and Update animates it in.
		m_ItemId = data.MasterData.HarvestItemId;
		m_Disp = false;

		transform.localScale = new Vector3(0,0,1);
		gameObject.SetActive(true);
	} 

	//	取得
	public void Harvest( bool cautionInfo = true , bool harvestSend = true , bool playSE = true)
	{		
		UserDecopartsData data = null;
		if(App.SingletonMonoBehaviour<GameSceneController>.Instance.IsNowMyMap)
		{
			data = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(m_UniqueId);
		}
		else
		{
			OtherUserData other = App.SingletonMonoBehaviour<GameSceneController>.Instance.GetNowUserData();
			if(other != null)
			{
				data = other.GetDecopartsData(m_UniqueId);

				// others fail safety
				if(other.IsFriend)
				{
					if( other.LastHarvestCount == 0 )
					{
						return;
					}
				}
			}
		}


		if(data != null)
		{
			// Nothing happens unless the decoration currently holds resource.
			if (data.NowResource > 0)
			{	
				// maxFlag stays true while within the cap. Each test adds the held amount, the
				// amount already queued in DecoHarvestCastManager and NowResource. For example,
				// 99,999,990 coins held, 5 queued and 10 available make 100,000,005, which is over
				// 99,999,999, so the harvest is blocked.
				bool maxFlag = true;
				//上限数を超えているかチェックする
				string name = string.Empty;
				switch(data.MasterData.HarvestItemId)
				{
				case MenuDefs.IdCoin:
					name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
					if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 99999999)
					{
						maxFlag = false;
					}
					break;
					
				case MenuDefs.IdApple:
					name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
					if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Apple + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_MaxApple)
					{
						maxFlag = false;
					}
					break;
					
				case MenuDefs.IdGem:
					name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100003);
					if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 9999999)
					{
						maxFlag = false;
					}
					break;
					
				default:
					if( data.MasterData.HarvestItemId >= 400001 && data.MasterData.HarvestItemId <= 499999 )	// 欠片(ID)
					{
						name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.MasterData.HarvestItemId);
						
						UserCrystalData cData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalData(data.MasterData.HarvestItemId);
						// When the player has no record for this crystal, no cap is checked.
						if(cData != null && cData.Num + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 999)
						{
							maxFlag = false;
						}
					}
					else if( data.MasterData.HarvestItemId >= 800001 && data.MasterData.HarvestItemId <= 899999 )	// イベントアイテム
					{
						name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CrystalName, data.MasterData.HarvestItemId);
						
						UserCrystalData cData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetCrystalData(data.MasterData.HarvestItemId);
						if(cData != null && cData.Num + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 999)
						{
							maxFlag = false;
						}
					}
					else if( data.MasterData.HarvestItemId >= 100011 && data.MasterData.HarvestItemId <= 199999 ) 
					{
						name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.BoarditemName, data.MasterData.HarvestItemId);
						
						UserBoardItemData cData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItem(data.MasterData.HarvestItemId);
						// Board items are capped at 99, lower than the 999 used for crystals and
						// event items.
						if(cData != null && cData.Num + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 99)
						{
							maxFlag = false;
						}
					}
					else if( data.MasterData.HarvestItemId >= 50000001 && data.MasterData.HarvestItemId <= 79999999 )	// わりと汎用
					{
						name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.DecoName,data.MasterData.HarvestItemId);
						
						UserDecopartsData[] cData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsDataListMasterID(data.MasterData.HarvestItemId);
						// For decoration parts, the held amount is the number of owned parts with
						// this master id, and the cap is checked only when at least one is owned.
						if(cData.Length > 0 && cData.Length + App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.GetQueueingItemCount(data.MasterData.HarvestItemId) + data.NowResource > 999)
						{
							maxFlag = false;
						}
					}
					break;
				}
				
				
				// An over-cap harvest opens the warning once and stops. With cautionInfo false,
				// the cap is ignored and the harvest goes ahead.
				if(cautionInfo && !maxFlag)
				{	
					if(!m_IsOpenDialog)
					{
						m_IsOpenDialog = true;
						
						MenuDialogDecide.OpenParameter dParam = new MenuDialogDecide.OpenParameter();
						dParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);

						//!< 所持上限を超えてしまう!
						string msg = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 901018);
						// The item name found above is formatted into the warning text.
						DialogParameter.OpenParameter param = new DialogParameter.OpenParameter(
							string.Empty,
							string.Format(msg, name),
							null,
							dParam
						);
						
						MenuDialogManager.OnDialogClose closeDlg = delegate(System.Object arg) {
							m_IsOpenDialog = false;
						};
						
						App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.SysDialogStart, closeDlg, param) ;
					}
					return;
				}
				
				ItemGetDialog.OpenParameter itemDParam = new ItemGetDialog.OpenParameter();
				// Evaluated when the dialog calls it. It converts the marker's local position plus
				// the field map's world position to screen space with z forced to 1, and returns
				// zero when there is no camera.
				itemDParam.TargetPos2DCallback = delegate()
				{
					GameCameraController cam = App.SingletonMonoBehaviour<GameCameraController>.Instance;
					Vector3 pos = Vector3.zero;
					if(cam != null)
					{
						pos = cam.GetWorld2Screen(transform.localPosition + App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position);
						pos.z = 1.0f;
					}
					
					return pos;
				};

				// With harvestSend false, nothing is queued, but the item-get dialog and sound
				// still play.
				if(harvestSend)
				{
					// サーバーに取得したことを通知
					App.SingletonMonoBehaviour<DecoHarvestCastManager>.Instance.AddQueue(m_UniqueId) ;
				}

				itemDParam.ItemId = data.MasterData.HarvestItemId;
				// The dialog shows HarvestResource, while the cap tests above use NowResource.
				itemDParam.ItemValue = data.HarvestResource;
				itemDParam.IsMissionManagerNotice = false;
				DialogParameter.OpenParameter param2 = new DialogParameter.OpenParameter(
						string.Empty,
						string.Empty,
						null,
						itemDParam
						);
				App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(MenuDialogId.ItemGet, null, param2, false) ;

				if(playSE)
				{
					SoundUtil.PlaySE("SE_pickup");
				}
			}
		}
	}
	
	//ポップアップマーク用のアイコンの座標を取得する
	private Vector2 GetScreenPos()
	{
		GameCameraController cam = App.SingletonMonoBehaviour<GameCameraController>.Instance;
		Vector2 pos = Vector2.zero;
		if(cam != null)
		{
			pos = cam.GetWorld2Screen(transform.localPosition + App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position);
		}
		return pos;
	}
	
	public void Remove()
	{
		// Removal goes through FieldMapController, which owns the batch registration.
		App.SingletonMonoBehaviour<FieldMapController>.Instance.DeleteDecoHarvestBatchObject(this);
	}

	public void SetBatchObjectActive(bool isActive)
	{
		// Registration is skipped when no FieldMapController instance exists.
		if(App.SingletonMonoBehaviour<FieldMapController>.Instance != null)
		{
			//	管理している当たり判定の登録
			if(isActive)
			{
				App.SingletonMonoBehaviour<FieldMapController>.Instance.AddDecoHarvestBatchObject(this);
			}
			else
			{
				App.SingletonMonoBehaviour<FieldMapController>.Instance.SubDecoHarvestBatchObject(this);
			}
		}
	}
	
	public BatchManager.BatchObject CreateBalloonObject()
	{
		// Copies the current sprite's mesh data with the marker's present position and scale, so a
		// half-grown marker yields a half-size batch object.
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		tk2dSpriteDefinition d = sprite.CurrentSprite;
		
		Vector3 pos = new Vector3(this.transform.localPosition.x , this.transform.localPosition.y , this.transform.localPosition.z);
		Vector3 scale = new Vector3(this.transform.localScale.x , this.transform.localScale.y , this.transform.localScale.z);
		
		return new BatchManager.BatchObject(
		d.positions,
		d.uvs,
		d.indices,
		d.material,
		pos,
		scale
		);
	}
	
	public BatchManager.BatchObject CreateIconObject()
	{
		tk2dSpriteDefinition d = m_Icon.CurrentSprite;
		
		// The icon is raised by its own local y offset, moved 0.5 toward negative z relative to
		// the marker, and drawn at 0.9 of the marker's scale.
		Vector3 pos = new Vector3(this.transform.localPosition.x , this.transform.localPosition.y + m_Icon.transform.localPosition.y , this.transform.localPosition.z - 0.5f);
		Vector3 scale = new Vector3(this.transform.localScale.x * 0.9f , this.transform.localScale.y* 0.9f  , this.transform.localScale.z);
		
		return new BatchManager.BatchObject(
		d.positions,
		d.uvs,
		d.indices,
		d.material,
		pos,
		scale
		);
	}
	#endregion

	#region private field
	/// <summary>
	/// Its sprite is chosen in Initialize and its geometry is read in CreateIconObject.
	/// </summary>
	[SerializeField]	private	tk2dSprite 		m_Icon;			///< 表示アイコン
	
	/// <summary>
	/// Key for every data lookup in Update, UpdateCheck and Harvest, and the id queued on harvest.
	/// </summary>
	int		m_UniqueId;			///< 対象ユニークID
	/// <summary>
	/// True while the marker should grow or stay shown; false drives the shrink.
	/// </summary>
	bool	m_Disp;				///< 表示開始か否か
	/// <summary>
	/// Ranges over 0..0.5 during animation and is briefly set to 1.0 when fully grown.
	/// </summary>
	float	m_Timer;			///< 表示アニメ用経過時間
	/// <summary>
	/// Compared with the data's harvest item id to detect a change of item.
	/// </summary>
	int		m_ItemId;			///< 表示アイテム
	#endregion

}
