/*
 * Keeps a name plate on screen for each registered city button, pooling plate objects instead of
 * destroying them. AddNamePlate and DelNamePlate maintain the registration list, with one entry
 * per button. Each Update, while both active and visible, projects every city's map position to
 * the screen. Cities inside the screen get a plate, pooled or newly instantiated, and cities
 * outside return theirs to the pool.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

// 情報プレート管理制御.

public class InfoPlateController : App.SingletonMonoBehaviour<InfoPlateController> {
	// Inspector.
	[SerializeField]
	private GameObject      m_NamePlatePrefab = null;	// プレートネームのプレハブ.
	[SerializeField]
	private Transform		m_Root = null;				// プレートルート.
	
	
	/// <summary>
	/// This camera belongs to the header-and-footer canvas and turns screen positions back into
	/// plate world positions.
	/// </summary>
	private Camera m_CoversionCamera = null;	// カメラ.
    
	private bool m_Visible = false;				// 表示状態.
	private bool m_Active = false;				// 稼働状態.


	// プレートネーム情報.
	private class NamePlateInfo {
		/// <summary>
		/// m_PlateObj is null while the city is off-screen; a non-null plate belongs to this entry
		/// and is not in the pool.
		/// </summary>
		public GridPanelButton   m_CityData;	// 都市ボタンデータ
		public GameObject   	m_PlateObj;		// プレート.

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public NamePlateInfo(GridPanelButton city) {
			m_CityData = city;
			m_PlateObj = null;
		}
	}

	// プレート情報一覧.
	private List<NamePlateInfo> m_CityList = new List<NamePlateInfo>();

	// プレート一覧.
	private List<GameObject> m_NamePlates = new List<GameObject>();

	private Vector3 m_PrevUpdatePos;	// 前回の更新位置
	private float m_PrevUpdateZoom;		// 前回の拡縮率

	/// <summary>
	/// 表示ステータス.
	/// </summary>
	public bool visible { 
		get { return m_Visible; }
		set { m_Visible = value; }
	}

	/// <summary>
	/// 稼働ステータス.
	/// </summary>
	public bool active {
		get { return m_Active; }
		set { m_Active = value; }
	}

	/// <summary>
	/// 初期化.
	/// </summary>
	protected override void OnAwake() {
		base.OnAwake();

		m_CoversionCamera = App.SingletonMonoBehaviour<MenuManager>.Instance.GetCamera( MenuManager.CanvasType.HeaderAndFooter );

		// Both flags start true, so plates update from the first frame.
		m_Visible = true;
		m_Active = true;
		m_Root.gameObject.SetActive( true );
	}

	public void Initialize() {
	}

	// プレート情報を取得する.
	// 引数 : 都市ボタンデータ.
	private NamePlateInfo GetNamePlate(GridPanelButton cityData) {
		// 指定された都市ボタンデータが含まれているものを返す.
		var data = m_CityList.ToArray().Where(item => item.m_CityData == cityData).ToArray();
		// Returns the first match. AddNamePlate allows only one entry per button, so there is
		// never more than one.
		if (data.Length > 0) {
			return data[0];
		}
		return null;
	}

    /// <summary>
    /// 指定された都市ボタンデータからプレート情報を追加する.
    /// </summary>
	public void AddNamePlate(GridPanelButton cityData) {
        // すでに追加されていないかを検索.
		var plate = GetNamePlate(cityData);
		if (plate != null) { return; }

		// プレート情報を追加する.
        m_CityList.Add( new NamePlateInfo( cityData ) );
	}

    /// <summary>
    /// 指定された都市ボタンデータからプレート情報を削除する.
    /// </summary>
    public void DelNamePlate(GridPanelButton cityData) {
		// 該当プレートが存在するかを検索.
		var plate = GetNamePlate(cityData);
        if (plate == null) { return; }
		
		// プレートを非表示にして一覧から削除する.
		if (plate.m_PlateObj != null) {
			// The plate goes back to the pool inactive, ready for reuse.
			m_NamePlates.Add(plate.m_PlateObj);
			plate.m_PlateObj.SetActive(false);
		}
        m_CityList.Remove(plate);
    }

	/// <summary>
	/// 更新処理.
	/// </summary>
	private void Update() {
		if (m_Active && m_Visible)
		{
			// マップのトランスフォーム取得.
			Transform mapTransform = App.SingletonMonoBehaviour<FieldMapController>.Instance.transform;
			
			// ルートのゲームオブジェクトを有効にする.
			m_Root.gameObject.SetActive(true);
		
			for (int i = 0; i < m_CityList.Count; i++) {
				// グリッドの座標を取る.
				Vector2 cityPos = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(m_CityList[i].m_CityData.Data.pos.x, m_CityList[i].m_CityData.Data.pos.y, FieldMapTable.WorldOffsetType.Work2D );

				// プレートの位置を整形.
				cityPos.y -= 0.7f;
				// Adding the map's world position makes plates follow map scrolling. The earlier
				// 0.7 shift places each plate below its city.
				Vector3 screenPos = App.SingletonMonoBehaviour<GameCameraController>.Instance.GetWorld2Screen(cityPos + (Vector2)App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position);
				screenPos.z = 0.0f;

				// 画面内ならスクリーン表示を有効にする.
				if (screenPos.x >= 0 && screenPos.x < iPhoneScreen.CurrentScreenSizeX() && screenPos.y >= 0 && screenPos.y < iPhoneScreen.CurrentScreenSizeY()) {
					// Bounds are half-open, so x = 0 counts as on screen but x equal to the screen
					// width does not.
					PlateAllocate( m_CityList[i], screenPos );
				} else {
					// 画面外.
					PlateFree(m_CityList[i]);
				}
			}

			m_PrevUpdatePos = mapTransform.localPosition;	// 前の位置を記録
			m_PrevUpdateZoom = App.SingletonMonoBehaviour<GameCameraController>.Instance.GetOrthographicSize();

		} else {
			// Plates keep their city assignments while the root is off.
			m_Root.gameObject.SetActive(false);
		}
	}

	// プレートをプレートのリストに割り当てる.
	private void PlateAllocate( NamePlateInfo info, Vector3 screenPos ) {
		// プレートのオブジェクトがnullなら割り当てる.
		if (info.m_PlateObj == null) {

			// The first pooled plate is reused; a plate is instantiated only when the pool is
			// empty.
			if (m_NamePlates.Count > 0) {
				// リストから割り当てる.
				info.m_PlateObj = m_NamePlates[0];
				info.m_PlateObj.SetActive(true);

				m_NamePlates.Remove(info.m_PlateObj); 
			} else { 
				// 新しく割り当てる.
				GameObject namePlateObj = GameObject.Instantiate(m_NamePlatePrefab);
                if (namePlateObj != null)
                {
                    info.m_PlateObj = namePlateObj;
                    info.m_PlateObj.transform.parent = m_Root;
                    info.m_PlateObj.transform.localScale = Vector3.one;

                    info.m_PlateObj.SetActive(true);
                }
			}

			// 都市の名前を設定する.
			MasterData.MasterCityData masterCityData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCityData( info.m_CityData.Data.eventParamId );
			string cityName = "Unknown";
			
			if (masterCityData != null) {
				cityName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CityName, masterCityData.NameId, true );
			}
			
			// The label is set only when a plate is newly assigned to the city.
			Text text = info.m_PlateObj.GetComponentInChildren<Text>();
			if (text != null) {
				text.text = cityName;
			}
		}

		// プレートのオブジェクトを座標変換させて移動する.
		Vector3 pos = m_CoversionCamera.ScreenToWorldPoint( screenPos );
		pos.z = 0.0f;
		
		info.m_PlateObj.transform.position = pos;
	}

	// プレートの割り当て解除.
	private void PlateFree( NamePlateInfo info ) {
		// Cities without a plate are skipped, so freeing off-screen cities every frame never adds
		// a plate to the pool twice.
		if (info.m_PlateObj == null) { return; }
			
		m_NamePlates.Add(info.m_PlateObj);
		info.m_PlateObj.SetActive(false);

		info.m_PlateObj = null;
	}
}
