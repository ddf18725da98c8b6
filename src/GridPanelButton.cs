/*
 * Manages one board square as a tappable button. It picks the square's sprite and GridEvent from
 * its master data, feeds the sprite mesh to a shared batch drawer, and shows reservation effects
 * while the square is a move target. InitializeGrid or InitializeNoPanelGrid must run first: they
 * create the collider, set the world position and batch drawer, and call InitializeButton, which
 * settles the displayed type. TemporaryChangeButton swaps the displayed type and event,
 * ResetButton restores them from master data, and HideButton and ShowButton drop and restore the
 * batch entry and event. Reserve, Mark, UnMark and Update share the reaction object's state, which
 * decides when its animation plays and when the object is destroyed.
 */
using UnityEngine;
using MasterData;

/// <summary>
/// グリッドボタン.
/// </summary>
public class GridPanelButton : MonoBehaviour
{
	/// <summary>
	/// エフェクトの種類.
	/// </summary>
	private enum EffectType
	{
		/// <summary>
		/// Values index m_EffectPrefab, so Circle takes the first prefab and Square the second.
		/// </summary>
		Circle = 0,
		Square = 1
	}

	[SerializeField] private tk2dSprite m_Sprite = null;
	/// <summary>
	/// Serialized, but both initializers overwrite it with the master data they are given.
	/// </summary>
	[SerializeField] private MasterData.MasterMapGridData m_Data = null;
	/// <summary>
	/// Position relative to the field map, as returned by FieldMapController.GetWorldPosition;
	/// screenPos adds the map's own transform position to it.
	/// </summary>
	private Vector3 m_WorldPos = Vector3.zero;
	private GridPanel m_Panel = null;
	private BoxCollider2D m_Collider = null;
	/// <summary>
	/// Stays null while the displayed type is Magenta, because no event is created for that type.
	/// </summary>
	private GridEvent m_Event = null;
	private bool m_IsReserve = false;

	/// <summary>
	/// Type currently shown, which can differ from m_Data.type after a finished route turns the
	/// square Magenta or after TemporaryChangeButton; ResetButton compares the two to decide
	/// whether anything needs restoring.
	/// </summary>
	private GridType m_DispType = GridType.Invalid;

	private bool m_IsShow = false;

	/// <summary>
	/// Reservation effect made by Reserve(true) from the prefab chosen by m_EffectType, and
	/// destroyed by Reserve(false) or when the effect shape changes.
	/// </summary>
	private GameObject m_EffectObj = null;
	[SerializeField] private GameObject[] m_EffectPrefab = null;

	private EffectType m_EffectType = EffectType.Circle;

	/// <summary>
	/// Sprite showing the square's type while it is reserved; it outlives the reservation long
	/// enough to play the arrival animation.
	/// </summary>
	private GameObject m_ReactionObj = null;
	[SerializeField] private GameObject m_ReactionPrefab = null;
	/// <summary>
	/// Set once the arrival animation has started; Update destroys m_ReactionObj when that
	/// animation's normalized time reaches 1.
	/// </summary>
	private bool m_ReactionDead = false;

	/// <summary>
	/// While set, Reserve(false) leaves the reaction alive and Update watches for the local player
	/// to reach this square.
	/// </summary>
	private bool m_Mark = false;

	BatchManager.BatchMeshRendererDrawer m_BatchDrawer = null;

	private BatchManager.BatchObject m_BatchObject = null;

	/// <summary>
	/// イベントを取得.
	/// </summary>
	public GridEvent gridEvent
	{
		get { return m_Event; }
	}

	/// <summary>
	/// 予約中か取得.
	/// </summary>
	public bool isReserve
	{
		get { return m_IsReserve; }
	}

	/// <summary>
	/// 表示中か取得.
	/// </summary>
	public bool isShow
	{
		get { return m_IsShow; }
	}

	/// <summary>
	/// 擬態で表示しているグリッドを取得.
	/// </summary>
	public GridType gridType
	{
		get { return m_DispType; }
	}

