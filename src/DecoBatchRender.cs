/*
 * Keeps decoration objects drawn through a shared batch instead of individually, and hit-tests
 * taps against them. Callers queue work with AddBatchObject and SubBatchObject/RemoveBatchObject,
 * which only create or retag a ControlParameter entry. Update then applies the queue once per
 * frame: it moves entries through the ADD, USED and SUB states, adds or removes their balloon and
 * icon batch objects, and hides or shows the decoration's own GameObject. It recalculates the
 * batch once if anything changed. CheckHitBatchObject tests a screen point against the stored
 * rectangles of USED entries and harvests the nearest match.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// デコオブジェクリのバッチレンダラー
/// </summary>
public class DecoBatchRender : BatchManager.BatchMeshRendererDrawer
{
    /// <summary>
    /// Lifecycle of one entry: ADD (queued, not yet in the batch) becomes USED in Update; USED
    /// becomes SUB on a removal request or a failed UpdateCheck; SUB is removed from the list in
    /// Update. NONE is never assigned here.
    /// </summary>
    private enum State
    {
        NONE = -1,
        ADD,        // バッチに追加する
        USED,       // 追加済み
        SUB,        // バッチから削除する
    }

    /// <summary>
    /// Per-decoration record: the batch objects created for it, its hit rectangle, and its place in
    /// the lifecycle.
    /// </summary>
    private class ControlParameter
    {
        public DecoInfo AccessInfo;
        /// <summary>
        /// Balloon position plus the BoxCollider2D offset; z stays the balloon's own, and the hit
        /// test ignores it.
        /// </summary>
        public Vector3 CenterPoint;
        /// <summary>
        /// Half-extents of the collider, not its full size; zero when the decoration has no
        /// BoxCollider2D, so its box shrinks to a point.
        /// </summary>
        public Vector2 RectSize;
        public BatchManager.BatchObject BalloonObject;
        public BatchManager.BatchObject IconObject;
        public State Status;
        public bool IsDelete;

        public bool IsEqualInfo(DecoInfo info)
        {
            // A null argument never matches, even against an entry whose AccessInfo is null.
            return info != null && info == AccessInfo;
        }

        public bool IsState(State check)
        {
            return check == Status;
        }
    }
    /// <summary>
    /// At most one entry per DecoInfo, because AddBatchObject reuses an existing entry. Created in
    /// Start, so the public methods must not run before it.
    /// </summary>
    private List<ControlParameter> m_RequestList;

	void Start ()
	{
        m_RequestList = new List<ControlParameter>();
	}

	/// <summary>
	/// Order matters: USED entries are checked first, so one that fails its check this frame is
	/// removed in the same frame. SUB entries are handled before ADD, and an entry added this frame
	/// is not checked until the next.
	/// </summary>
	void Update ()
    {
        if (m_RequestList.Count > 0)
        {
            // バッチの再計算が必要な処理
            bool reApply = false;

            // リスト使用中の場合の追加処理
            List<ControlParameter> usedList = m_RequestList.FindAll((obj) => { return obj.IsState(State.USED); });
            if (usedList != null && usedList.Count > 0)
            {
                for (int i = 0; i < usedList.Count; ++i)
                {
                    // 操作オブジェクトが 1 度みつからなかったら除去
                    if (usedList[i].AccessInfo.UpdateCheck())
                    {
                        usedList[i].Status = State.SUB;
                    }
                }
            }

            // リストから削除する処理
            List<ControlParameter> subList = m_RequestList.FindAll((obj) => { return obj.IsState(State.SUB); });
            if (subList != null && subList.Count > 0)
            {
                for (int i = 0; i < subList.Count; ++i)
                {
                    // Detaches both batch objects, then shows the real GameObject again so the
                    // decoration stays visible after leaving the batch.
                    RemoveBatch(subList[i].BalloonObject, false);
                    RemoveBatch(subList[i].IconObject, false);
                    if (subList[i].AccessInfo != null) { subList[i].AccessInfo.gameObject.SetActive(true); }
                    RemoveRequestList(subList[i]);
                }
                reApply = true;
            }

            // リストに追加する処理
            List<ControlParameter> addList = m_RequestList.FindAll((obj) => { return obj.IsState(State.ADD); });
            if (addList != null && addList.Count > 0)
            {
                for (int i = 0; i < addList.Count; ++i)
                {
                    AddBatch(addList[i].BalloonObject, false);
                    AddBatch(addList[i].IconObject, false);
                    // The original object is hidden because the batch now draws it; without this
                    // it would appear twice.
                    addList[i].AccessInfo.gameObject.SetActive(false);
                    addList[i].Status = State.USED;
                }
                reApply = true;
            }

            if (reApply)
            {
                // One recalculation covers every add and remove made this frame.
                CalculateBatch();
            }
        }
	}


    /// <summary>
    /// バッチオブジェクトの追加要求
    /// </summary>
    /// <param name="info">アクセス情報</param>
    public void AddBatchObject(DecoInfo info)
    {
        if (info != null)
        {
            ControlParameter param = m_RequestList.Find((obj) => { return obj.IsEqualInfo(info); });
            if (param != null)
            {
                switch (param.Status)
                {
                    case State.ADD: break;
                    case State.USED: break;
                    // Re-adding an entry that is pending removal simply cancels the removal. Its
                    // batch objects are still attached, because SUB entries are only detached in
                    // Update.
                    case State.SUB: param.Status = State.USED; break;
                }
            }
            else
            {
                param = new ControlParameter();
                param.AccessInfo    = info;
                param.BalloonObject = info.CreateBalloonObject();
                param.IconObject    = info.CreateIconObject();
                // With no balloon object the centre starts at the origin.
                param.CenterPoint   = (param.BalloonObject != null) ? param.BalloonObject.Position : Vector3.zero;
                param.RectSize      = Vector2.zero;
                param.Status        = State.ADD;
                param.IsDelete      = false;

                // ボックスコライダーのセンターポイントとサイズを取得登録
                BoxCollider2D box2D = info.gameObject.GetComponent<BoxCollider2D>();
                if (box2D != null)
                {
                    // Example: balloon at (10,5), collider offset (1,0) and size (4,2) give centre
                    // (11,5) and half-size (2,1), so the hit box spans x 9..13 and y 4..6.
                    param.CenterPoint.x += box2D.offset.x;
                    param.CenterPoint.y += box2D.offset.y;
                    param.RectSize      = box2D.size;
                    param.RectSize      *= 0.5f;
                }

                m_RequestList.Add(param);
            }
        }
    }


    /// <summary>
    /// バッチオブジェクトの削除要求
    /// </summary>
    /// <param name="info">アクセス情報</param>
    public void SubBatchObject(DecoInfo info)
    {
        if (info != null)
        {
            ControlParameter param = m_RequestList.Find((obj) => { return obj.IsEqualInfo(info); });
            if (param != null)
            {
                switch (param.Status)
                {
                    // An ADD entry was never put in the batch, so dropping it from the list is
                    // enough.
                    case State.ADD: RemoveRequestList(param); break;
                    // A USED entry is in the batch, so detaching is deferred to Update.
                    case State.USED: param.Status = State.SUB; break;
                    case State.SUB: break;
                }
            }
        }
    }


    /// <summary>
    /// バッチオブジェクトの削除要求
    /// </summary>
    /// <param name="info">アクセス情報</param>
    public void RemoveBatchObject(DecoInfo info)
    {
        // Same behaviour as SubBatchObject.
        if (info != null)
        {
            ControlParameter param = m_RequestList.Find((obj) => { return obj.IsEqualInfo(info); });
            if (param != null)
            {
                switch (param.Status)
                {
                    case State.ADD: RemoveRequestList(param); break;
                    case State.USED: param.Status = State.SUB; break;
                    case State.SUB: break;
                }
            }
        }
    }


    /// <summary>
    /// バッチオブジェクトのヒットチェック
    /// </summary>
    /// <param name="screenPos">プレイヤーの調査ポイント</param>
    /// <returns>ヒット判定</returns>
    public bool CheckHitBatchObject(Vector3 screenPos)
    {
        bool res = false;
        // Inactive renderers never report a hit.
        if (this.gameObject.activeInHierarchy == true)
        {
            GameCameraController gameCameraController = App.SingletonMonoBehaviour<GameCameraController>.Instance;
            Vector2 v = screenPos;
            // Moves the origin to the screen centre; for example, a tap at (W/2, H/2) becomes
            // (0,0) before the conversion to world space.
            v.x -= iPhoneScreen.CurrentScreenSizeX() * 0.5f;
            v.y -= iPhoneScreen.CurrentScreenSizeY() * 0.5f;
            Vector3 pos = (Vector3)gameCameraController.GetScreen2World(v);
            // Makes the point relative to the field map, the same space as the stored centres.
            pos -= App.SingletonMonoBehaviour<FieldMapController>.Instance.transform.position;

            if (gameCameraController != null)
            {
                List<ControlParameter> usedList = m_RequestList.FindAll((obj) => { return obj.IsState(State.USED); });
                if (usedList != null && usedList.Count > 0)
                {
                    DecoInfo nearInfo = null;
                    float distance = float.MaxValue;
                    Vector2 leftUpper = new Vector2();
                    Vector2 rightLower = new Vector2();

                    for (int i = usedList.Count, ii = 0; ii < i; ++ii)
                    {
                        // ヒット判定を行う
                        leftUpper.x = usedList[ii].CenterPoint.x - usedList[ii].RectSize.x;
                        leftUpper.y = usedList[ii].CenterPoint.y + usedList[ii].RectSize.y;
                        rightLower.x = usedList[ii].CenterPoint.x + usedList[ii].RectSize.x;
                        rightLower.y = usedList[ii].CenterPoint.y - usedList[ii].RectSize.y;

                        if (leftUpper.x <= pos.x && pos.x <= rightLower.x &&
                            leftUpper.y >= pos.y && pos.y >= rightLower.y)
                        {
                            // When boxes overlap, the center closest to the tap on the screen plane wins
                            // (z is the balloons' draw depth); a tap hits at most one decoration.
                            float dist = Vector2.Distance(pos, usedList[ii].CenterPoint);
                            if (dist < distance)
                            {
                                nearInfo = usedList[ii].AccessInfo;
                                distance = dist;
                            }
                        }
                    }

                    if (nearInfo != null)
                    {
                        // Only the single nearest decoration is harvested, and only then does the
                        // method return true.
                        nearInfo.Harvest(true, true, true);
                        res = true;
                    }
                }
            }
        }
        return res;
    }


    /// <summary>
    /// リクエストリストからを外す
    /// </summary>
    private void RemoveRequestList(ControlParameter param)
    {
        // Clears the batch object references before dropping the entry.
        param.BalloonObject = null;
        param.IconObject = null;
        m_RequestList.Remove(param);
    }


    /// <summary>
    /// リストに登録しているオブジェクトの表示を戻す
    /// </summary>
    public void AllResetBatchObject()
    {
        // Shows every decoration individually and switches off its batch object, but leaves each
        // entry USED and in the list.
        if (this.gameObject.activeInHierarchy == true)
        {
            List<ControlParameter> usedList = m_RequestList.FindAll((obj) => { return obj.IsState(State.USED); });
            if (usedList != null && usedList.Count > 0)
            {
                for (int i = 0; i < usedList.Count; ++i)
                {
                    if (usedList[i].AccessInfo != null)
                    {
                        usedList[i].AccessInfo.SetBatchObjectActive(false);
                        usedList[i].AccessInfo.gameObject.SetActive(true);
                    }
                }
            }
        }
    }
}
