/*
 * Draws one decoration sprite for a grid cell through a batch drawer and can swap or remove it.
 * Initialize and Change pick the sprite named DCP plus the type number, falling back to a fixed
 * default when the collection lacks that definition. InitializePosition then adds a new batch
 * object, and Change and Remove first take the current object out of the drawer.
 */
using UnityEngine;

public class GridPanelBlock
{
    private tk2dSprite m_Sprite = null;
    private BatchManager.BatchMeshRendererDrawer m_BatchDrawer = null;
    private BatchManager.BatchObject m_BatchObject = null;

    private App.Vector2i m_Pos = new App.Vector2i(0, 0);

    /// <summary>
    /// Same packing as GridPanelAd, e.g. (3, 42) gives 3042.
    /// </summary>
    public int mapID { get { return m_Pos.x * 1000 + m_Pos.y; } }

    public void Initialize(int type, App.Vector2i pos, bool hFlip, tk2dSprite sprite, BatchManager.BatchMeshRendererDrawer batchDrawer)
    {
        m_Sprite = sprite;
        m_BatchDrawer = batchDrawer;

        m_Pos = pos;

        // The default is looked up first and replaced only when DCP plus type exists, e.g. a
        // missing type 12 keeps the default.
        int spriteId = m_Sprite.GetSpriteIdByName("DCP50000005");
        tk2dSpriteDefinition sp = m_Sprite.Collection.GetSpriteDefinition("DCP" + type);
        if( sp != null )
        {
            spriteId = m_Sprite.GetSpriteIdByName("DCP" + type);
        }

        m_Sprite.SetSprite(spriteId);
        m_Sprite.FlipY = false;
        m_Sprite.FlipX = hFlip;

        InitializePosition(pos.x, pos.y);
    }

    private void InitializePosition(int x, int y)
    {
        tk2dSpriteDefinition ts = m_Sprite.CurrentSprite;
        Vector2 wp = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(x, y, 0);

        Vector3 scl = Vector3.one;
        if(m_Sprite.FlipX)
            scl.x = -1;
        if(m_Sprite.FlipY)
            scl.y = -1;

        // z is offset by half a row from GridPanel's, e.g. wp.y 2 gives 12.5 instead of 10.
        m_BatchObject = new BatchManager.BatchObject(ts.positions, ts.uvs, ts.indices, ts.material, new Vector3(wp.x, wp.y, (wp.y+0.5f) * 5f), scl);
        m_BatchDrawer.AddBatch(m_BatchObject, false);
    }

    public void Remove()
    {
        if(m_BatchObject != null) {
            m_BatchDrawer.RemoveBatch(m_BatchObject, true);
        }

        m_BatchObject = null;
    }

    public void Change(int type, bool hFlip)
    {
        
        int spriteId = m_Sprite.GetSpriteIdByName("DCP50000005");
        tk2dSpriteDefinition sp = m_Sprite.Collection.GetSpriteDefinition("DCP" + type);
        if( sp != null )
        {
            spriteId = m_Sprite.GetSpriteIdByName("DCP" + type);
        }

        m_Sprite.SetSprite(spriteId);
        m_Sprite.FlipY = false;
        m_Sprite.FlipX = hFlip;

        if(m_BatchObject != null) {
            m_BatchDrawer.RemoveBatch(m_BatchObject, true);
        }
        m_BatchObject = null;

        InitializePosition(m_Pos.x, m_Pos.y);
    }
}
