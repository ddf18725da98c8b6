/*
 * Builds the batched sprite geometry for one board grid cell and forwards cell state changes to an
 * attached button. InitializeGrid stores the master and user data, then draws a road piece and its
 * line overlay from the same sprite. Each drawing step goes through InitializePosition, which
 * turns the sprite's current definition into a batch object at the cell's world position.
 * InitializeLayout and UpdateLayout instead draw a layout cursor tinted by field rank. Until
 * childButton is assigned, the forwarding methods do nothing, and gridEvent and IsForceStop report
 * null and false.
 */
using UnityEngine;
using MasterData;

public class GridPanel
{
    private tk2dSprite m_Sprite;

    /// <summary>
    /// Batch object last added by InitializePosition, kept so the next call can remove it from the
    /// drawer before adding its replacement.
    /// </summary>
    private BatchManager.BatchObject m_BatchObject = null;

    /// <summary>
    /// Set by InitializeGrid and InitializeLayout; UpdateLayout and IsGridActive read it.
    /// </summary>
    [SerializeField]
    private MasterData.MasterMapGridData m_Data = null;
    public MasterData.MasterMapGridData Data { get { return m_Data; } }

    private UserBoardRouteData m_UserData = null;
    public UserBoardRouteData UserData { get { return m_UserData; } }

    private GridPanelButton m_Button = null;
    public GridPanelButton childButton { get { return m_Button; } set { m_Button = value; } }

    private GridPanelSymbol m_Symbol = null;
    public GridPanelSymbol childSymbol { get { return m_Symbol; } set { m_Symbol = value; } }
    /// <summary>
    /// Null while no button is attached, so callers must check before using the event.
    /// </summary>
    public GridEvent gridEvent
    {
        get
        {
            if(m_Button == null)
                return null;

            return m_Button.gridEvent;
        }
    }