	/// <summary>
	/// スクリーン座標.
	/// </summary>
	public Vector3 screenPos
	{
		get
		{
			// The map-relative position is shifted by the map's transform, turned into screen
			// space by GameCameraController, and given z = 1 so callers always get the same depth.
			Vector3 result = App.SingletonMonoBehaviour<GameCameraController>.Instance.GetWorld2Screen(
				m_WorldPos + App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position);
			result.z = 1.0f;
			return result;
		}
	}

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake()
	{
	}

	/// <summary>
	/// グリッドデータ.
	/// </summary>
	public MasterData.MasterMapGridData Data
	{
		get { return m_Data; }
	}

	/// <summary>
	/// パネルデータ.
	/// </summary>
	public GridPanel Panel
	{
		get { return m_Panel; }
	}

	/// <summary>
	/// 予約マス表示オンオフ.
	/// </summary>
	public void Reserve(bool flg)
	{
		// The flag is stored first. Then, for every type except Station, Itemshop and CheckPoint,
		// whose colliders InitializeButton keeps enabled, the collider follows flg, so only
		// reserved squares receive taps.
		m_IsReserve = flg;

		// 駅と街はタップされない.
		if (m_Data.type != GridType.Station && m_Data.type != GridType.Itemshop && m_Data.type != GridType.CheckPoint)
		{
			// コライダーをオン.
			if (flg)
			{
				m_Collider.enabled = true;
			}
			// コライダーをオフ.
			else
			{
				m_Collider.enabled = false;
			}
		}

		// 移動先.
		if (flg)
		{
			// The effect and reaction are created only when no effect exists, so repeated
			// Reserve(true) calls do not stack objects.
			if (m_EffectObj == null)
			{
				m_EffectObj = GameObject.Instantiate(m_EffectPrefab[(int)m_EffectType]);

				if (m_EffectObj != null)
				{
					m_EffectObj.transform.parent = this.transform;

					Vector3 localPos = Vector3.zero;
					// The effect sits at local z -1 and the reaction at 0.4, which puts them at
					// different depths over the square.
					localPos.z = -1.0f;
					m_EffectObj.transform.localPosition = localPos;
					m_EffectObj.transform.localScale = Vector3.one;
				}

				m_ReactionObj = GameObject.Instantiate(m_ReactionPrefab);

				if (m_ReactionObj != null)
				{
					m_ReactionDead = false;

					m_ReactionObj.transform.parent = this.transform;

					Vector3 localPos = Vector3.zero;
					localPos.z = 0.4f;
					m_ReactionObj.transform.localPosition = localPos;
					m_ReactionObj.transform.localScale = Vector3.one;

					tk2dSprite sp = m_ReactionObj.GetComponent<tk2dSprite>();

					// The reaction sprite follows m_DispType rather than the master type, so a
					// temporarily changed square shows its changed type; types without a case keep
					// the prefab's sprite.
					switch (m_DispType)
					{
					case GridType.Station:	// 駅.
						sp.SetSprite("MS006_city");
						break;
					case GridType.Red:		// 赤.
						sp.SetSprite("MS003_red");
						break;
					case GridType.Blue:		// 青.
						sp.SetSprite("MS002_blue");
						break;
					case GridType.Lucky:	// ラッキー.
						sp.SetSprite("MS004_lucky");
						break;
					case GridType.Itemshop:	// ショップ.
						sp.SetSprite("MS005_item");
						break;
					case GridType.Magenta:	// 足し算.
						sp.SetSprite("MS001_white");
						break;
					case GridType.Petit:	// プチ.
						sp.SetSprite("MS008_petit");
						break;
					case GridType.CheckPoint:
						sp.SetSprite("MS011_checkP");
						break;
					}
				}
			}
		}
		else
		{
			if (m_EffectObj != null)
			{
				GameObject.Destroy(m_EffectObj);
			}

			// A marked reaction is kept. Otherwise the arrival animation starts and Update removes
			// the object once it ends, and the m_ReactionDead check stops that animation from
			// being restarted.
			if ((m_ReactionObj != null) && !m_ReactionDead && !m_Mark)
			{
				m_ReactionDead = true;

				Animator anim = m_ReactionObj.GetComponent<Animator>();
				anim.Play("arriveing_point", 0, 0.0f);
			}
		}
	}

