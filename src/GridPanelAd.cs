/*
 * Places an animated monitor object on the field map at a grid cell and keeps its on or off
 * animation in step with a stored flag. Initialize parents and positions it and sets the first
 * state, Change switches state later, and OnEnable replays the stored state on each re-enable.
 */
using UnityEngine;

public class GridPanelAd : MonoBehaviour
{
    private tk2dSprite m_Sprite = null;

    private App.Vector2i m_Pos = new App.Vector2i(0, 0);

    /// <summary>
    /// Packs the cell into one number, e.g. (3, 42) gives 3042; distinct only while y stays within
    /// 0 to 999.
    /// </summary>
    public int mapID { get { return m_Pos.x * 1000 + m_Pos.y; } }

    [SerializeField]
    private Animator m_Animator = null;

    private bool m_Active = false;

    public void Initialize(App.Vector2i pos, bool hFlip, bool active, Transform root)
    {
        transform.parent = root;
        gameObject.layer = root.gameObject.layer;
        gameObject.tag = root.gameObject.tag;

        m_Pos = pos;
        Vector3 vec = (Vector3)App.SingletonMonoBehaviour<FieldMapController>.Instance.GetWorldPosition(pos.x, pos.y, 0);
        // Same depth rule as GridPanel, e.g. y 2 gives z 10.
        vec.z = vec.y * 5f;
        transform.localPosition = vec;
        transform.localScale = new Vector3(( hFlip == true ) ? -1 : 1, 1, 1);

        // Replaces any inspector-assigned Animator with the one on this object; without one only
        // the flag is stored.
        m_Animator = GetComponent<Animator>();

        if ( m_Animator != null )
        {
            if ( active == true )
            {
                m_Animator.Play("Monitor_ON", 0, 0);
            }
            else
            {
                m_Animator.Play("Monitor_OFF", 0, 0);
            }
        }

        m_Active = active;
    }

    public void Change(bool active)
    {
        if ( m_Animator != null )
        {
            if ( active == true )
            {
                m_Animator.Play("Monitor_ON", 0, 0);
            }
            else
            {
                m_Animator.Play("Monitor_OFF", 0, 0);
            }
        }

        m_Active = active;
    }

    private void OnEnable()
    {
        if ( m_Animator != null )
        {
            if ( m_Active == true )
            {
                m_Animator.Play("Monitor_ON", 0, 0);
            }
            else
            {
                m_Animator.Play("Monitor_OFF", 0, 0);
            }
        }
    }

}
