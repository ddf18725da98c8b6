/*
逆リンクデータ.
分岐した時のみ構造を作るので先頭がパスの開始とは限らない.

ex)
	A -> B -> C -> D -> END
	       -> E -> F -> G -> END
          -> H -> END

	A - B - C - D
                \ E - F - G
                 \ H
	
*/
using UnityEngine;

namespace Grid
{
    /// <summary>
    /// Each link holds one panel and points back to its parent, so a chain can be walked from any
    /// step toward its first link.
    /// </summary>
    public class GridRouteReverseLinkData
    {
		private GridRouteReverseLinkData	m_ParentLink		= null;
		private GridPanel					m_GridPanelObject	= null;
	    private GridRouteReverseLinkData	m_NextLink			= null;
		
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public GridRouteReverseLinkData( GridPanel gridPanel, GridRouteReverseLinkData parentPanel )
		{
			m_ParentLink    = parentPanel;
			m_GridPanelObject	= gridPanel;				
		}

		/// <summary>
		/// 次のリンクを追加する
		/// </summary>
		public GridRouteReverseLinkData AddNext( GridPanel nextPanel )
		{
			// Only one next link is kept; calling this again replaces the previous next link, and
			// that branch is reachable only through its own parent pointer.
			m_NextLink = new GridRouteReverseLinkData( nextPanel, this );
			return m_NextLink;
		}

		#region 
        /// <summary>
        /// グリッドパネル取得.
        /// </summary>
        public GridPanel GridPanelObject
        {
            get { return m_GridPanelObject; }            
        }

		/// <summary>
		/// 親リンク取得
		/// </summary>
		public GridRouteReverseLinkData ParentLink
		{
			get { return m_ParentLink; }
		}

		/// <summary>
		/// 次リンク取得
		/// </summary>
		public GridRouteReverseLinkData NextLink
		{
			get { return m_NextLink; }
		}
		#endregion

		/// <summary>
		/// 現在自身が何番目にいるか取得する.
		/// </summary>
		public int GetParentLinkNum()
		{
			// Counts steps back to the root: the root returns 0, and its child returns 1. This
			// walks the whole chain on every call, so it costs O(depth).
			int parentNum = 0;

			GridRouteReverseLinkData parentPointer = m_ParentLink;
			while( parentPointer != null )
			{
				parentNum++;
				parentPointer = parentPointer.m_ParentLink;
			}

			return parentNum;
		}
    }
}