	/// <summary>
	/// マークオン.
	/// </summary>
	public void Mark()
	{
		// Without a reaction object there is nothing to mark, so m_Mark stays unchanged.
		if (m_ReactionObj == null)
		{
			return;
		}

		m_Mark = true;

		Animator anim = m_ReactionObj.GetComponent<Animator>();
		anim.Play("select_point", 0, 0.0f);
	}

	/// <summary>
	/// マークオフ.
	/// </summary>
	public void UnMark()
	{
		if (m_ReactionObj == null)
		{
			return;
		}

		// Setting m_ReactionDead hands the object to Update, which destroys it when the arrival
		// animation ends.
		m_ReactionDead = true;

		Animator anim = m_ReactionObj.GetComponent<Animator>();
		anim.Play("arriveing_point", 0, 0.0f);

		m_Mark = false;
	}

	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update()
	{
		if (m_Mark)
		{
			// Each frame while marked, the player piece found through GameObjectUtil is compared
			// with this square's grid position. When both x and y match, the arrival animation
			// plays and the mark is cleared.
			GameObject playerObj = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");

			PlayerPiece player = playerObj.GetComponent<PlayerPiece>();

			if (player.Position.x == m_Data.pos.x)
			{
				if (player.Position.y == m_Data.pos.y)
				{
					m_ReactionDead = true;

					Animator anim = m_ReactionObj.GetComponent<Animator>();
					anim.Play("arriveing_point", 0, 0.0f);

					m_Mark = false;
				}
			}
		}
		else
		{
			if ((m_ReactionObj != null) && (m_ReactionDead))
			{

				Animator anim = m_ReactionObj.GetComponent<Animator>();
				if (anim != null)
				{
					
					// normalizedTime reaches 1 at the end of the current state's first pass, so
					// the object is destroyed only after the arrival animation has played through.
					if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1.0f)
					{
						Destroy(m_ReactionObj);
						m_ReactionObj = null;
					}
				}

			}
		}
	}

	/// <summary>
	/// グリッドの初期化.
	/// </summary>
	public void InitializeGrid(MasterData.MasterMapGridData gridData, GridPanel panelData, BatchManager.BatchMeshRendererDrawer batchDrawer)
	{
		// Each call adds a new BoxCollider2D, so this is meant to run once per button. endState
		// comes from whether the board's user data marks this square's route as finished.
		m_Data = gridData;

		m_WorldPos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(m_Data.pos.x, m_Data.pos.y, 0);

		m_Panel = panelData;

		// Tripling the default collider size widens the tap area; the collider starts disabled
		// until the square type or a reservation enables it.
		m_Collider = this.gameObject.AddComponent<BoxCollider2D>();

		Vector2 t_colliderSize = m_Collider.size; // 当たり判定を大きくするために取得.
		t_colliderSize *= 3.0f;	// 当たり判定を大きくする.
		m_Collider.size = t_colliderSize; // 当たり判定を大きくする.

		m_Collider.enabled = false;

		m_DispType = m_Data.type;

		m_Event = null;

		m_BatchDrawer = batchDrawer;

		m_Mark = false;

		// ボタンの初期化.
		InitializeButton(
			m_Data.pos.x,
			m_Data.pos.y,
			m_Data.type,
			App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsEventEndRouteData(m_Data.routeId),
			m_Data.eventParamId,
			m_Data.eventParamValue);
	}

	/// <summary>
	/// Index変数を持っていないデータで生成する場合.
	/// </summary>
	public void InitializeNoPanelGrid(MasterData.MasterMapGridData gridData, BatchManager.BatchMeshRendererDrawer batchDrawer)
	{
		m_Data = gridData;

		m_WorldPos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(m_Data.pos.x, m_Data.pos.y, 0);

		// Without panel data, Panel returns null and endState is fixed to true, so Red, Blue,
		// Lucky and Petit squares always appear as white Magenta squares with no event.
		m_Panel = null;

		m_Collider = this.gameObject.AddComponent<BoxCollider2D>();

		Vector2 t_colliderSize = m_Collider.size; // 当たり判定を大きくするために取得.
		t_colliderSize *= 3.0f;	// 当たり判定を大きくする.
		m_Collider.size = t_colliderSize; // 当たり判定を大きくする.

		m_Collider.enabled = false;

		m_DispType = m_Data.type;

		m_Event = null;

		m_BatchDrawer = batchDrawer;

		m_Mark = false;


		// ボタンの初期化.
		InitializeButton(
			m_Data.pos.x,
			m_Data.pos.y,
			m_Data.type,
			true,
			m_Data.eventParamId,
			m_Data.eventParamValue);
	}

	/// <summary>
	/// ボタンの初期化.
	/// </summary>
	private void InitializeButton(int x, int y, GridType eventType, bool endState, int paramId, int palamValue)
	{
		// 反転フラグをリセット.
		m_Sprite.FlipY = false;
		m_Sprite.FlipX = false;

		// Circle is the default; only Station switches the effect to Square.
		m_EffectType = EffectType.Circle;

		// 描画用スプライトの変更		
		switch (eventType)
		{
		case GridType.Station:	// 駅.
			m_Sprite.SetSprite("MS006_city");
			m_Collider.enabled = true;	// マスをタップできるようにする.

			m_EffectType = EffectType.Square;

			// Station squares also register a name plate with InfoPlateController.
			App.SingletonMonoBehaviour<InfoPlateController>.Instance.AddNamePlate(this);

			break;
		case GridType.Red:		// 赤.
			// On a finished route, Red, Blue, Lucky and Petit squares are drawn white and treated
			// as Magenta. For example, a Red square gets sprite MS001_white, m_DispType Magenta
			// and no GridEvent.
			if (endState)
			{
				m_Sprite.SetSprite("MS001_white");
				eventType = GridType.Magenta;
			}
			else
			{
				m_Sprite.SetSprite("MS003_red");
			}
			break;
		case GridType.Blue:		// 青.
			if (endState)
			{
				m_Sprite.SetSprite("MS001_white");
				eventType = GridType.Magenta;
			}
			else
			{
				m_Sprite.SetSprite("MS002_blue");
			}
			break;
		case GridType.Lucky:	// ラッキー.
			if (endState)
			{
				m_Sprite.SetSprite("MS001_white");
				eventType = GridType.Magenta;
			}
			else
			{
				m_Sprite.SetSprite("MS004_lucky");
			}
			break;
		case GridType.Itemshop:	// ショップ.
			m_Sprite.SetSprite("MS005_item");
			m_Collider.enabled = true;	// マスをタップできるようにする.
			break;
		case GridType.Magenta:	// 足し算.
			m_Sprite.SetSprite("MS001_white");
			break;
		case GridType.Petit:	// プチ.
			if (endState)
			{
				m_Sprite.SetSprite("MS001_white");
				eventType = GridType.Magenta;
			}
			else
			{
				m_Sprite.SetSprite("MS008_petit");
			}
			break;
		case GridType.RecycleC:		// チャレンジ.
			m_Sprite.SetSprite("DCP50000006");
			m_Collider.enabled = true;
			break;

		case GridType.CheckPoint:
			m_Sprite.SetSprite("MS011_checkP");
			m_Collider.enabled = true;
			eventType = GridType.CheckPoint;
			break;

		case GridType.MapChange:
			// パラメータによって表示するスプライトを切り替える.
			if (paramId == 2){
				m_Sprite.SetSprite("DCP50000015R");
			}else{
				m_Sprite.SetSprite("DCP50000015");
			}
			m_Collider.enabled = true;
			break;
		}

		// 現在のタイプを保存しておく.
		m_DispType = eventType;

		// 一時的に指定したマスを作る場合.
		MasterData.MasterMapGridData gridData = m_Data;
		// When the displayed type differs from the master type, a new MasterMapGridData built only
		// from type and position goes to the event, so the event sees the displayed type.
		if (m_Data.type != eventType)
		{
			gridData = new MasterData.MasterMapGridData(eventType, x, y);
		}

		// イベントはステートを渡す.
		if (eventType != GridType.Magenta)
		{
			m_Event = GridEvent.CreateGridEvent(this.gameObject, gridData);
			
		}

		// スプライトの位置を設定.
		InitializePosition(x, y);
	}

	/// <summary>
	/// スプライトの位置を設定.
	/// </summary>
	private void InitializePosition(int x, int y)
	{
		// 座標の取得.
		Vector2 pos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(x, y, 0);

		// 座標の反映.
		this.transform.localPosition = new Vector3(pos.x, pos.y, pos.y * 5.0f);

		// The batch mesh comes from whichever sprite definition is set now, so this must run after
		// SetSprite.
		tk2dSpriteDefinition def = m_Sprite.CurrentSprite;
		
		Vector3 flipVect = Vector3.one;
		if (m_Sprite.FlipX) flipVect.x = -1.0f;
		if (m_Sprite.FlipY) flipVect.y = -1.0f;

		// Any earlier batch object is removed first, so running again after a type change replaces
		// the mesh instead of adding a second one.
		if (m_BatchObject != null)
		{
			m_BatchDrawer.RemoveBatch(m_BatchObject, false);
		}
		m_BatchObject = null;

		// バッチに追加.
		m_BatchObject = new BatchManager.BatchObject(
			def.positions,
			def.uvs,
			def.indices,
			def.material,
			new Vector3(pos.x, pos.y, (pos.y + 0.4f) * 5.0f),
			flipVect);
		// The button transform uses z = y*5 and the batch mesh (y+0.4)*5. For y = 2 that gives 10
		// and 12, so the mesh sits 2 units further along z.
		m_BatchDrawer.AddBatch(m_BatchObject, false);
	}

	/// <summary>
	/// 一時的に任意のボタンイベントに書き換える.
	/// </summary>
	public void TemporaryChangeButton(GridType eventType)
	{
		// 足し算はひっくり返さない.
		if (m_DispType == GridType.Magenta)
		{
			// Squares shown as Magenta, including those on finished routes, are never changed
			// temporarily.
			return;
		}

		for (GridType type = GridType.Station; type <= GridType.CheckPoint; ++type)
		{
			GridEvent ev = this.gameObject.GetComponent<GridEvent>();
			if (ev != null)
			{
				Destroy(ev);
			}
		}

		m_Event = null;

		EffectType newEffectType = EffectType.Circle;

		// 一時的に指定したマスを作る場合.
		MasterData.MasterMapGridData gridData = new MasterData.MasterMapGridData(eventType, m_Data.pos.x, m_Data.pos.y);

		// スプライトを子の色にする.
		switch (eventType)
		{
		case GridType.Station:	// 駅.
			m_Sprite.SetSprite("MS006_city");

			newEffectType = EffectType.Square;
			break;

		case GridType.Red:		// 赤.
			m_Sprite.SetSprite("MS003_red");
			// A temporary Red square gets a random red roulette entry; integer Random.Range
			// excludes its upper bound, so any index from 0 to ids.Length-1 can be chosen.
			int[] ids = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetRedRouletteDataIndexList();

			gridData.eventParamId = ids[Random.Range(0, ids.Length)];

			break;

		case GridType.Blue:		// 青.
			m_Sprite.SetSprite("MS002_blue");
			break;

		case GridType.Lucky:	// ラッキー.
			m_Sprite.SetSprite("MS004_lucky");
			break;

		case GridType.Itemshop:	// ショップ.
			m_Sprite.SetSprite("MS005_item");
			m_Collider.enabled = true;	// マスをタップできるようにする.
			break;

		case GridType.Magenta:	// 足し算.
			m_Sprite.SetSprite("MS001_white");
			break;

		case GridType.Petit:	// プチ.
			m_Sprite.SetSprite("MS008_petit");
			break;

		case GridType.CheckPoint:
			m_Sprite.SetSprite("MS011_checkP");
			m_Collider.enabled = true;
			break;
		}

		// 現在のタイプを保存しておく.
		m_DispType = eventType;

		// イベントはステートを渡す.
		if (eventType != GridType.Magenta)
		{
			m_Event = GridEvent.CreateGridEvent(this.gameObject, gridData);
		}

		// When the effect shape changes, the existing effect is destroyed so that a later
		// Reserve(true) can build it from the matching prefab.
		if (m_EffectType != newEffectType)
		{
			m_EffectType = newEffectType;

			if (m_EffectObj != null)
			{
				Destroy(m_EffectObj);
			}
		}

		// スプライトの位置を設定.
		InitializePosition(m_Data.pos.x, m_Data.pos.y);
	}

	/// <summary>
	/// ボタンを戻す.
	/// </summary>
	public void ResetButton()
	{
		// 変えてなかったらリセットしない.
		if (m_DispType == m_Data.type)
		{
			// Nothing is restored when the displayed type already matches the master type.
			return;
		}

		for (GridType type = GridType.Station; type <= GridType.CheckPoint; ++type)
		{
			GridEvent ev = this.gameObject.GetComponent<GridEvent>();
			if (ev != null)
			{
				Destroy(ev);
			}
		}
		
		m_Event = null;

		MasterData.MasterMapGridData gridData = m_Data;

		// A finished route restores to Magenta instead of the master type, matching what
		// InitializeButton showed.
		if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsEventEndRouteData(m_Data.routeId))
		{
			gridData = new MasterData.MasterMapGridData(MasterData.GridType.Magenta, m_Data.pos.x, m_Data.pos.y);
		}

		EffectType newEffectType = EffectType.Circle;

		switch (gridData.type)
		{
		case GridType.Station:	// 駅.
			m_Sprite.SetSprite("MS006_city");

			newEffectType = EffectType.Square;

			break;
		case GridType.Red:		// 赤.
			m_Sprite.SetSprite("MS003_red");
			break;
		case GridType.Blue:		// 青.
			m_Sprite.SetSprite("MS002_blue");
			break;
		case GridType.Lucky:	// ラッキー.
			m_Sprite.SetSprite("MS004_lucky");
			break;
		case GridType.Itemshop:	// ショップ.
			m_Sprite.SetSprite("MS005_item");
			m_Collider.enabled = true;	// マスをタップできるようにする.
			break;
		case GridType.Magenta:	// 足し算.
			m_Sprite.SetSprite("MS001_white");
			break;
		case GridType.Petit:	// プチ.
			m_Sprite.SetSprite("MS008_petit");
			break;
		case GridType.CheckPoint:
			m_Sprite.SetSprite("MS011_checkP");
			m_Collider.enabled = true;
			break;
		}

		// 現在のタイプを保存しておく.
		m_DispType = gridData.type;

		// イベントはステートを渡す.
		if (gridData.type != GridType.Magenta)
		{
			m_Event = GridEvent.CreateGridEvent(this.gameObject, gridData);
		}

		if (m_EffectType != newEffectType)
		{
			m_EffectType = newEffectType;

			if (m_EffectObj != null)
			{
				Destroy(m_EffectObj);
			}
		}

		// スプライトの位置を設定.
		InitializePosition(m_Data.pos.x, m_Data.pos.y);
	}

	/// <summary>
	/// ボタンを隠す（駒がいるマスで）.
	/// </summary>
	public void HideButton()
	{
		// バッチから除く.
		if (m_BatchObject != null)
		{
			// Only the batch entry is removed; m_BatchObject is kept so ShowButton can add the
			// same object back.
			m_BatchDrawer.RemoveBatch(m_BatchObject, false);
		}

		for (GridType type = GridType.Station; type <= GridType.CheckPoint; ++type)
		{
			GridEvent ev = this.gameObject.GetComponent<GridEvent>();
			if (ev != null)
			{
				Destroy(ev);
			}
		}
		
		m_Event = null;

		m_IsShow = false;
	}

	/// <summary>
	/// 隠したボタンを出す（駒が居なくなったマスで）.
	/// </summary>
	public void ShowButton()
	{
		// バッチに追加.
		if (m_BatchObject != null)
		{
			m_BatchDrawer.AddBatch(m_BatchObject, false);
		}

		// The event is rebuilt from the displayed type, so it matches the sprite.
		MasterData.MasterMapGridData gridData = m_Data;
		if (m_Data.type != m_DispType)
		{
			gridData = new MasterData.MasterMapGridData(m_DispType, m_Data.pos.x, m_Data.pos.y);
		}
		if (m_DispType != GridType.Magenta)
		{
			m_Event = GridEvent.CreateGridEvent(this.gameObject, gridData);
		}

		m_IsShow = true;
	}
}