    public void Reserve(bool flg)
    {
        if(m_Button != null)
            m_Button.Reserve(flg);
    }
    public void Mark()
    {
        if(m_Button != null)
            m_Button.Mark();
    }
    public void UnMark()
    {
        if(m_Button != null)
            m_Button.UnMark();
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void InitializeGrid(MasterData.MasterMapGridData gridData, UserBoardRouteData userData, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer, BatchManager.BatchMeshRendererDrawer lineBatchDrawer)
    {
        m_Data = gridData;
        m_UserData = userData;
        // Route must come before line. Both calls reuse the one sprite, and InitializeLine changes
        // its sprite name and flip, so the route geometry is taken while the sprite still shows
        // the road piece. The route goes to batchDrawer and the line to lineBatchDrawer.
        InitializeRoute(m_Data.pos.x, m_Data.pos.y, m_Data.crossType, sprite, batchDrawer, m_Data.IsSea);
        InitializeLine(m_Data.pos.x, m_Data.pos.y, m_Data.crossType, sprite, lineBatchDrawer);
    }

    /// <summary>
    /// グリッド
    /// </summary>
    public void InitializeRoute(int x, int y, MasterData.CrossType crossType, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer, bool isSea = false)
    {
        // Each CrossType picks one road sprite; isSea swaps the prefix to road_rainbow but keeps
        // the same letter and flip. Several directions share art and differ only in FlipX, e.g.
        // Right and Down both use G with Right mirrored, and UpRightLeft and UpDownLeft both use B
        // with the latter mirrored.
        m_Sprite = sprite; 

        // FlipY is always cleared, so road pieces are only ever mirrored horizontally.
        m_Sprite.FlipY = false;
        // A CrossType not listed here leaves the sprite's previous art and FlipX unchanged, yet
        // the cell is still positioned and batched.
        switch (crossType)
        {
            case MasterData.CrossType.Up:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowH");
                }
                else
                {
                    m_Sprite.SetSprite("roadH");
                }
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.Right:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowG");
                }
                else
                {
                    m_Sprite.SetSprite("roadG");
                }
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.Down:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowG");
                }
                else
                {
                    m_Sprite.SetSprite("roadG");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.Left:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowH");
                }
                else
                {
                    m_Sprite.SetSprite("roadH");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpRight:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowF");
                }
                else
                {
                    m_Sprite.SetSprite("roadF");
                }
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.UpDown:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowA");
                }
                else
                {
                    m_Sprite.SetSprite("roadA");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpLeft:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowE");
                }
                else
                {
                    m_Sprite.SetSprite("roadE");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownRight:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowD");
                }
                else
                {
                    m_Sprite.SetSprite("roadD");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownLeft:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowF");
                }
                else
                {
                    m_Sprite.SetSprite("roadF");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.LeftRight:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowA");
                }
                else
                {
                    m_Sprite.SetSprite("roadA");
                }
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.All:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowI");
                }
                else
                {
                    m_Sprite.SetSprite("roadI");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpRightLeft:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowB");
                }
                else
                {
                    m_Sprite.SetSprite("roadB");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownRightLeft:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowC");
                }
                else
                {
                    m_Sprite.SetSprite("roadC");
                }
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpDownRight:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowC");
                }
                else
                {
                    m_Sprite.SetSprite("roadC");
                }
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.UpDownLeft:
                if ( isSea == true )
                {
                    m_Sprite.SetSprite("road_rainbowB");
                }
                else
                {
                    m_Sprite.SetSprite("roadB");
                }
                m_Sprite.FlipX = true;
                break;
        }
        // Comes after the switch because InitializePosition reads the sprite's current definition
        // and FlipX.
        InitializePosition(x, y, batchDrawer);
    }

    /// <summary>
    /// ライン
    /// </summary>
    public void InitializeLine(int x, int y, MasterData.CrossType crossType, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer)
    {
        m_Sprite = sprite;

        m_Sprite.FlipY = false;
        // Matches InitializeRoute case by case with road_line sprites: every direction uses the
        // same letter and FlipX as the non-sea road piece, so each line overlay pairs with the
        // road art of the same letter and mirroring.
        switch (crossType)
        {
            case MasterData.CrossType.Up:
                m_Sprite.SetSprite("road_lineH");
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.Right:
                m_Sprite.SetSprite("road_lineG");
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.Down:
                m_Sprite.SetSprite("road_lineG");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.Left:
                m_Sprite.SetSprite("road_lineH");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpRight:
                m_Sprite.SetSprite("road_lineF");
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.UpDown:
                m_Sprite.SetSprite("road_lineA");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpLeft:
                m_Sprite.SetSprite("road_lineE");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownRight:
                m_Sprite.SetSprite("road_lineD");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownLeft:
                m_Sprite.SetSprite("road_lineF");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.LeftRight:
                m_Sprite.SetSprite("road_lineA");
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.All:
                m_Sprite.SetSprite("road_lineI");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpRightLeft:
                m_Sprite.SetSprite("road_lineB");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.DownRightLeft:
                m_Sprite.SetSprite("road_lineC");
                m_Sprite.FlipX = false;
                break;
            case MasterData.CrossType.UpDownRight:
                m_Sprite.SetSprite("road_lineC");
                m_Sprite.FlipX = true;
                break;
            case MasterData.CrossType.UpDownLeft:
                m_Sprite.SetSprite("road_lineB");
                m_Sprite.FlipX = true;
                break;
        }
        InitializePosition(x, y, batchDrawer);
    }
    
    /// <summary>
    /// レイアウトの初期化
    /// </summary>
    public void InitializeLayout(MasterData.MasterMapGridData gridData, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer)
    {
        // Unlike InitializeGrid, UserData is left untouched here.
        m_Data = gridData;

        // Colour index 0 is used for owned cells and when the rank has no master entry; otherwise
        // the rank's Color indexes GetColor's table.
        int color = 0;
        if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsHaveFieldOwnership(gridData.pos.x, gridData.pos.y) == false) {
            MasterData.MasterFieldRankData rankData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetFieldRankData(gridData.FieldRank);
            if(rankData != null) {
                color = rankData.Color;
            }
        }

        m_Sprite = sprite;
        m_Sprite.SetSprite("Cursor_layout");
        // Colour must be set before InitializePosition, which copies m_Sprite.color into the batch
        // object's Colors.
        m_Sprite.color = GetColor(color);

        InitializePosition(m_Data.pos.x, m_Data.pos.y, batchDrawer);
    }

    public void UpdateLayout( BatchManager.BatchMeshRendererDrawer batchDrawer )
    {
        // Recomputes the tint with the same rules as InitializeLayout and rebuilds the batch
        // object, because the colour reaches the batch only when it is created. Relies on m_Data
        // and m_Sprite from an earlier InitializeLayout.
        int color = 0;
        if( App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsHaveFieldOwnership( m_Data.pos.x, m_Data.pos.y ) == false ) {
            MasterData.MasterFieldRankData rankData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetFieldRankData( m_Data.FieldRank );
            if( rankData != null ) {
                color = rankData.Color;
                Debug.Log( "Rank:" + rankData.Rank + " Color:" + rankData.Color );
            }
        }

        m_Sprite.color = GetColor(color);

        InitializePosition( m_Data.pos.x, m_Data.pos.y, batchDrawer );

    }

    /// <summary>
    /// Maps a colour index to a half-transparent tint from a fixed seven-entry table, rebuilt on
    /// every call.
    /// </summary>
    private Color GetColor(int colorCode)
    {
        Color[] color = new Color[]
        {
            new Color(1f, 1f, 0.5f, 0.5f),
            new Color(0.7f, 0.7f, 1f, 0.5f),
            new Color(0.5f, 0.5f, 1f, 0.5f),
            new Color(0.2f, 0.2f, 1f, 0.5f),
            new Color(0.7f, 0.7f, 0.7f, 0.5f),
            new Color(0.5f, 0.5f, 0.5f, 0.5f),
            new Color(0.2f, 0.2f, 0.2f, 0.5f)
        };

        // Indices past the end clamp to the last entry, e.g. 9 becomes 6.
        if(colorCode >= color.Length) {
            colorCode = color.Length -1 ;
        }

        return color[colorCode];
    }

    private void InitializePosition(int x, int y, BatchManager.BatchMeshRendererDrawer batchDrawer)
    {
        tk2dSpriteDefinition ts = m_Sprite.CurrentSprite;
        // Grid coordinates become a world position through FieldMapController.
        Vector2 wp = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(x, y, 0);

        Vector3 scl = Vector3.one;
        // Flips are passed to the batch object as negative scale, e.g. FlipX alone gives (-1, 1,
        // 1).
        if(m_Sprite.FlipX)
            scl.x = -1;
        if(m_Sprite.FlipY)
            scl.y = -1;

        // z is derived from the world y so depth follows the row, e.g. wp.y 2 gives z 10.
        BatchManager.BatchObject bo = new BatchManager.BatchObject(ts.positions, ts.uvs, ts.indices, ts.material, new Vector3(wp.x, wp.y, wp.y * 5f), scl);
        bo.Colors = m_Sprite.color;
        // The previously added object is removed from the drawer passed in this call before the
        // new one is added.
        if(m_BatchObject != null) {
            if(m_BatchObject != bo) {
                batchDrawer.RemoveBatch(m_BatchObject, false);
            }
        }

        m_BatchObject = bo;
        batchDrawer.AddBatch(m_BatchObject, false);
    }

    /// <summary>
    /// グリッドの状態を返す
    /// </summary>
    public bool IsGridActive(bool areaCheck = true)
    {
        //破線描画の場合はfalseを返します
        if(m_Symbol != null && m_Symbol.name == "RoadClosed")
            return false;

        //エリアのチェックをする
        if(areaCheck && m_Data != null && App.SingletonMonoBehaviour<UserDataManager>.Instance != null) {
            // With areaCheck off, or with no data or no UserDataManager instance, the region test
            // is skipped and the cell counts as active unless it is closed.
            if(!App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsAreaOpened(m_Data.Region))
                return false;
        }

        return true;
    }
    /// <summary>
    /// True only when a button and its event both exist and the event has isForceStop set; any
    /// missing link yields false.
    /// </summary>
    public bool IsForceStop
    {
        get
        {
            if(m_Button != null && m_Button.gridEvent != null)
            {
                if(m_Button.gridEvent.isForceStop)
                    return true;
            }
            return false;
        }
    }
    public void TemporaryChangeGrid(MasterData.GridType eventType)
    {
        // No-op without a button.
        if( m_Button != null )
            m_Button.TemporaryChangeButton(eventType);
    }

    public void ResetGrid()
    {
        if( m_Button != null )
            m_Button.ResetButton();
    }

    public enum ReserveTypes
    {
        DEFAULT = 0,    //デフォルト: 全部予約禁止
        NPC = 1,        //開放予約可能
    }
}
