/*
盤面(マップ)コントローラー.

Map data (MasterData.MasterMapGridDataEntry, one asset per world, named by MasterWorldData.GridFileName):
  Width, Height   size of the grid; positions run 0..Width-1 (x) and 0..Height-1 (y).
  RouteDatas      every square a piece can stand on: Line, BranchLine and the event types
                  (Station, Red, Blue, Lucky, Itemshop, Magenta, Petit, CheckPoint, RecycleC, MapChange).
  FieldDatas      land: Sea, Ground, Coastline, Object. Decorations go on Ground, or on an Object
                  square once developed; an Object square whose eventParamId names a
                  MasterFieldDevelopmentData (ParamId) is a block the player can clear.
  Ads             squares of type Ads (in either list) carry an advertisement monitor.
Each square: pos (x, y), type, Region, FieldRank (land price and tint), routeId (event squares:
  unique, from 1; it keys the user's route data), eventParamId (Station: city id, CheckPoint: check point id,
  Red/Blue: roulette id), crossType, Links.
Links[d] for d = LinkDirection (Up 0, Right 1, Down 2, Left 3) is the neighbouring road square in that
  direction: Type = its GridType, Index = its index in RouteDatas; Type Invalid (0) means no road
  that way. Up is (x, y + 1), Right (x + 1, y), Down (x, y - 1), Left (x - 1, y); links go both ways.
  crossType is the OR of 1 << d over the linked directions (see MasterData.CrossType).
  Routes are searched walk by walk (friends look 30 squares ahead), so roads should be corridors
  that branch every few squares, not open areas where every square is a crossing.
A map id packs a position as x * 1000 + y.
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MasterData;

/// <summary>
/// 盤面とデコレーションの管理.
/// Builds the board's squares from the map data, answers position and route queries, changes the
/// squares' looks for events and items, and places, moves, flips and removes decorations and land
/// blocks, telling the server about each change.
/// </summary>
public class FieldMapController : App.SingletonMonoBehaviour<FieldMapController>
{
	// 描画
	[SerializeField] private tk2dSprite m_RouteSprite = null;				// 道のスプライト
	[SerializeField] private tk2dSprite m_DecoSprite = null;				// デコ・ブロック・区画のスプライト
	[SerializeField] private BatchManager.BatchMeshRendererDrawer m_RouteDrawer = null;
	[SerializeField] private BatchManager.BatchMeshRendererDrawer m_LineDrawer = null;
	[SerializeField] private BatchManager.BatchMeshRendererDrawer m_ButtonDrawer = null;
	[SerializeField] private BatchManager.BatchMeshRendererDrawer m_LayoutDrawer = null;
	[SerializeField] private BatchManager.BatchMeshRendererDrawer m_DecoDrawer = null;
	[SerializeField] private DecoBatchRender m_DecoBatchRender = null;		// 収穫吹き出し

	// プレハブ
	[SerializeField] private GridPanelButton m_PrefabGridButton = null;
	[SerializeField] private GridPanelSymbol m_PrefabSymbol = null;
	[SerializeField] private GridPanelAd m_PrefabAd = null;
	[SerializeField] private DecoInfo m_PrefabDecoInfo = null;
	[SerializeField] private GameObject m_PrefabCheckPointArrival = null;

	[SerializeField] private DecoCursol m_DecoCursol = null;

	private bool m_IsInitialized = false;
	private bool m_IsMyMap = true;
	private string m_UserId = string.Empty;
	private int m_World = 1;
	private int m_Width = 0;
	private int m_Height = 0;

	// マス(道は RouteDatas の順)
	private List<GridPanel> m_RouteList = new List<GridPanel>();
	private Dictionary<int, GridPanel> m_RouteGrids = new Dictionary<int, GridPanel>();
	private Dictionary<int, MasterMapGridData> m_FieldDatas = new Dictionary<int, MasterMapGridData>();
	private Dictionary<int, GridPanel> m_LayoutGrids = new Dictionary<int, GridPanel>();

	// 盤上の物
	private Dictionary<int, GridPanelBlock> m_Blocks = new Dictionary<int, GridPanelBlock>();
	private Dictionary<int, GridPanelAd> m_Ads = new Dictionary<int, GridPanelAd>();
	private Dictionary<int, GridPanelDeco> m_Decos = new Dictionary<int, GridPanelDeco>();		// ユニークID → デコ
	private Dictionary<int, int> m_DecoCells = new Dictionary<int, int>();						// マップID → ユニークID
	private Dictionary<int, GridPanelSymbol> m_Distinations = new Dictionary<int, GridPanelSymbol>();	// 都市ID → 目的地
	private Dictionary<int, GridPanelSymbol> m_AreaSymbols = new Dictionary<int, GridPanelSymbol>();	// マップID → エリア境界
	private List<GridPanelSymbol> m_RoadClosedSymbols = new List<GridPanelSymbol>();

	// ルート選択で予約したマス
	private List<GridPanel> m_ReservedPanels = new List<GridPanel>();

	// デコ
	private bool m_IsBuiltWait = false;
	private Vector3 m_CursolDragPos = Vector3.zero;
	private int m_FlipDispState = 0;	// 0:表示 1:強制表示 2:非表示

	#region property

	public bool IsInitialized { get { return m_IsInitialized; } }

	/// <summary>
	/// 駒を置く親. Pieces use local positions from GetWorldPosition, so this is the map itself.
	/// </summary>
	public Transform FieldRoot { get { return transform; } }

	/// <summary>
	/// マップ全体の大きさ(ワールド単位).
	/// </summary>
	public Vector2 FieldImageSize
	{
		get { return new Vector2((m_Width + m_Height) * FieldMapTable.GridHalfWidth, (m_Width + m_Height) * FieldMapTable.GridHalfHeight); }
	}

	public GameObject PrefabCheckPointArrival { get { return m_PrefabCheckPointArrival; } }

	/// <summary>
	/// デコ表示状態 0:表示 1:強制表示 2:非表示.
	/// </summary>
	public int FlipDispState { get { return m_FlipDispState; } }

	public AreaDefs.Region DecoCursolRegion { get { return GetRegion(m_DecoCursol.gridPos.x, m_DecoCursol.gridPos.y); } }

	/// <summary>
	/// カーソルのスクリーン座標.
	/// </summary>
	public Vector3 DecoCursolPosition { get { return m_DecoCursol.screenPos; } }

	/// <summary>
	/// カーソルの位置. Without an active cursor, the map point at the centre of the screen.
	/// </summary>
	public Vector3 DecoCursolWorldPosition
	{
		get
		{
			if (IsActivateDecoCursol())
			{
				return m_DecoCursol.worldPos;
			}
			return -transform.position;
		}
	}

	#endregion

	#region initialize

	/// <summary>
	/// マップデータから盤面を作る. An empty user_id builds the player's own map, otherwise that
	/// user's map (decorations and board of OtherUserDataManager).
	/// </summary>
	public void Initialize(MasterMapGridDataEntry entry, string user_id)
	{
		m_IsInitialized = false;
		m_UserId = user_id;
		m_IsMyMap = string.IsNullOrEmpty(user_id);
		m_Width = entry.Width;
		m_Height = entry.Height;

		UserBoardData board = GetBoard();
		m_World = board.World;

		m_DecoCursol.gameObject.SetActive(false);

		// 道
		for (int i = 0; i < entry.RouteDatas.Count; i++)
		{
			MasterMapGridData data = entry.RouteDatas[i];
			GridPanel panel = new GridPanel();
			panel.InitializeGrid(data, data.GetUserRouteData(), m_RouteSprite, m_RouteDrawer, m_LineDrawer);

			GridPanelButton button = Object.Instantiate<GridPanelButton>(m_PrefabGridButton);
			button.transform.parent = transform;
			button.InitializeGrid(data, panel, m_ButtonDrawer);
			panel.childButton = button;

			m_RouteList.Add(panel);
			m_RouteGrids[ToMapId(data.pos.x, data.pos.y)] = panel;
			CreateAd(data);
		}

		// 地形
		for (int i = 0; i < entry.FieldDatas.Count; i++)
		{
			MasterMapGridData data = entry.FieldDatas[i];
			int mapId = ToMapId(data.pos.x, data.pos.y);
			m_FieldDatas[mapId] = data;

			if (data.type == GridType.Ground || data.type == GridType.Object)
			{
				GridPanel layout = new GridPanel();
				layout.InitializeLayout(data, m_DecoSprite, m_LayoutDrawer);
				m_LayoutGrids[mapId] = layout;
			}

			MasterFieldDevelopmentData dev = MasterDataManager.Instance.GetFieldDevelopmentData(data.eventParamId);
			if (data.type == GridType.Object && dev != null && !board.IsFieldDevelopment(mapId))
			{
				GridPanelBlock block = new GridPanelBlock();
				block.Initialize(dev.ObjType, data.pos, false, m_DecoSprite, m_DecoDrawer);
				m_Blocks[mapId] = block;
			}
			CreateAd(data);
		}

		// デコ
		UserDecopartsData[] decos = m_IsMyMap
			? UserDataManager.Instance.Items.GetDecopartsDataListWorldID(m_World)
			: OtherUserDataManager.Instance.GetUserData(m_UserId).GetDecopartsDataListWorldID(m_World);
		for (int i = 0; i < decos.Length; i++)
		{
			CreateDeco(decos[i]);
		}

		if (m_IsMyMap)
		{
			for (int i = 0; i < board.RoadClosed.Length; i++)
			{
				SetRoadClosedSymbol(GetGrid(board.RoadClosed[i].x, board.RoadClosed[i].y));
			}
			BorderLineUpdate();
			RefleshCheckPointGrids();
			InitializeDistination();
			CalculateHappypoint();
		}

		// 全部並べてからバッチを組む
		m_RouteDrawer.CalculateBatch();
		m_LineDrawer.CalculateBatch();
		m_ButtonDrawer.CalculateBatch();
		m_LayoutDrawer.CalculateBatch();
		m_DecoDrawer.CalculateBatch();

		ModeChange(m_IsMyMap ? GameSceneController.GamePhase.Sugoroku : GameSceneController.GamePhase.OtherMap);
		m_IsInitialized = true;
	}

	/// <summary>
	/// フェーズに合わせて表示を切り替える. Square buttons take taps only on the board, the land
	/// tint shows only while decorating.
	/// </summary>
	public void ModeChange(GameSceneController.GamePhase phase)
	{
		bool isSugoroku = (phase == GameSceneController.GamePhase.Sugoroku);
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			m_RouteList[i].childButton.gameObject.SetActive(isSugoroku);
		}
		m_ButtonDrawer.gameObject.SetActive(isSugoroku);
		m_LayoutDrawer.gameObject.SetActive(phase == GameSceneController.GamePhase.Deco);
		if (isSugoroku)
		{
			MapJumpObjUpdate();
		}

		if (phase != GameSceneController.GamePhase.Deco)
		{
			DeactivateDecoCursol();
		}
	}

	/// <summary>
	/// 目的地の表示を盤面に合わせる(通常目的地と共闘目的地).
	/// </summary>
	public void InitializeDistination()
	{
		UserBoardData board = UserDataManager.Instance.Board;
		for (int i = 0; i < board.Distinations.Length; i++)
		{
			if (board.Distinations[i] > 0 && !IsDistination(board.Distinations[i]))
			{
				SetDistination(board.Distinations[i]);
			}
		}

		int[] multi = board.GetActiveMultiDistinationCityID();
		for (int i = 0; i < multi.Length; i++)
		{
			if (!IsDistination(multi[i]))
			{
				SetDistination(multi[i], true);
			}
		}
	}

	#endregion

	#region position

	/// <summary>
	/// マスの位置(マップ内のローカル座標). The map's centre square sits at the origin.
	/// </summary>
	public Vector2 GetWorldPosition(int x, int y, FieldMapTable.WorldOffsetType type = FieldMapTable.WorldOffsetType.Work2D)
	{
		float dx = x - (m_Width - 1) * 0.5f;
		float dy = y - (m_Height - 1) * 0.5f;
		return new Vector2((dx + dy) * FieldMapTable.GridHalfWidth, (dy - dx) * FieldMapTable.GridHalfHeight);
	}

	/// <summary>
	/// マスの差分をワールドの差分にする.
	/// </summary>
	public Vector2 GetRelativePosition(int x, int y)
	{
		return new Vector2((x + y) * FieldMapTable.GridHalfWidth, (y - x) * FieldMapTable.GridHalfHeight);
	}

	/// <summary>
	/// デコの絵の中心の、基点マスからのずれ. A decoration covers (x - j, y + i) for j below its
	/// width and i below its height; flipped, width and height swap.
	/// </summary>
	public Vector2 CalcDecoOffset(App.Vector2i size, bool flip)
	{
		int width = flip ? size.y : size.x;
		int height = flip ? size.x : size.y;
		float dx = -(width - 1) * 0.5f;
		float dy = (height - 1) * 0.5f;
		return new Vector2((dx + dy) * FieldMapTable.GridHalfWidth, (dy - dx) * FieldMapTable.GridHalfHeight);
	}

	/// <summary>
	/// ローカル座標に一番近いマス.
	/// </summary>
	private App.Vector2i WorldToGrid(Vector3 pos)
	{
		float u = pos.x / FieldMapTable.GridHalfWidth;
		float v = pos.y / FieldMapTable.GridHalfHeight;
		float dx = (u - v) * 0.5f;
		float dy = (u + v) * 0.5f;
		return new App.Vector2i(Mathf.RoundToInt(dx + (m_Width - 1) * 0.5f), Mathf.RoundToInt(dy + (m_Height - 1) * 0.5f));
	}

	/// <summary>
	/// スクリーン座標の下のマス.
	/// </summary>
	private App.Vector2i ScreenToGrid(Vector2 screenPos)
	{
		Vector2 v = screenPos;
		v.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
		v.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;
		Vector3 pos = (Vector3)GameCameraController.Instance.GetScreen2World(v);
		pos -= transform.position;
		return WorldToGrid(pos);
	}

	private static int ToMapId(int x, int y)
	{
		return x * 1000 + y;
	}

	#endregion

	#region grid search

	/// <summary>
	/// 道のマス. Null where there is no road.
	/// </summary>
	public GridPanel GetGrid(int x, int y)
	{
		GridPanel panel = null;
		m_RouteGrids.TryGetValue(ToMapId(x, y), out panel);
		return panel;
	}

	/// <summary>
	/// マスの地方(道でも地形でも). Non outside the map.
	/// </summary>
	public AreaDefs.Region GetRegion(int x, int y)
	{
		GridPanel panel = GetGrid(x, y);
		if (panel != null)
		{
			return panel.Data.Region;
		}
		MasterMapGridData data = null;
		if (m_FieldDatas.TryGetValue(ToMapId(x, y), out data))
		{
			return data.Region;
		}
		return AreaDefs.Region.Non;
	}

	public GridPanel SearchStationGrid(int cityId)
	{
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			if (m_RouteList[i].Data.type == GridType.Station && m_RouteList[i].Data.eventParamId == cityId)
			{
				return m_RouteList[i];
			}
		}
		return null;
	}

	public GridPanel[] SearchAllStationGrids()
	{
		return m_RouteList.FindAll(item => item.Data.type == GridType.Station).ToArray();
	}

	public GridPanel SearchTargetRouteIDGrid(int routeId)
	{
		return m_RouteList.Find(item => item.Data.type.IsEventGrid() && item.Data.routeId == routeId);
	}

	/// <summary>
	/// 開いたばかりのエリア境界(雲が残っていて、地方はもう開いているマス).
	/// </summary>
	public GridPanel[] SearchAllBorderGrids()
	{
		List<GridPanel> result = new List<GridPanel>();
		foreach (KeyValuePair<int, GridPanelSymbol> pair in m_AreaSymbols)
		{
			if (pair.Value.Panel.IsGridActive())
			{
				result.Add(pair.Value.Panel);
			}
		}
		return result.ToArray();
	}

	/// <summary>
	/// (x, y)から一番近い指定種類のマス(自分のマスは除く). areaCheck skips squares in closed areas.
	/// </summary>
	public GridPanel FindNearPanel(int x, int y, GridType type, bool areaCheck)
	{
		GridPanel near = null;
		int nearDistance = int.MaxValue;
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			GridPanel panel = m_RouteList[i];
			if (panel.Data.type != type || !panel.IsGridActive(areaCheck))
			{
				continue;
			}
			int dx = panel.Data.pos.x - x;
			int dy = panel.Data.pos.y - y;
			int distance = dx * dx + dy * dy;
			if (distance > 0 && distance < nearDistance)
			{
				near = panel;
				nearDistance = distance;
			}
		}
		return near;
	}

	/// <summary>
	/// リンクしている道のマス.
	/// </summary>
	private List<GridPanel> GetLinkedPanels(GridPanel panel)
	{
		List<GridPanel> result = new List<GridPanel>();
		MasterMapGridLinkData[] links = panel.Data.Links;
		for (int i = 0; i < links.Length; i++)
		{
			if (links[i] != null && links[i].Type != GridType.Invalid)
			{
				result.Add(m_RouteList[links[i].Index]);
			}
		}
		return result;
	}

	#endregion

	#region route

	/// <summary>
	/// (x, y)から step 歩で行けるマスと経路. A walk never turns straight back except at a dead end,
	/// and never enters a closed road or area; when no walk reaches step squares, the farthest
	/// squares reached are the goals. For the player (DEFAULT) the goals are reserved (lit and
	/// tappable) until DeactiveRouteSelect.
	/// </summary>
	public Grid.GridRouteDataList CheckRouteData(int x, int y, int step, GridPanel.ReserveTypes reserveType)
	{
		Grid.GridRouteDataList result = new Grid.GridRouteDataList();
		GridPanel start = GetGrid(x, y);
		if (start == null)
		{
			return result;
		}

		List<Grid.GridRouteReverseLinkData> leaves = new List<Grid.GridRouteReverseLinkData>();
		SearchRoute(new Grid.GridRouteReverseLinkData(start, null), null, step, leaves);

		int maxDepth = 0;
		for (int i = 0; i < leaves.Count; i++)
		{
			maxDepth = Mathf.Max(maxDepth, leaves[i].GetParentLinkNum());
		}

		for (int i = 0; i < leaves.Count; i++)
		{
			if (maxDepth == 0 || leaves[i].GetParentLinkNum() != maxDepth)
			{
				continue;
			}
			GridPanel tail = leaves[i].GridPanelObject;
			Grid.GridTargetRouteData target = result.RouteList.Find(item => item.TailGridPanel == tail);
			if (target == null)
			{
				target = new Grid.GridTargetRouteData();
				target.TailGridPanel = tail;
				result.RouteList.Add(target);

				if (reserveType == GridPanel.ReserveTypes.DEFAULT)
				{
					tail.Reserve(true);
					m_ReservedPanels.Add(tail);
				}
			}
			target.Routes.Add(leaves[i]);
		}
		return result;
	}

	private void SearchRoute(Grid.GridRouteReverseLinkData node, GridPanel prev, int left, List<Grid.GridRouteReverseLinkData> leaves)
	{
		if (left <= 0)
		{
			leaves.Add(node);
			return;
		}

		List<GridPanel> nexts = GetLinkedPanels(node.GridPanelObject).FindAll(item => item.IsGridActive());
		if (nexts.Count > 1)
		{
			nexts.Remove(prev);
		}
		if (nexts.Count == 0)
		{
			leaves.Add(node);
			return;
		}
		for (int i = 0; i < nexts.Count; i++)
		{
			SearchRoute(node.AddNext(nexts[i]), node.GridPanelObject, left - 1, leaves);
		}
	}

	/// <summary>
	/// from から to への最短経路(maxDistance 歩まで). The list runs from `from` up to the square
	/// before `to`, so its length is the distance; null when `to` cannot be reached.
	/// </summary>
	public List<App.Vector2i> SearchTargetRouteData(GridPanel from, GridPanel to, int maxDistance)
	{
		Dictionary<GridPanel, GridPanel> parents = new Dictionary<GridPanel, GridPanel>();
		List<GridPanel> current = new List<GridPanel>();
		parents[from] = null;
		current.Add(from);

		for (int depth = 0; depth < maxDistance && !parents.ContainsKey(to); depth++)
		{
			List<GridPanel> next = new List<GridPanel>();
			for (int i = 0; i < current.Count; i++)
			{
				List<GridPanel> links = GetLinkedPanels(current[i]);
				for (int j = 0; j < links.Count; j++)
				{
					if (!parents.ContainsKey(links[j]) && links[j].IsGridActive())
					{
						parents[links[j]] = current[i];
						next.Add(links[j]);
					}
				}
			}
			current = next;
		}

		if (!parents.ContainsKey(to))
		{
			return null;
		}

		List<App.Vector2i> route = new List<App.Vector2i>();
		for (GridPanel panel = parents[to]; panel != null; panel = parents[panel])
		{
			route.Add(panel.Data.pos);
		}
		route.Reverse();
		return route;
	}

	/// <summary>
	/// 経路選択を始める. The goals the caller switched off after CheckRouteData (half-choices item)
	/// are dropped, so only the selectable ones are kept.
	/// </summary>
	public void ActiveRouteSelect()
	{
		m_ReservedPanels.RemoveAll(item => !item.childButton.isReserve);
	}

	/// <summary>
	/// 経路選択を終える. Goals still reserved are released.
	/// </summary>
	public void DeactiveRouteSelect()
	{
		for (int i = 0; i < m_ReservedPanels.Count; i++)
		{
			m_ReservedPanels[i].Reserve(false);
		}
		m_ReservedPanels.Clear();
	}

	#endregion

	#region grid change

	/// <summary>
	/// マスの見た目とイベントを変える(元に戻すのは ResetAllGrid).
	/// </summary>
	public void ChangeGrid(int x, int y, GridType type)
	{
		GetGrid(x, y).TemporaryChangeGrid(type);
		m_ButtonDrawer.CalculateBatch();
	}

	/// <summary>
	/// 全マスをマスターデータとイベント終了状態に戻す.
	/// </summary>
	public void ResetAllGrid()
	{
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			m_RouteList[i].ResetGrid();
		}
		m_ButtonDrawer.CalculateBatch();
	}

	/// <summary>
	/// プチマスを全部 type のマスにする(アイテム効果).
	/// </summary>
	public void SetManyPetitGrid(GridType type)
	{
		UserBoardData board = UserDataManager.Instance.Board;
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			GridPanel panel = m_RouteList[i];
			if (panel.Data.type == GridType.Petit && !board.IsEventEndRouteData(panel.Data.routeId))
			{
				panel.TemporaryChangeGrid(type);
			}
		}
		m_ButtonDrawer.CalculateBatch();
	}

	/// <summary>
	/// プチマスを元に戻す.
	/// </summary>
	public void ResetPetitGrid()
	{
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			if (m_RouteList[i].Data.type == GridType.Petit)
			{
				m_RouteList[i].ResetGrid();
			}
		}
		m_ButtonDrawer.CalculateBatch();
	}

	/// <summary>
	/// 道ふさぎを置く. Blocks kept in the board (from the server or a save) are drawn again; with
	/// none, the road square distance steps from (x, y) along the first way out is blocked and
	/// recorded in the board, from where BoardItemManager sends it.
	/// </summary>
	public void SetRoadClosedGrid(int x, int y, int distance)
	{
		UserBoardData board = UserDataManager.Instance.Board;
		ResetRoadClosedSymbols();

		if (board.RoadClosed.Length == 0)
		{
			GridPanel prev = null;
			GridPanel panel = GetGrid(x, y);
			for (int i = 0; i < distance && panel != null; i++)
			{
				List<GridPanel> nexts = GetLinkedPanels(panel);
				nexts.Remove(prev);
				prev = panel;
				panel = (nexts.Count > 0) ? nexts[0] : null;
			}
			if (panel == null)
			{
				return;
			}
			board.RoadClosed = new App.Vector2i[] { panel.Data.pos };
		}

		for (int i = 0; i < board.RoadClosed.Length; i++)
		{
			SetRoadClosedSymbol(GetGrid(board.RoadClosed[i].x, board.RoadClosed[i].y));
		}
	}

	/// <summary>
	/// 道ふさぎを全部外す.
	/// </summary>
	public void ResetRoadClosedGrid()
	{
		ResetRoadClosedSymbols();
		UserDataManager.Instance.Board.RoadClosed = new App.Vector2i[0];
	}

	private void SetRoadClosedSymbol(GridPanel panel)
	{
		if (panel != null)
		{
			m_RoadClosedSymbols.Add(CreateSymbol(GridPanelSymbol.SymbolType.RoadClosed, panel));
		}
	}

	private void ResetRoadClosedSymbols()
	{
		for (int i = 0; i < m_RoadClosedSymbols.Count; i++)
		{
			if (m_RoadClosedSymbols[i] != null)
			{
				RemoveSymbol(m_RoadClosedSymbols[i]);
			}
		}
		m_RoadClosedSymbols.Clear();
	}

	/// <summary>
	/// シンボルをマスに置く. The symbol's object is named after its type, which GridPanel reads.
	/// </summary>
	private GridPanelSymbol CreateSymbol(GridPanelSymbol.SymbolType type, GridPanel panel)
	{
		GridPanelSymbol symbol = Object.Instantiate<GridPanelSymbol>(m_PrefabSymbol);
		symbol.name = type.ToString();
		symbol.transform.parent = panel.childButton.transform;
		symbol.InitializeGrid(type, panel);
		panel.childSymbol = symbol;
		return symbol;
	}

	/// <summary>
	/// シンボルを外す(消える演出の後で消える).
	/// </summary>
	private void RemoveSymbol(GridPanelSymbol symbol)
	{
		if (symbol.Panel.childSymbol == symbol)
		{
			symbol.Panel.childSymbol = null;
		}
		symbol.Terminate();
	}

	/// <summary>
	/// チェックポイントの開放状態を更新する(今の番号のチェックポイントだけ開く).
	/// </summary>
	public void RefleshCheckPointGrids()
	{
		int now = UserDataManager.Instance.Profile.GetNowCheckPointNumber();
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			GridCheckPointEvent checkPoint = m_RouteList[i].gridEvent as GridCheckPointEvent;
			if (checkPoint != null)
			{
				checkPoint.ChangeOpenState(m_RouteList[i].Data.eventParamId == now);
			}
		}
	}

	/// <summary>
	/// マップ移動マスの表示を更新する: shown only when another world can be chosen.
	/// </summary>
	public void MapJumpObjUpdate()
	{
		bool active = UserDataManager.Instance.Profile.IsSelectableOtherWorld();
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			if (m_RouteList[i].Data.type == GridType.MapChange)
			{
				m_RouteList[i].childButton.gameObject.SetActive(active);
			}
		}
	}

	/// <summary>
	/// エリア境界の雲を更新する: a road square in a closed area next to an open one gets a cloud,
	/// and clouds of opened areas go.
	/// </summary>
	public void BorderLineUpdate()
	{
		UserBoardData board = UserDataManager.Instance.Board;
		for (int i = 0; i < m_RouteList.Count; i++)
		{
			GridPanel panel = m_RouteList[i];
			int mapId = ToMapId(panel.Data.pos.x, panel.Data.pos.y);
			bool border = false;
			if (!board.IsAreaOpened(panel.Data.Region))
			{
				border = GetLinkedPanels(panel).Exists(item => board.IsAreaOpened(item.Data.Region));
			}

			GridPanelSymbol symbol = null;
			m_AreaSymbols.TryGetValue(mapId, out symbol);
			if (border && symbol == null)
			{
				m_AreaSymbols[mapId] = CreateSymbol(GridPanelSymbol.SymbolType.AreaClosed, panel);
			}
			else if (!border && symbol != null)
			{
				RemoveSymbol(symbol);
				m_AreaSymbols.Remove(mapId);
			}
		}
	}

	/// <summary>
	/// 区画の色(所有状態)を描き直す.
	/// </summary>
	public void DecoGridRedraw()
	{
		foreach (GridPanel layout in m_LayoutGrids.Values)
		{
			layout.UpdateLayout(m_LayoutDrawer);
		}
		m_LayoutDrawer.CalculateBatch();
	}

	#endregion

	#region distination

	/// <summary>
	/// 都市の駅を目的地にする(isMulti: 共闘目的地).
	/// </summary>
	public void SetDistination(int cityId, bool isMulti = false)
	{
		GridPanel panel = SearchStationGrid(cityId);
		if (panel == null)
		{
			return;
		}
		GridPanelSymbol.SymbolType type = isMulti ? GridPanelSymbol.SymbolType.MultiGoal : GridPanelSymbol.SymbolType.Goal;
		m_Distinations[cityId] = CreateSymbol(type, panel);
	}

	/// <summary>
	/// 目的地を外す. The marker plays its exit and removes itself; the city stops being a
	/// destination at once.
	/// </summary>
	public void RemoveDistination(int cityId)
	{
		GridPanelSymbol symbol = null;
		if (m_Distinations.TryGetValue(cityId, out symbol))
		{
			if (symbol != null)
			{
				RemoveSymbol(symbol);
			}
			m_Distinations.Remove(cityId);
		}
	}

	public bool IsDistination(int cityId)
	{
		GridPanelSymbol symbol = null;
		return m_Distinations.TryGetValue(cityId, out symbol) && symbol != null;
	}

	/// <summary>
	/// 目的地の出現演出が終わったか.
	/// </summary>
	public bool IsIdleDistination(int cityId)
	{
		GridPanelSymbol symbol = null;
		return m_Distinations.TryGetValue(cityId, out symbol) && symbol != null && symbol.IsIdle();
	}

	/// <summary>
	/// 目的地の表示・非表示(アイテム効果).
	/// </summary>
	public void DistinationsVisible(bool visible)
	{
		foreach (GridPanelSymbol symbol in m_Distinations.Values)
		{
			if (symbol == null)
			{
				continue;
			}
			if (visible)
			{
				symbol.Show();
			}
			else
			{
				symbol.Hide();
			}
		}
	}

	#endregion

	#region deco cursol

	/// <summary>
	/// デコのカーソルを出す. A placed decoration's cursor starts where it stands; a new one at
	/// worldPos.
	/// </summary>
	public void ActivateDecoCursol(int decoId, int uniqueId, Vector3 worldPos)
	{
		MasterDecopartsData master = MasterDataManager.Instance.GetMasterDecopartsData(decoId);
		m_DecoCursol.Activeate(decoId, uniqueId, master.SizeX, master.SizeY);

		UserDecopartsData data = GetDecoData(uniqueId);
		if (data != null && data.World != 0)
		{
			m_DecoCursol.SetFlip(data.Invert);
			worldPos = GetWorldPosition(data.Position.x, data.Position.y);
		}
		DecoCursolPosSet(worldPos, true);
	}

	public void DeactivateDecoCursol()
	{
		if (IsActivateDecoCursol())
		{
			m_DecoCursol.Deactivate();
		}
	}

	public bool IsActivateDecoCursol()
	{
		return m_DecoCursol.IsActive;
	}

	/// <summary>
	/// カーソルを pos に一番近いマスに置く.
	/// </summary>
	public void DecoCursolPosSet(Vector3 pos, bool append)
	{
		m_CursolDragPos = pos;
		SetDecoCursolGrid(pos, append);
	}

	/// <summary>
	/// カーソルをドラッグで動かす. The drag is summed and the cursor snaps to the nearest square;
	/// isMove false (the map is dragged instead) restarts the sum from the cursor.
	/// </summary>
	public void MoveDecoCursol(Vector3 diff, bool isMove)
	{
		if (!IsActivateDecoCursol())
		{
			return;
		}
		if (!isMove)
		{
			m_CursolDragPos = m_DecoCursol.worldPos;
			return;
		}
		m_CursolDragPos += diff;
		SetDecoCursolGrid(m_CursolDragPos, false);
	}

	private void SetDecoCursolGrid(Vector3 pos, bool append)
	{
		App.Vector2i grid = WorldToGrid(pos);
		m_DecoCursol.SetPosition(GetWorldPosition(grid.x, grid.y), grid, append);
		UpdateDecoCursolState();
	}

	/// <summary>
	/// カーソルを反転する.
	/// </summary>
	public void FlipDeco()
	{
		m_DecoCursol.SetFlip(!m_DecoCursol.GetFlip());
		UpdateDecoCursolState();
	}

	/// <summary>
	/// 今の場所に置けるか.
	/// </summary>
	public bool IsDecoBuilt()
	{
		return m_DecoCursol.isBuilt;
	}

	/// <summary>
	/// 今の場所に置く費用(りんご). -1 where the decoration cannot go at all.
	/// </summary>
	public int DecoBuiltCost()
	{
		return m_DecoCursol.builtCost;
	}

	/// <summary>
	/// カーソルの下のマスを調べる. A square is free when it is open Ground (or a developed Object)
	/// with no road and no other decoration; the cost is the price of the squares not yet owned,
	/// and -1 when a square is off the map or in a closed area.
	/// </summary>
	private void UpdateDecoCursolState()
	{
		UserBoardData board = UserDataManager.Instance.Board;
		App.Vector2i size = m_DecoCursol.size;
		bool flip = m_DecoCursol.GetFlip();
		int width = flip ? size.y : size.x;
		int height = flip ? size.x : size.y;
		int[] map = new int[width * height];
		int cost = 0;
		bool invalid = false;

		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				int x = m_DecoCursol.gridPos.x - j;
				int y = m_DecoCursol.gridPos.y + i;
				int mapId = ToMapId(x, y);
				MasterMapGridData data = null;
				int owner = 0;
				if (!m_FieldDatas.TryGetValue(mapId, out data) || !board.IsAreaOpened(data.Region))
				{
					invalid = true;
					map[i * width + j] = 1;
					continue;
				}
				bool ground = data.type == GridType.Ground || (data.type == GridType.Object && board.IsFieldDevelopment(mapId));
				bool used = m_DecoCells.TryGetValue(mapId, out owner) && owner != m_DecoCursol.CurrentUniqueId;
				if (!ground || used || m_RouteGrids.ContainsKey(mapId))
				{
					map[i * width + j] = 1;
				}
				if (!board.IsHaveFieldOwnership(x, y))
				{
					cost += data.GetFieldPrice();
				}
			}
		}

		m_DecoCursol.builtCost = invalid ? -1 : cost;
		m_DecoCursol.BuiltMap = map;
	}

	/// <summary>
	/// カーソルの場所にデコを置く(新規: deco/build, 移動: deco/movement, その場で反転: deco/reverse).
	/// False when the place is not free or costs more apples than the player holds; BuiltWait is true until the server answers.
	/// </summary>
	public bool BuiltDeco()
	{
		if (!IsDecoBuilt() || DecoBuiltCost() > UserDataManager.Instance.Profile.m_Apple)
		{
			return false;
		}
		UserDecopartsData data = UserDataManager.Instance.Items.GetDecopartsData(m_DecoCursol.CurrentUniqueId);
		if (data == null)
		{
			return false;
		}
		m_IsBuiltWait = true;
		StartCoroutine(BuiltDecoFlow(data, m_DecoCursol.gridPos, m_DecoCursol.GetFlip()));
		return true;
	}

	private IEnumerator BuiltDecoFlow(UserDecopartsData data, App.Vector2i pos, bool flip)
	{
		int[] site = GetDecoSite(data.MasterData, pos, flip);
		bool isPlaced = data.World != 0;
		// deco/reverse sends no squares, so a flip that changes them (a part that is not square) goes as a movement.
		bool isSameSite = isPlaced && data.Position.x == pos.x && data.Position.y == pos.y && (data.Invert == flip || data.MasterData.SizeX == data.MasterData.SizeY);
		bool success = true;

		if (!isPlaced)
		{
			NetworkRequestDecoBuild request = new NetworkRequestDecoBuild(m_World, data.UniqueId, flip ? 1 : 0, pos, site);
			yield return StartCoroutine(WaitRequest(request));
			success = IsSuccess(request.response);
		}
		else if (!isSameSite)
		{
			NetworkRequestDecoMove request = new NetworkRequestDecoMove(m_World, data.UniqueId, flip ? 1 : 0, pos, site);
			yield return StartCoroutine(WaitRequest(request));
			success = IsSuccess(request.response);
		}
		else if (data.Invert != flip)
		{
			NetworkRequestDecoFlip request = new NetworkRequestDecoFlip(data.UniqueId, flip ? 1 : 0);
			yield return StartCoroutine(WaitRequest(request));
			success = IsSuccess(request.response);
		}

		if (success)
		{
			RemoveDecoObject(data.UniqueId);
			data.Build(m_World, GetRegion(pos.x, pos.y), flip, pos);
			CreateDeco(data);

			UserBoardData board = UserDataManager.Instance.Board;
			for (int i = 0; i < site.Length; i++)
			{
				board.AddFieldOwnership(site[i]);
				GridPanel layout = null;
				if (m_LayoutGrids.TryGetValue(site[i], out layout))
				{
					layout.UpdateLayout(m_LayoutDrawer);
				}
			}
			m_DecoDrawer.CalculateBatch();
			m_LayoutDrawer.CalculateBatch();
			CalculateHappypoint();
		}
		m_IsBuiltWait = false;
	}

	/// <summary>
	/// カーソルのデコを撤去する(deco/removal). False when it is not placed.
	/// </summary>
	public bool RemoveDeco()
	{
		UserDecopartsData data = UserDataManager.Instance.Items.GetDecopartsData(m_DecoCursol.CurrentUniqueId);
		if (data == null || data.World == 0)
		{
			return false;
		}
		m_IsBuiltWait = true;
		StartCoroutine(RemoveDecoFlow(data));
		return true;
	}

	private IEnumerator RemoveDecoFlow(UserDecopartsData data)
	{
		NetworkRequestDecoRemove request = new NetworkRequestDecoRemove(data.UniqueId);
		yield return StartCoroutine(WaitRequest(request));
		if (IsSuccess(request.response))
		{
			RemoveDecoObject(data.UniqueId);
			data.Scrap();
			CalculateHappypoint();
		}
		m_IsBuiltWait = false;
	}

	/// <summary>
	/// 地方のデコを全部撤去する(deco/removal/region). Region Non clears the whole world.
	/// </summary>
	public void RemoveAreaDeco(AreaDefs.Region region)
	{
		m_IsBuiltWait = true;
		StartCoroutine(RemoveAreaDecoFlow(region));
	}

	private IEnumerator RemoveAreaDecoFlow(AreaDefs.Region region)
	{
		NetworkRequestDecoRemoveArea request = new NetworkRequestDecoRemoveArea(m_World, (int)region);
		yield return StartCoroutine(WaitRequest(request));
		if (IsSuccess(request.response))
		{
			UserDecopartsData[] decos = UserDataManager.Instance.Items.GetDecopartsDataListWorldID(m_World);
			for (int i = 0; i < decos.Length; i++)
			{
				if (region == AreaDefs.Region.Non || decos[i].Region == region)
				{
					RemoveDecoObject(decos[i].UniqueId);
					decos[i].Scrap();
				}
			}
			CalculateHappypoint();
		}
		m_IsBuiltWait = false;
	}

	/// <summary>
	/// デコの設置・撤去の通信中か.
	/// </summary>
	public bool BuiltWait()
	{
		return m_IsBuiltWait;
	}

	/// <summary>
	/// デコが置かれるマスのマップID.
	/// </summary>
	private int[] GetDecoSite(MasterDecopartsData master, App.Vector2i pos, bool flip)
	{
		int width = flip ? master.SizeY : master.SizeX;
		int height = flip ? master.SizeX : master.SizeY;
		int[] site = new int[width * height];
		for (int i = 0; i < height; i++)
		{
			for (int j = 0; j < width; j++)
			{
				site[i * width + j] = ToMapId(pos.x - j, pos.y + i);
			}
		}
		return site;
	}

	#endregion

	#region deco

	private UserBoardData GetBoard()
	{
		if (m_IsMyMap)
		{
			return UserDataManager.Instance.Board;
		}
		return OtherUserDataManager.Instance.GetUserData(m_UserId).Board;
	}

	private UserDecopartsData GetDecoData(int uniqueId)
	{
		if (m_IsMyMap)
		{
			return UserDataManager.Instance.Items.GetDecopartsData(uniqueId);
		}
		return OtherUserDataManager.Instance.GetUserData(m_UserId).GetDecopartsData(uniqueId);
	}

	/// <summary>
	/// 置かれているデコを描き、マスを埋める.
	/// </summary>
	private void CreateDeco(UserDecopartsData data)
	{
		MasterDecopartsData master = data.MasterData;
		DecoInfo info = Object.Instantiate<DecoInfo>(m_PrefabDecoInfo);
		info.transform.parent = m_DecoDrawer.transform;

		GridPanelDeco deco = new GridPanelDeco();
		deco.Initialize(data, m_DecoSprite, m_DecoDrawer, new App.Vector2i(master.SizeX, master.SizeY), info.gameObject);
		m_Decos[data.UniqueId] = deco;

		int[] site = GetDecoSite(master, data.Position, data.Invert);
		for (int i = 0; i < site.Length; i++)
		{
			m_DecoCells[site[i]] = data.UniqueId;
		}
	}

	/// <summary>
	/// デコの絵を消し、マスを空ける.
	/// </summary>
	private void RemoveDecoObject(int uniqueId)
	{
		GridPanelDeco deco = null;
		if (m_Decos.TryGetValue(uniqueId, out deco))
		{
			deco.Remove(m_DecoDrawer);
			m_Decos.Remove(uniqueId);
		}
		List<int> cells = new List<int>();
		foreach (KeyValuePair<int, int> pair in m_DecoCells)
		{
			if (pair.Value == uniqueId)
			{
				cells.Add(pair.Key);
			}
		}
		for (int i = 0; i < cells.Count; i++)
		{
			m_DecoCells.Remove(cells[i]);
		}
	}

	/// <summary>
	/// スクリーン座標の下のデコのユニークID. 0 when there is none.
	/// </summary>
	public int GetDeco(Vector2 screenPos)
	{
		App.Vector2i grid = ScreenToGrid(screenPos);
		int uniqueId = 0;
		m_DecoCells.TryGetValue(ToMapId(grid.x, grid.y), out uniqueId);
		return uniqueId;
	}

	public GridPanelDeco GetGridPanelDeco(int uniqueId)
	{
		GridPanelDeco deco = null;
		m_Decos.TryGetValue(uniqueId, out deco);
		return deco;
	}

	/// <summary>
	/// スクリーン座標の下のブロックのマップID. -1 when there is none.
	/// </summary>
	public int GetBlock(Vector2 screenPos)
	{
		App.Vector2i grid = ScreenToGrid(screenPos);
		int mapId = ToMapId(grid.x, grid.y);
		return m_Blocks.ContainsKey(mapId) ? mapId : -1;
	}

	/// <summary>
	/// ブロックの開発データ.
	/// </summary>
	public MasterFieldDevelopmentData GetBlockInfo(int mapId)
	{
		MasterMapGridData data = null;
		if (!m_FieldDatas.TryGetValue(mapId, out data))
		{
			return null;
		}
		return MasterDataManager.Instance.GetFieldDevelopmentData(data.eventParamId);
	}

	/// <summary>
	/// ブロックを開発して取り除く(field/development; isGem: ジェムで払う). The menus and scrolling
	/// that the caller locked are unlocked when the server has answered.
	/// </summary>
	public void RemoveBlock(int mapId, bool isGem)
	{
		StartCoroutine(RemoveBlockFlow(mapId, isGem));
	}

	private IEnumerator RemoveBlockFlow(int mapId, bool isGem)
	{
		NetworkRequestFieldDevelopment request = new NetworkRequestFieldDevelopment(m_World, mapId, isGem);
		yield return StartCoroutine(WaitRequest(request));
		if (IsSuccess(request.response))
		{
			UserDataManager.Instance.Board.AddFieldDevelopment(mapId);
			GridPanelBlock block = null;
			if (m_Blocks.TryGetValue(mapId, out block))
			{
				block.Remove();
				m_Blocks.Remove(mapId);
			}
			GameMenuController.Instance.UpdateDataDisplay();
		}
		GameMenuController.Instance.SetInteractable(true);
		GameCameraController.Instance.SetScrollEnable(true);
	}

	private void CreateAd(MasterMapGridData data)
	{
		if (data.type != GridType.Ads)
		{
			return;
		}
		int mapId = ToMapId(data.pos.x, data.pos.y);
		UserAdStatusData status = GetBoard().GetAdStatus(mapId);
		GridPanelAd ad = Object.Instantiate<GridPanelAd>(m_PrefabAd);
		ad.Initialize(data.pos, false, status != null && status.IsPlayable, transform);
		m_Ads[mapId] = ad;
	}

	/// <summary>
	/// スクリーン座標の下の広告モニターのマップID. -1 when there is none.
	/// </summary>
	public int GetAd(Vector2 screenPos)
	{
		App.Vector2i grid = ScreenToGrid(screenPos);
		int mapId = ToMapId(grid.x, grid.y);
		return m_Ads.ContainsKey(mapId) ? mapId : -1;
	}

	/// <summary>
	/// デコが見えているか.
	/// </summary>
	public bool IsDecoDisp()
	{
		return m_FlipDispState != 2;
	}

	/// <summary>
	/// デコ表示を 表示 → 強制表示 → 非表示 と切り替える. Returns whether decorations are shown.
	/// </summary>
	public bool FlipDecoDisp()
	{
		m_FlipDispState = (m_FlipDispState + 1) % 3;
		m_DecoDrawer.gameObject.SetActive(IsDecoDisp());
		m_DecoBatchRender.gameObject.SetActive(IsDecoDisp());
		return IsDecoDisp();
	}

	#endregion

	#region harvest

	public bool CheckHitHarvestBatchObject(Vector2 screenPos)
	{
		return m_DecoBatchRender.CheckHitBatchObject(screenPos);
	}

	public void AddDecoHarvestBatchObject(DecoInfo info)
	{
		m_DecoBatchRender.AddBatchObject(info);
	}

	public void SubDecoHarvestBatchObject(DecoInfo info)
	{
		m_DecoBatchRender.SubBatchObject(info);
	}

	public void DeleteDecoHarvestBatchObject(DecoInfo info)
	{
		m_DecoBatchRender.RemoveBatchObject(info);
	}

	public void AllResetHarvestBatchObject()
	{
		m_DecoBatchRender.AllResetBatchObject();
	}

	#endregion

	#region happy point

	/// <summary>
	/// 今のワールドの幸せポイントをプロフィールに入れ直す(0: 合計, 1～: 地方).
	/// </summary>
	public void CalculateHappypoint()
	{
		UserProfileData profile = UserDataManager.Instance.Profile;
		int[] points = CalculateHappypointByWorldId(profile.m_PlayWorld);
		for (int i = 0; i < profile.m_HappyPoint.Length; i++)
		{
			profile.m_HappyPoint[i] = (i < points.Length) ? points[i] : 0;
		}
	}

	/// <summary>
	/// ワールドの幸せポイント. Index 0 is the world's total, 1 and up each area's sum over the
	/// decorations placed there.
	/// </summary>
	public int[] CalculateHappypointByWorldId(int worldId)
	{
		int[] points = new int[(int)AreaDefs.RegionMaxOnWorld(worldId)];
		UserDecopartsData[] decos = UserDataManager.Instance.Items.GetDecopartsDataListWorldID(worldId);
		for (int i = 0; i < decos.Length; i++)
		{
			MasterDecopartsData master = decos[i].MasterData;
			int point = DecoPartsUtility.GetHappyPointValue(master, decos[i].Level, DecoPartsUtility.GetHappyPointComboRateByWorldId(worldId, master));
			int region = (int)decos[i].Region;
			if (region > 0 && region < points.Length)
			{
				points[region] += point;
			}
			points[0] += point;
		}
		return points;
	}

	#endregion

	#region network

	private IEnumerator WaitRequest(NetworkRequestBase request)
	{
		int handle = NetworkManager.Instance.Request(request);
		if (handle != 0)
		{
			while (!NetworkManager.Instance.RequestIsDone(handle))
			{
				yield return null;
			}
		}
	}

	private static bool IsSuccess(NetworkRequestBase.Response response)
	{
		return response != null && response.result_code == NetWorkError.ErrorStatus.Success;
	}

	#endregion
}
