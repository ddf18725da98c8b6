/*
 * Turns pointer input on this object's full-screen 2D collider into panning, pinch zoom, taps and
 * long presses over a scrolling field. Panning never moves the cameras: the field and 3D map
 * transforms are shifted the opposite way, and zoom sets the orthographic size of both cameras and
 * rescales this object to cover the visible area. OnPointerDown records the press time and
 * position and sets pending flags, OnDrag clears them when the view pans, and OnPointerClick or
 * the 0.5 s long-press check in Update consumes them. Update also advances the timed moves started
 * by GotoTarget and ZoomToTarget. Tutorial mask flags can block click, press and drag separately.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MasterData;
using SoundControl;

/// <summary>
/// コントロールカメラ
/// </summary>
public class GameCameraController : App.SingletonMonoBehaviour<GameCameraController>
    , IPointerClickHandler
    , IDragHandler
    , IPointerDownHandler
    , IPointerUpHandler
{
    /// <summary>
    /// Latest screen position and per-event delta of one pinch finger; OnDrag fills slot 0 or 1 by
    /// pointerId and UpdateSwape reads both.
    /// </summary>
    private class TouchInfomation
    {
        public Vector2 position = Vector2.zero;		// タッチ位置
        public Vector2 delta    = Vector2.zero;		// デルタ
    }

    /// <summary>
    /// Min and Max bound the pinch zoom in UpdateSwape, and Max is also the size used when viewing
    /// another user's map; Default is the divisor in GetOrthographicSizeNormalized, so size 10
    /// reads as 2.0.
    /// </summary>
    const float ZoomSizeMin     = 2.0f;
    const float ZoomSizeDefault = 5.0f;
    const float ZoomSizeMax     = 20.0f;

	// ------------------------------------------
	// serialize field

	/// <summary>ルートカメラ</summary>
	[SerializeField] private Camera m_RouteCamera = null;

    /// <summary>
    /// Its size is kept equal to the route camera's in SetOrthographicSize; its own aspect is what
    /// GetScreen2WorldMapCamera uses to turn drag deltas into 3D map movement.
    /// </summary>
    [SerializeField] private Camera m_MapCamera = null;

    [SerializeField] private GameObject m_MapCameraRoot = null;

    /// <summary>フィールド </summary>
    [SerializeField] private Transform m_Field = null;


    /// <summary>フィールド </summary>
    [SerializeField] private Transform m_3DMap = null;


	// ------------------------------------------
	// private field

	/// <summary>ドラッグ有効フラグ </summary>
	private bool m_isDragEnable = false;

    /// <summary>撮影範囲のスケール </summary>
    private Vector3 m_ScreenScale = Vector3.zero;

    /// <summary>移動用ベース位置 </summary>
    private Vector3 m_targetBasePosition = Vector3.zero;

    /// <summary>目的地 </summary>
    private Vector3 m_TargetPosition = Vector3.zero;

    /// <summary>現在の線形補間パラメータ </summary>
    private float m_nowLerp = -1f;
    /// <summary>線形補間パラメータの変化量 </summary>
    private float m_LerpParam = 0f;

	/// <summary>
	/// Last zoom level chosen by pinching (or set in OnAwake); ResetZoomToSaved animates back to
	/// it, and UpdateSwape compares against it to skip unchanged pinches.
	/// </summary>
	private float m_savedZoom = ZoomSizeMax;
    //ズーム値 
    private float m_targetZoom = 0f;
    //　ズーム値変更線形補間パラメータ 
    private float m_ZoomLeap = 0f;
    /// <summary>
    /// A value below zero means no zoom animation is running; while running it climbs from 0 to 1
    /// at m_ZoomLeap per second.
    /// </summary>
    private float m_nowZoomLeapParam = -1f;

	/// <summary>タップ開始位置 </summary>
	private Vector2 m_BeginTapPosition = new Vector2( 0.0f, 0.0f );

    /// <summary>タッチ情報リスト 0のみ1以上の時はピンチとする </summary>
    private TouchInfomation[] m_touchInformation = new TouchInfomation[2];

    /// <summary>
    /// Set in OnPointerDown only in the Deco phase when the press hits a DecoCursol; while set, a
    /// one-finger drag moves the cursor instead of panning. Every pointer up clears it.
    /// </summary>
    private bool m_isLayoutDrag = false;       //レイアウトモードで特定位置にドラッグしているかをチェック フラグ
    /// <summary>
    /// Set on press when nothing on the field layer was hit (Deco phase) or in OtherMap, cleared by
    /// any pan, and consumed and reset by OnPointerClick.
    /// </summary>
    private bool m_findableLayout = false;     //レイアウトモードでタッチ開始位置が山になっているかをチェック フラグ
    /// <summary>
    /// Pending tap or long-press target. OnPointerDown sets it, a pan or a pointer up while isTouch
    /// clears it, and a fired long press or any completed click resets it.
    /// </summary>
    private bool m_findableButton = false;     //GridButtonのある場所をタッチしてかどうかのチェック (SugorokuPhace=0の時のみ有効)
    /// <summary>
    /// Set during a drag that passes over a harvestable object; it stops that drag from panning and
    /// blocks harvesting on click and long-press. It is reset only at the end of OnPointerClick.
    /// </summary>
    private bool m_isHarvestDrag = false;      //ハーベストなDrag中かどうか
    /// <summary>
    /// Press time; Update compares it with the 0.5 s long-press threshold, and both tap paths pass
    /// Time.time minus it as the interval.
    /// </summary>
    private float m_TapStartTime = 0f;         //タッチ開始時刻

    //チュートリアル対応
    private bool m_isTutorialMaskEnable = true;            //チュートリアル マスクをかけているならtrue
    /// <summary>
    /// When true, lets presses and one click through the mask; OnPointerDown leaves it set and
    /// OnPointerClick clears it, so one full tap passes.
    /// </summary>
    private bool m_isTutorialMaskTapOnce = false;          //チュートリアル マスク中に1回だけタップOK
    /// <summary>
    /// Consulted only while the mask is on and a tutorial is active; the one-tap flag does not
    /// unlock dragging.
    /// </summary>
    private bool m_isTutorialMaskDragEnable = false;       //チュートリアル マスク中にドラッグOK

    /// <summary>
    /// Counts two-finger drag events so the pinch is evaluated on every second event, after both
    /// fingers have had a chance to report.
    /// </summary>
    private int m_onDragCount = 0;
    private int m_counter = 0;


    //----------------------------------------------
    //-- 関数 
    //----------------------------------------------
    protected override void OnAwake()
    {
        // Both entries must exist before OnDrag writes positions into them.
        m_touchInformation[0] = new TouchInfomation();
        m_touchInformation[1] = new TouchInfomation();

        // The collider stays off until Initialize switches it on; Initialize is the only place
        // that re-enables it.
        this.GetComponent<Collider2D>().enabled = false;

		// ウィンドウに対する撮影範囲は固定なので、撮影範囲を正方形だと見たてて矩形を求める。
		float side = m_RouteCamera.orthographicSize * 2.0f;
		// The saved zoom starts as the scene camera's size and is replaced by ZoomSizeMax below
		// when another user's map is shown.
		m_savedZoom = m_RouteCamera.orthographicSize;

		// x方向の奥行きはアスペクト比で稼ぐ。
		m_ScreenScale = new Vector3( side * m_RouteCamera.aspect, side, 0.0f );
		// The object is scaled to the visible world area: size 5 with aspect 0.5625 gives side 10
		// and scale (5.625, 10, 0).
		this.transform.localScale = m_ScreenScale;


        // On the player's own map the scene size is kept, but SetOrthographicSize still runs so
        // the map camera matches and the field gets clamped.
        if (GameSceneController.Instance.IsNowMyMap)
        {
            SetOrthographicSize(m_RouteCamera.orthographicSize);
        }
        else
        {
            SetOrthographicSize(ZoomSizeMax);
            m_savedZoom = ZoomSizeMax;
        }

        base.OnAwake();
    }

	/// <summary>
	///  初期化 
	/// </summary>
	public void Initialize()
	{
		// Re-enables the collider disabled in OnAwake, letting pointer events start.
		this.GetComponent<Collider2D>().enabled = true;

        
        // Either object may be missing; the RawImage is handed to the capture component only when
        // both exist.
        if (m_RouteCamera != null && GameMenuController.Instance != null)
        {
            ScreenCaptureAndRenderCamera cap = m_RouteCamera.GetComponent<ScreenCaptureAndRenderCamera>();
            RawImage fullScreen = GameMenuController.Instance.FullScreenImage;

            if (cap != null && fullScreen != null)
            {
                cap.SetRawImage(fullScreen);
            }
        }

        //チュートリアル対応
        if (TutorialManager.Instance != null)
        {
            // The mask starts on; it is switched off here when no tutorial is running, otherwise
            // it stays on until SetTutorialMaskEnd.
            if (!TutorialManager.Instance.IsNowEnableTutorial())
            {
                m_isTutorialMaskEnable = false;
            }
        }

    }

	/// <summary>
	///  カメラ位置をセットアップ 
	/// </summary>
	public void SetCameraPosition( Vector3 position )
	{
		// z方向は奥行きにつながるのでゼロ初期化する。
		Vector3 newPosition = new Vector3( position.x, position.y, 0.0f );
		// The view moves by moving content the opposite way: a camera position of (3, 2, 7) puts
		// the field and 3D map at (-3, -2, 0). GotoTarget reads the current camera position back
		// by negating this value.
		m_Field.transform.localPosition = -newPosition;		// 注意：カメラの移動方向と反対にフィールドが移動するのでここではマイナスで。
		m_3DMap.transform.localPosition = -newPosition;     // 注意：カメラの移動方向と反対にフィールドが移動するのでここではマイナスで。
	}

	/// <summary>
	///  カメラスクロールを有効にするか 
	/// </summary>
	public void SetScrollEnable( bool flag )
	{
		// Checked by OnPointerDown and OnDrag; OnPointerClick does not test it, but with presses
		// blocked its pending flags stay cleared.
		m_isDragEnable = flag;
	}


    //チュートリアル対応
    public void SetTutorialMaskEnable( bool flag )
    {
        m_isTutorialMaskEnable = flag;
    }

    public void SetTutorialMaskTapOnce(bool flag)
    {
        m_isTutorialMaskTapOnce = flag;
    }

    public void SetTutorialMaskDragEnable(bool flag)
    {
        m_isTutorialMaskDragEnable = flag;
    }

    /// <summary>
    /// Clears all three mask flags, leaving input ungated by the tutorial.
    /// </summary>
    public void SetTutorialMaskEnd()
    {
        m_isTutorialMaskEnable = false;
        m_isTutorialMaskTapOnce = false;
        m_isTutorialMaskDragEnable = false;
    }

    /// <summary>
    /// Turns the mask back on and withdraws any one-tap or drag exception.
    /// </summary>
    public void SetTutorialMaskStart()
    {
        m_isTutorialMaskEnable = true;
        m_isTutorialMaskTapOnce = false;
        m_isTutorialMaskDragEnable = false;
    }

	/// <summary>
	///  タップ 
	/// </summary>
	public void OnPointerClick( PointerEventData eventData )
	{
        //チュートリアル対応
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial())
        {
            // The one-tap exception is consumed here; without it an active mask drops the click
            // before any flag reset at the end of the method.
            if (m_isTutorialMaskTapOnce)
            {
                m_isTutorialMaskTapOnce = false;
            }
            else
            {
                if (m_isTutorialMaskEnable)
                {
                    return;
                }
            }
        }

		// Only OtherMap and Wait have their own cases; every other phase, including Deco, takes
		// the default branch.
		switch( GameSceneController.Instance.currentPhase )
		{
			case GameSceneController.GamePhase.OtherMap:
            { 
                // On a visited map a tap on a deco only opens a read-only detail dialog built from
                // that user's data.
                if( m_findableLayout )
                {
                    int deco = FieldMapController.Instance.GetDeco(eventData.position);
                    
                    Debug.Log("Found UniqueID:" + deco);
                    OtherUserData otherUserData = GameSceneController.Instance.GetNowUserData();

                    // The lookup returns a positive unique id when a deco lies under the tap; zero
                    // or below does nothing.
                    if ( deco > 0 && otherUserData != null)
                    {
                        SoundManager.Instance.SePlay("SE_sys_tap", false);
                        UserDecopartsData uniquedata = GameSceneController.Instance.GetNowUserData().GetDecopartsData(deco);
                        DecoPartsDetailWindow.OpenParameter prm = new DecoPartsDetailWindow.OpenParameter();
                        prm.Id = uniquedata.MasterId;
                        DialogParameter.OpenParameter viewprm = new DialogParameter.OpenParameter(string.Empty);

                        // Keeps the parameter's own title and description and passes the detail
                        // parameter as the last argument.
                        viewprm.Set(viewprm.Title, viewprm.Description, null, prm);
                        MenuDialogManager.Instance.OpenDialog(MenuDialogId.DecoPartsDetial, null, viewprm, true);
                    }
                }
                break;
            }
			    
			// When the cursor is already shown, a tap moves it to the tapped point; otherwise the
			// tap can open a deco's layout menu and a block's leveling dialog.
			default:
			{
                if( m_findableLayout )
                {
                    //すでにカーソルは出している状態
                    if (FieldMapController.Instance.IsActivateDecoCursol())
                    {
                        Vector3 OriginalPosition = Vector3.zero;

                        // The screen point is first made relative to the screen centre because
                        // GetScreen2World only scales. On 1136x640 with size 5 and aspect 1.775, a
                        // tap at (868, 320) becomes (300, 0), then x = 300/1136 × 17.75 ≈ 4.69
                        // world units.
                        Vector2 worldPosition = eventData.position;
                        worldPosition.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
                        worldPosition.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;

                        OriginalPosition = (Vector3)GetScreen2World(worldPosition);
                        // The cursor position is passed relative to the FieldMapController's
                        // transform.
                        OriginalPosition -= FieldMapController.Instance.transform.position;

                        FieldMapController.Instance.DecoCursolPosSet(OriginalPosition, true);

                    }
                    else
                    {
                        // No cursor yet: look for a deco under the tap to open its layout menu.
                        int deco = FieldMapController.Instance.GetDeco(eventData.position);
                        
                        Debug.Log("Found UniqueID:" + deco);

                        if (deco > 0)
                        {
                            SoundManager.Instance.SePlay("SE_sys_tap", false);
                            UserDecopartsData uniquedata = UserDataManager.Instance.Items.GetDecopartsData(deco);

                            LayoutMenuParam param = new LayoutMenuParam();
                            param.DecoPartsId = uniquedata.MasterId;
                            param.DecoUniqueId = uniquedata.UniqueId;
                            param.CanRemove = true;
                            // Removal is offered for every deco here, while inversion depends on
                            // the deco's master data.
                            param.CanRoll = uniquedata.MasterData.EnableInvert;

                            DialogParameter.OpenParameter prm = new DialogParameter.OpenParameter(string.Empty);
                            prm.Set(prm.Title, prm.Description, null, param);
                            // The layout menu's close result is ignored.
                            MenuDialogManager.OnDialogClose Close = (object arg) =>
                            {
                                return;
                            };
                            MenuDialogManager.Instance.OpenDialog( MenuDialogId.SystemDialogLast, Close, prm, false);
                        }

                        //整地した
                        int map_id = FieldMapController.Instance.GetBlock( eventData.position );
                        if (map_id >= 0)
                         {
                            // In a tutorial the break leaves the switch, so the flag reset at the
                            // end of the method still runs.
                            if (TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial())
                            {
                                break;
                            }

                            SoundManager.Instance.SePlay("SE_sys_tap", false);

                            // Menu interaction and scrolling are disabled while the leveling
                            // dialog is open; each declining or failing close path below turns
                            // both back on.
                            GameMenuController.Instance.CloseDecoPartsList();
                            if (GameMenuController.Instance != null)
                            {
                                GameMenuController.Instance.SetInteractable(false);
                            }
                            SetScrollEnable(false);
                            
                            LevelingGroundWindow.OpenParameter prm = new LevelingGroundWindow.OpenParameter();
                            prm.TargetMapId = map_id;
                            string text = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 2600001, true);
                            DialogParameter.OpenParameter viewprm = new DialogParameter.OpenParameter(text);
                            viewprm.Set(viewprm.Title, viewprm.Description, null, prm);

                            // Any result other than Yes, including a missing close parameter,
                            // restores input and stops.
                            MenuDialogManager.OnDialogClose Close = (object arg) =>
                            {
                                var dialogResult = arg as DialogParameter.CloseParameter;
                                if (dialogResult == null || dialogResult.Result != DialogParameter.ResultType.Yes)
                                {
                                    if (GameMenuController.Instance != null)
                                    {
                                        GameMenuController.Instance.SetInteractable(true);
                                    }
                                    SetScrollEnable(true);
                                    return;
                                }

                                // Only blocks of the Elastic type need a resource check; any other
                                // type, or missing info, goes straight to RemoveBlock(map_id,
                                // false).
                                var paramData = FieldMapController.Instance.GetBlockInfo(map_id);
                                if (paramData != null && paramData.Type == (int)MasterFieldDevelopmentData.DevType.Elastic)
                                {
                                    int userParam = 0;
                                    // Reads the player's stock of the required item kind; an
                                    // unlisted kind leaves 0, so any positive requirement falls to
                                    // the gem path.
                                    switch ((GameDefs.RewardItemType)paramData.NeedItemType)
                                    {
                                        case GameDefs.RewardItemType.Coin:
                                            userParam = UserDataManager.Instance.Profile.m_Coin;
                                            break;
                                        case GameDefs.RewardItemType.Apple:
                                            userParam = UserDataManager.Instance.Profile.m_Apple;
                                            break;
                                        case GameDefs.RewardItemType.Diamond:
                                            userParam = UserDataManager.Instance.Profile.m_Gem;
                                            break;
                                        case GameDefs.RewardItemType.Dice:
                                            userParam = UserDataManager.Instance.Profile.NumMove;
                                            break;
                                        case GameDefs.RewardItemType.Crystal:
                                            userParam = UserDataManager.Instance.Items.GetCrystalNum(paramData.NeedItemId);
                                            break;
                                        case GameDefs.RewardItemType.Board:
                                            userParam = UserDataManager.Instance.Items.GetBoardItemNum(paramData.NeedItemId);
                                            break;
                                        default:
                                            break;
                                    }
                                    // Example: NeedItemNum 10 with 4 in stock opens a second
                                    // leveling dialog in gem mode instead of removing the block.
                                    if (paramData.NeedItemNum > userParam)
                                    {
                                        LevelingGroundWindow.OpenParameter param = new LevelingGroundWindow.OpenParameter();
                                        param.TargetMapId = map_id;
                                        param.IsGemOpe = true;
                                        string title = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 2600001, true);
                                        DialogParameter.OpenParameter prm2 = new DialogParameter.OpenParameter(title);
                                        prm2.Set(prm2.Title, prm2.Description, null, param);

                                        MenuDialogManager.OnDialogClose CloseLevel = (object arg2) =>
                                        {
                                            var dialogResult2 = arg2 as DialogParameter.CloseParameter;
                                            if (dialogResult2 == null || dialogResult2.Result != DialogParameter.ResultType.Yes)
                                            {
                                                if (GameMenuController.Instance != null)
                                                {
                                                    GameMenuController.Instance.SetInteractable(true);
                                                }
                                                SetScrollEnable(true);
                                                return;
                                            }
                                            // With too few gems the shortage dialog opens and
                                            // input is restored; otherwise the block is removed in
                                            // gem mode.
                                            if (paramData.PriceGem > UserDataManager.Instance.Profile.m_Gem)
                                            {
                                                OpenGemShortageWindow();
                                                if (GameMenuController.Instance != null)
                                                {
                                                    GameMenuController.Instance.SetInteractable(true);
                                                }
                                                SetScrollEnable(true);
                                            }
                                            else
                                            {
                                                FieldMapController.Instance.RemoveBlock(map_id, true);
                                            }

                                        };
                                        MenuDialogManager.Instance.OpenDialog(MenuDialogId.LevelingGround, CloseLevel, prm2, true);
                                        // Returning here keeps the non-gem RemoveBlock below from
                                        // also running.
                                        return;
                                    }

                                }
                                FieldMapController.Instance.RemoveBlock(map_id, false);
                            };
                            MenuDialogManager.Instance.OpenDialog( MenuDialogId.LevelingGround, Close, viewprm, true );
                        }
                    }
                }
                break;
		    }

            // Wait phase: resolve a pending tap on a grid button, friend piece or harvestable
            // object.
            case GameSceneController.GamePhase.Wait :	// 0 の時
			{
                if (m_findableButton)
                {
                    Ray ray = m_RouteCamera.ScreenPointToRay(eventData.position);
                    // Collects every field-layer collider along the ray up to the far clip
                    // distance, not just the first.
                    RaycastHit2D[] hits = Physics2D.RaycastAll(ray.origin, ray.direction, m_RouteCamera.farClipPlane, 1 << LayerDefs.LayerField);

                    if (hits.Length > 0)
                    {
                        //フィールド状のRayキャストのコライダーの内、一番近いボタンを選択させる(ヒエラルキーが下の方が、手前な為、ボタンが財宝や灯台などの下にあると
                        //ボタンを選択出来ない場合があるのを回避する
                        int select = -1;

                        // Chooses the eligible hit whose collider bounds centre is closest to the
                        // ray origin in x and y; with centres 1.2 and 0.4 away the second wins.
                        Vector2 temppos = new Vector2(ray.origin.x, ray.origin.y);

                        Vector2 mindist = Vector2.zero;

                        var state = GameSugorokuPartController.Instance.state;

                        for (int i = 0; i < hits.Length; i++)
                        {
                            //タップした箇所がスゴロク上だったら予約されていない場所にはボタンを出さない
                            if (state == GameSugorokuPartController.State.SelectGrid || state == GameSugorokuPartController.State.PlayerExtMove)
                            {
                                // While a grid is being selected, only reserved GridPanelButtons
                                // count; if none qualify, select stays -1 and nothing happens.
                                GridPanelButton pbutton = hits[i].collider.GetComponent<GridPanelButton>();

                                if (pbutton == null || !pbutton.isReserve)
                                {
                                    continue;
                                }
                            }

                            if (select == -1)
                            {
                                select = i;
                                mindist = new Vector2(hits[i].collider.bounds.center.x, hits[i].collider.bounds.center.y) - temppos;
                            }
                            else
                            {
                                Vector2 tempdist = new Vector2(hits[i].collider.bounds.center.x, hits[i].collider.bounds.center.y) - temppos;

                                if (tempdist.magnitude < mindist.magnitude)
                                {
                                    select = i;
                                    mindist = tempdist;
                                }
                            }
                        }

                        
                        if (select != -1 && hits[select].collider != null)
                        {
                            RaycastHit2D hit = hits[select];

                            GridPanelButton gridPanelButton = hit.collider.GetComponent<GridPanelButton>();
                            FriendPlayerPiece friendPlayerPiece = hit.collider.GetComponent<FriendPlayerPiece>();

                            if (gridPanelButton != null)
                            {
                                bool gridflag = true;
                                var state_2 = GameSugorokuPartController.Instance.state;

                                // Outside grid selection, when DecoDispState() returns 1, Station
                                // and Itemshop buttons ignore the tap.
                                if (state_2 != GameSugorokuPartController.State.SelectGrid && state_2 != GameSugorokuPartController.State.PlayerExtMove)
                                {
                                    if (GameCameraControllerUtil.DecoDispState() == 1)
                                    {
                                        //マップには強制表示でショップかスタジアムの場合は何もしない
                                        if(gridPanelButton.gridType == GridType.Station || gridPanelButton.gridType == GridType.Itemshop)
                                        {
                                            gridflag = false;
                                        }
                                        
                                    }
                                }

                                if (gridflag)
                                {
                                    // Measured from the press, or from the last pointer up that
                                    // found isTouch set, since OnPointerUp also resets the start
                                    // time.
                                    float interval = Time.time - m_TapStartTime;

                                    if( gridPanelButton.Panel != null )
                                    {
                                        // A button with a Panel reports OnSelectGrid, one without
                                        // reports OnTapGrid, both sent to the handler found
                                        // through the given tag and name.
                                        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>(
                                            "GameManager",
                                            "GameSceneController",
                                            null,
                                            (reciever, y) => reciever.OnSelectGrid(gridPanelButton.Panel, interval));
                                    }
                                    else
                                    {
                                        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuTapGridHandler>(
                                            "GameManager",
                                            "GameSceneController",
                                            null,
                                            (reciever, y) => reciever.OnTapGrid(gridPanelButton, interval));
                                    }
                                }
                            }
                            else if (friendPlayerPiece != null)
                            {
                                //フレンドのプレイヤーコマをタップした時
                                StartCoroutine(FriendAPI.CallProfile(friendPlayerPiece.GetUserData().UserId));
                            }

                            //ハーベストがタップされた
                            DecoInfo deco = hit.collider.GetComponent<DecoInfo>();
                            // Checked separately from the grid and friend cases, so one collider
                            // can trigger both; skipped when the same gesture already harvested
                            // during a drag.
                            if (deco != null)
                            {
                                //Drag中のタップだったら実行しない
                                if (!m_isHarvestDrag)
                                {
                                    deco.Harvest(true, true, true);
                                }

                            }
                        }
                    }
                    else
                    {
                        //どこでもタップしても、山のバグ修正
                        int ret =  FieldMapController.Instance.GetAd(eventData.position);
                        if (ret >= 0)
                        {
                            SoundManager.Instance.SePlay("SE_sys_tap", false);
                        }
                    }

                }

                break;
			}
		}

        // Pending state is cleared after each click that got past the tutorial gate, so the next
        // press starts fresh.
        m_findableButton = false;
        m_findableLayout = false;
        m_isHarvestDrag = false;
	}


    public void OnPointerDown(PointerEventData eventData)
    {
        // With scrolling disabled no press is recorded, so no tap, long press or layout drag can
        // start.
        if(m_isDragEnable == false)
        {
            return;
        }

        //チュートリアル対応
        if (TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial())
        {
            // The one-tap exception lets the press through without consuming it; OnPointerClick
            // consumes it.
            if (m_isTutorialMaskTapOnce)
            {

            }
            else
            {
                if (m_isTutorialMaskEnable)
                {
                    return;
                }
            }
        }

        m_TapStartTime = Time.time;
        m_BeginTapPosition = eventData.position;

        // Deco phase: a hit on the cursor starts a layout drag, a hit on nothing allows a layout
        // tap, and a hit on any other field collider sets neither.
        if (GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.Deco)
        {
            Ray ray = m_RouteCamera.ScreenPointToRay(eventData.position);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, m_RouteCamera.farClipPlane, 1 << LayerDefs.LayerField);

            if (hit.collider != null)
            {
                DecoCursol deco = hit.collider.GetComponent<DecoCursol>();
                if (deco != null)
                {
                    Debug.Log("Layout Drag Start");
                    m_isLayoutDrag = true;
                }
            }
            else
            {
                m_findableLayout = true;
            }
        }
        else if (GameSceneController.Instance.currentPhase == GameSceneController.GamePhase.OtherMap)
        {
            // On a visited map a layout tap is allowed unless the press lands on the harvest batch
            // object while harvests remain; with no user data nothing is set.
            OtherUserData data = GameSceneController.Instance.GetNowUserData();
            if (data != null)
            {
                if (data.LastHarvestCount > 0)
                {
                    if (FieldMapController.Instance.CheckHitHarvestBatchObject(eventData.position))
                    {
                        
                    }
                    else
                    {
                        m_findableLayout = true;
                    }

                }
                else
                {
                    m_findableLayout = true;
                }
            }
            
        }
        else
        {
            // Other phases: a pending tap is armed when the first field-layer hit carries a grid
            // button, deco or friend piece component.
            Ray ray = m_RouteCamera.ScreenPointToRay(eventData.position);
            RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, m_RouteCamera.farClipPlane, 1 << LayerDefs.LayerField);

            if (hit.collider != null)
            {
                GridPanelButton gridPanelButton = hit.collider.GetComponent<GridPanelButton>();
                DecoInfo deco = hit.collider.GetComponent<DecoInfo>();
                FriendPlayerPiece friendPlayerPiece = hit.collider.GetComponent<FriendPlayerPiece>();

                if (gridPanelButton != null || deco != null || friendPlayerPiece != null)
                {
                    m_findableButton = true;
                }
            }

            GameSugorokuPartController.State state = GameSugorokuPartController.Instance.state;

			// Outside grid selection, a press on the harvest batch object while decos are shown
			// cancels the pending tap.
			if(state != GameSugorokuPartController.State.SelectGrid && state != GameSugorokuPartController.State.PlayerExtMove)
			{
				if (FieldMapController.Instance.IsDecoDisp())
				{
					if (FieldMapController.Instance.CheckHitHarvestBatchObject(eventData.position))
					{
						m_findableButton = false;
					}
				}
			}

            // Checked last, so an ad under the finger re-arms the pending tap even after the
            // harvest check cleared it.
            if (FieldMapController.Instance.GetAd(eventData.position) > 0)
            {
                m_findableButton = true;
            }
        }

    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // The layout drag ends on every pointer up, before the isTouch check.
        if (m_isLayoutDrag)
        {
            Debug.Log("Layout Drag End");
        }

        m_isLayoutDrag = false;

        if (GameSceneController.Instance != null)
        {
            // EventSystems sends pointer up before click, so clearing the flags here leaves the
            // following click with nothing to act on; the start time is reset as well.
            if (GameSceneController.Instance.isTouch)
            {
                m_findableButton = false;
                m_findableLayout = false;
                m_TapStartTime = Time.time;
                return;
            }
            else
            {
                GameSceneController.Instance.SetNowTouch();
            }

        }
    }

	//----------------------------------------------
	//-- public メソッド 
	//----------------------------------------------

	/// <summary>
	///  カメラ位置の変更 
	/// </summary>
	public void SetCamera( Vector3 position )
	{
		// Jumps directly, without the timed move that GotoTarget starts.
		SetCameraPosition( position );
	}

	/// <summary>
	/// 次の目的地に移動開始 
	/// </summary>
	public void GotoTarget( Vector3 position, float time )
	{

         Debug.Log("Gototarget Pos:" + position.x + " " + position.y + " " + position.z);

        // Starts a timed move: progress 0 and a rate of 1/time per second, so time 0.5 finishes in
        // about half a second. A time of 0 gives an infinite rate and the move completes on the
        // next Update with a positive frame time.
        this.m_nowLerp = 0f;
        this.m_LerpParam = 1.0f / time;

        // The start point is the current camera position, recovered by negating the field's
        // offset.
        this.m_targetBasePosition = -m_Field.transform.localPosition;
        this.m_TargetPosition = position;

    }

    /// <summary>
    ///  ターゲットをズーム
    /// </summary>
    public void ZoomToTarget( float zoomsize, float time )
    {
        // Starts a zoom animation toward zoomsize at 1/time per second; it does not change
        // m_savedZoom.
        this.m_nowZoomLeapParam = 0f;
        this.m_ZoomLeap = 1.0f / time;
        this.m_targetZoom = zoomsize;
    }

	/// <summary>
	/// 保存したズーム状態へ戻る
	/// </summary>
	public void ResetZoomToSaved(float time)
	{
		this.ZoomToTarget(m_savedZoom, time);
	}

	/// <summary>
	///  ドラッグ 
	/// </summary>
	public void OnDrag( PointerEventData eventData )
	{
        //チュートリアル対応
        if ((TutorialManager.Instance != null && TutorialManager.Instance.IsNowEnableTutorial()) && m_isTutorialMaskEnable)
        {
            // Blocks dragging only when a tutorial is active and the mask is on, unless drag was
            // explicitly allowed.
            if (m_isTutorialMaskDragEnable)
            {

            }
            else
            {
                return;
            }

        }

        if (m_isDragEnable == false )
        {
            return;
        }

        // m_counter is incremented here and read nowhere else in this class.
        m_counter++;

        // Branches on the number of physical touches; with mouse input Input.touchCount is 0 and
        // neither branch runs.
        if (Input.touchCount == 2)
        {
            // Only pointer ids 0 and 1 are stored; events from any other id still count toward the
            // every-second-event pinch.
            if (eventData.pointerId == 0)
            {
                m_touchInformation[0].position = eventData.position;
                m_touchInformation[0].delta = eventData.delta;
            }
            else if (eventData.pointerId == 1)
            {
                m_touchInformation[1].position = eventData.position;
                m_touchInformation[1].delta = eventData.delta;
            }

            m_onDragCount++;
            if (m_onDragCount == 2)
            {
                this.UpdateSwape();
                m_onDragCount = 0;
            }
        }
        else if (Input.touchCount == 1)
        {
            // A layout drag moves the deco cursor by the world-sized delta and does not pan.
            if (m_isLayoutDrag)
            {
                Vector2 screen_diff = GetScreen2World(eventData.delta);
                Vector3 world_diff = Vector3.zero;
                world_diff.x = screen_diff.x;
                world_diff.y = screen_diff.y;

                FieldMapController.Instance.MoveDecoCursol(world_diff, true);

            }
            else
            {
                //ハーベストドラッグの可能性がある
                //ドラッグ時にRayキャストして当たっていたらドラッグ始動フラグを作成

                Ray ray = m_RouteCamera.ScreenPointToRay(eventData.position);
                // Each drag event over a DecoInfo harvests it and marks the gesture as a harvest
                // drag, which stays set until a click resets it.
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, m_RouteCamera.farClipPlane, 1 << LayerDefs.LayerField);


                if (hit.collider != null)
                {
                    DecoInfo deco = hit.collider.GetComponent<DecoInfo>();
                    if (deco != null)
                    {
                        deco.Harvest(true, true, true);
                        m_isHarvestDrag = true;
                    }
                }

                var state = GameSugorokuPartController.Instance.state;

                // Sliding over the harvest batch object while decos are shown, outside grid
                // selection, also counts as a harvest drag.
                if (state != GameSugorokuPartController.State.SelectGrid && state != GameSugorokuPartController.State.PlayerExtMove)
                {
                    if (FieldMapController.Instance.IsDecoDisp())
                    {
                        if (FieldMapController.Instance.CheckHitHarvestBatchObject(eventData.position))
                        {
                            m_isHarvestDrag = true;
                        }
                    }
                }

                //ハーベストのドラッグだった場合は移動しない
                if (m_isHarvestDrag)
                {
                    return;
                }


                //移動量 
                Vector2 fieldDelta = GetScreen2World(eventData.delta);
                Vector3 fieldMove = Vector3.zero;

                fieldMove.x = fieldDelta.x;
                fieldMove.y = fieldDelta.y;
                m_Field.position += fieldMove;

                Vector2 mapDelta = GetScreen2WorldMapCamera(eventData.delta);
                Vector3 mapMove = Vector3.zero;

                mapMove.x = mapDelta.x;
                mapMove.y = mapDelta.y;
                m_3DMap.transform.position += mapMove;

                //ドラッグ中はカーソル移動はしない
                FieldMapController.Instance.MoveDecoCursol(Vector3.zero, false);

                // Any pan cancels a pending layout tap or button tap, so a drag never ends in a
                // tap or long press.
                if (m_findableLayout)
                {
                    m_findableLayout = false;
                }

                if (m_findableButton)
                {
                    m_findableButton = false;
                }
                
                // Pushes the field back inside its limits after each pan step.
                this.FieldLimitAdjust();
            }
        }
	}


    //タップ開始の場所がGridButtonでその場所でのタップ終了時刻が一定時間以上だった場合
    //ドラッグ中じゃない場合にGridButton情報を表示させる
    void Update()
    {
        // Timed moves and zoom advance every frame before the long-press check.
        this.UpdateToTargetPosition();
        this.UpdateZoom();

		switch (GameSceneController.Instance.currentPhase)
		{
			// もしGridButtonがArrayにあっている場合は一定時間押しっぱで情報が。
			case GameSceneController.GamePhase.Wait:
			{
                // A long press fires once the press has lasted more than 0.5 s with a button
                // pending and no harvest drag.
                if (m_findableButton && m_isHarvestDrag == false)
                {
                    if (Time.time - m_TapStartTime > 0.5f)
                    {
                        // Uses the press position and the first collider hit, not the
                        // nearest-centre choice made on click.
                        Ray ray = m_RouteCamera.ScreenPointToRay(m_BeginTapPosition);
                        RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, m_RouteCamera.farClipPlane, 1 << LayerDefs.LayerField);
                        if (hit.collider != null)
                        {
                            GridPanelButton gridPanelButton = hit.collider.GetComponent<GridPanelButton>();

                            if (gridPanelButton != null)
                            {
                                bool gridflag = true;
                                var state = GameSugorokuPartController.Instance.state;

                                if (state != GameSugorokuPartController.State.SelectGrid && state != GameSugorokuPartController.State.PlayerExtMove)
                                {
                                    // Same Station and Itemshop filter as on click, applied when
                                    // DecoDispState() returns 1 outside grid selection.
                                    if (GameCameraControllerUtil.DecoDispState() == 1)
                                    {
                                        //マップには強制表示でショップかスタジアムの場合は何もしない
                                        if (gridPanelButton.gridType == GridType.Station || gridPanelButton.gridType == GridType.Itemshop)
                                        {
                                            gridflag = false;
                                        }

                                    }
                                }

                                if (gridflag)
                                {
                                    float interval = Time.time - m_TapStartTime;

                                    if (gridPanelButton.Panel != null)
                                    {
                                        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuSelectGridHandler>(
                                            "GameManager",
                                            "GameSceneController",
                                            null,
                                            (reciever, y) => reciever.OnSelectGrid(gridPanelButton.Panel, interval));
                                    }
                                    else
                                    {
                                        GameObjectUtil.CallExecuteEventToFindGameObjectWithTag<ISugorokuTapGridHandler>(
                                            "GameManager",
                                            "GameSceneController",
                                            null,
                                            (reciever, y) => reciever.OnTapGrid(gridPanelButton, interval));
                                    }
                                }

                                // Cleared once a grid button was hit, so the long press fires once
                                // and the later click finds nothing pending; any other hit keeps
                                // it set and retries every frame.
                                m_findableButton = false;
                            }
                        }
                    }
                }

                break;
			}
			default:
			{
				break;
			}
		}
    }

    private void UpdateToTargetPosition()
    {
        // Negative progress means no move is running. Example: rate 2 and 0.1 s frames advance 0.2
        // per frame, so the move ends after about five frames.
        if (this.m_nowLerp >= 0f)
        {
            this.m_nowLerp += this.m_LerpParam * Time.deltaTime;
            if (this.m_nowLerp >= 1f)
            {
                // The final frame snaps exactly to the target and marks the move finished.
                this.SetCameraPosition(this.m_TargetPosition);
                this.m_targetBasePosition = Vector3.zero;
                this.m_nowLerp = -1f;
            }
            else
            {
                // Interpolates linearly from the start point captured in GotoTarget.
                Vector3 position = Vector3.Lerp(this.m_targetBasePosition, this.m_TargetPosition, this.m_nowLerp);
                this.SetCameraPosition(position);
            }
        }
    }

    private void UpdateZoom()
    {
        // Negative progress means no zoom is running; on completion the target size is set
        // exactly.
        if (this.m_nowZoomLeapParam >= 0f)
        {
            this.m_nowZoomLeapParam += this.m_ZoomLeap * Time.deltaTime;
            if (this.m_nowZoomLeapParam >= 1f)
            {
                this.m_nowZoomLeapParam = -1f;
                this.SetOrthographicSize(this.m_targetZoom);
            }
            else
            {
                // SmoothStep starts from the camera's current size, which changes each frame, so
                // the approach is not a fixed curve between the original and target sizes.
                float zoom = Mathf.SmoothStep(this.m_RouteCamera.orthographicSize, this.m_targetZoom, this.m_nowZoomLeapParam);
                this.SetOrthographicSize(zoom);
            }
        }
    }





    /// <summary>
    /// スワイプ
    /// </summary>
    private void UpdateSwape()
    {
        //ズーム中はスワイプがOKにしているので、最後に取っておく 
        if (m_nowZoomLeapParam >= 0f)
        {
            // Pinches are ignored while a zoom animation is running.
            return;
        }

        Vector2 position;

        // Both fingers' positions and deltas are converted to world units so their distances can
        // be compared.
        Vector2 position0 = this.GetScreen2World(this.m_touchInformation[0].position);
        Vector2 position1 = this.GetScreen2World(this.m_touchInformation[1].position);
        Vector2 delta0 = this.GetScreen2World(this.m_touchInformation[0].delta);
        Vector2 delta1 = this.GetScreen2World(this.m_touchInformation[1].delta);

        Vector2 prev0 = position0 - delta0;
        Vector2 prev1 = position1 - delta1;

        // Ratio of the current finger spread to the previous one: spreading from 4 to 5 units
        // gives 1.25, and size 10 becomes 10 / 1.25 = 8, a zoom in.
        float swape = Vector2.Distance(position0, position1) / Vector2.Distance(prev0, prev1);

        // The average of the two finger deltas pans the view along with the zoom.
        position = (delta1 + delta0) * 0.5f;

        float next = Mathf.Clamp(this.m_RouteCamera.orthographicSize / swape, ZoomSizeMin, ZoomSizeMax);
        // Compares with m_savedZoom rather than the camera's size; when the clamped value has not
        // changed, as when pinching past size 2, neither zoom nor pan happens.
        if ( App.Math.NearEqual( next, m_savedZoom, 1e-6f ) )
        {
            return;
        }

        // The pinched size becomes the level that ResetZoomToSaved returns to.
        m_savedZoom = next;
        this.SetOrthographicSize(next);

        Vector3 move = Vector3.zero;
        move.x = position.x;
        move.y = position.y;
        // Both transforms move by the same route camera amount here, unlike OnDrag which converts
        // the map move with the map camera.
        m_Field.position += move;
		m_3DMap.position += move;
    }

	/// <summary>
	///  スクリーン座標をワールド座標に変換 
	/// </summary>
	public Vector2 GetScreen2World( Vector2 position )
	{
		// Scales only and adds no offset, so it suits deltas directly; positions need the
		// half-screen offset removed first. A full screen width maps to aspect × 2 × orthographic
		// size.
		position.x /= iPhoneScreen.CurrentScreenSizeX();
		position.y /= iPhoneScreen.CurrentScreenSizeY();

		float value2 = m_RouteCamera.orthographicSize * 2.0f;

		position.x *= m_RouteCamera.aspect * value2;
		position.y *= value2;

		return position;
	}

	/// <summary>
	/// スクリーン座標をワールド座標に変換（マップカメラ対応）
	/// </summary>
	public Vector2 GetScreen2WorldMapCamera( Vector2 position )
	{
		// Same scaling as GetScreen2World but with the map camera's size and aspect.
		position.x /= iPhoneScreen.CurrentScreenSizeX();
		position.y /= iPhoneScreen.CurrentScreenSizeY();

		float value2 = m_MapCamera.orthographicSize * 2.0f;

		position.x *= m_MapCamera.aspect * value2;
		position.y *= value2;

		return position;
	}


	/// <summary>
	///  ワールド座標をスクリーン座標に変換 
	/// </summary>
	public Vector2 GetWorld2Screen( Vector2 position )
	{
		// Inverts GetScreen2World and then adds the half-screen offset, so world (0, 0) maps to
		// the screen centre.
		float value2 = m_RouteCamera.orthographicSize * 2.0f;

		position.x /= m_RouteCamera.aspect * value2;
		position.y /= value2;

		position.x *= iPhoneScreen.CurrentScreenSizeX();
		position.y *= iPhoneScreen.CurrentScreenSizeY();

		position.x += iPhoneScreen.CurrentScreenSizeX()*0.5f;
		position.y += iPhoneScreen.CurrentScreenSizeY()*0.5f;

		return position;
	}

	/// <summary>
	///  撮影サイズのセットアップ 
	/// </summary>
	private void SetOrthographicSize( float size )
	{
		// The map camera always gets the same size as the route camera.
		m_RouteCamera.orthographicSize = size;
        m_MapCamera.orthographicSize = m_RouteCamera.orthographicSize;

		// サイズの修正
		float sideView = size * 2.0f;
		m_ScreenScale.x = sideView * this.m_RouteCamera.aspect;
		m_ScreenScale.y = sideView;

		// Keeps this object covering the visible area at the new zoom.
		this.transform.localScale = m_ScreenScale;

        //フィールドが画面外にいっていないかのチェック
        FieldLimitAdjust();
	}

	public float GetOrthographicSize()
	{
		return m_RouteCamera.orthographicSize;
	}

	public float GetOrthographicSizeNormalized()
	{
		// Size 10 with a default of 5 returns 2.
		float ret = m_RouteCamera.orthographicSize;
		return ret / ZoomSizeDefault;
	}

	/// <summary>
	/// フィールドが画面外に行かない様に調整 
	/// </summary>
	private void FieldLimitAdjust()
	{
        if (FieldMapController.Instance == null)
        {
            // Without a FieldMapController no clamping is done.
            return;
        }

        //フィールド広さ取得
        Vector2 FieldSize = (FieldMapController.Instance.FieldImageSize - GetScreen2World(new Vector2(iPhoneScreen.CurrentScreenSizeX() * 0.5f, iPhoneScreen.CurrentScreenSizeY() * 0.5f)));

        // The x limit is half that: 31.125 becomes about 15.56.
        FieldSize.x *= 0.5f;

        // The y limit is scaled by Atan(0.215), about 0.212, so 25 becomes about 5.29.
        FieldSize.y *= Mathf.Atan(0.215f);


        Vector3 position = m_Field.position;
        Vector2 add_position = Vector2.zero;
        // Each axis is pushed back to the nearest bound: x at 20 with a limit of 15.56 gets −4.44,
        // and a position inside the bounds gets 0.
        if( position.x > FieldSize.x )
        {
            add_position.x = FieldSize.x - position.x;
        }
        if( position.x < -FieldSize.x )
        {
            add_position.x = -position.x - FieldSize.x;
        }
        if( position.y > FieldSize.y )
        {
            add_position.y = FieldSize.y - position.y;
        }
        if( position.y < -FieldSize.y )
        {
            add_position.y = -position.y - FieldSize.y;
        }

        position = Vector3.zero;

        position.x = add_position.x;
        position.y = add_position.y;
        // Only x and y change; the field's z is left as is.
        m_Field.position += position;


        //マップカメラ座標の調整
        Vector2 update_position = GetWorld2Screen(add_position);

        update_position.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
        update_position.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;

        update_position = GetScreen2WorldMapCamera(update_position);

        position = Vector3.zero;

        position.x = update_position.x;
        position.y = update_position.y;

        // The 3D map shifts with the field so the two stay aligned.
        m_3DMap.position += position;
	}

	/// <summary>
	/// RenderTextureを全画面に貼る
	/// </summary>
	public void RequestRenderCaptureScreen(int sampleCount)
	{
		ScreenCaptureAndRenderCamera cam = m_RouteCamera.GetComponent<ScreenCaptureAndRenderCamera>();
		if (cam != null)
		{
            // The component is enabled before capturing; nothing happens when the camera has no
            // capture component.
            cam.enabled = true;
            cam.OnCaptureScreen(sampleCount);
        }
	}

	/// <summary>
	/// RenderTextureを破棄する
	/// </summary>
	public void ResetCaptureScreen()
	{
		ScreenCaptureAndRenderCamera cam = m_RouteCamera.GetComponent<ScreenCaptureAndRenderCamera>();
		if (cam != null)
		{
            // Disables the component before calling OnRenderScreen, reversing
            // RequestRenderCaptureScreen.
            cam.enabled = false;
            cam.OnRenderScreen();
        }
	}


    /// <summary>
    /// Yes/No dialog shown when the player lacks gems; only Yes opens the money shop on the Diamond
    /// tab.
    /// </summary>
    private void OpenGemShortageWindow()
    {
        MenuDialogDecide.OpenParameter param = new MenuDialogDecide.OpenParameter();
        string caption = MasterDataManager.Instance.GetText(MasterDataManager.TextCategory.Home, 1402001, true);
        DialogParameter.OpenParameter prm = new DialogParameter.OpenParameter(string.Empty, caption);
        prm.Set(prm.Title, prm.Description, null, param);
        MenuDialogManager.OnDialogClose Close = (object arg) =>
        {
            var dialog = arg as DialogParameter.CloseParameter;
            if (dialog == null || dialog.Result != DialogParameter.ResultType.Yes)
            {

                return;
            }
            GameMenuController.Instance.OpenGameMoneyShopWindow(ShopTopWindow.ShopSelect.Diamond);
        };
        MenuDialogManager.Instance.OpenDialog(MenuDialogId.YesNo, Close, prm, true);


    }




}
