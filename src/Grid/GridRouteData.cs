using System.Collections.Generic;

namespace Grid
{
	public class GridRouteData
	{
		public GridRouteLinkData RouteLink;
		public List<GridRouteLinkData> TailGrids = new List<GridRouteLinkData>();
	}

	public class GridRouteLinkData
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Grid.GridRouteLinkData"/> class.
		/// </summary>
		public GridRouteLinkData(GridPanel gridPanel, GridRouteLinkData _parent)
		{
			m_GridPanel = gridPanel;
			m_Parent = _parent;
		}

		/// <summary>
		/// グリッドデータ.
		/// </summary>
		public GridPanel GridPanelObject
		{
			get{ return m_GridPanel; }
		}

		/// <summary>
		/// 親のマス.
		/// </summary>
		public GridRouteLinkData Parent
		{
			get{ return m_Parent; }
		}
		
		
		private GridPanel m_GridPanel = null;
		private GridRouteLinkData m_Parent = null;
	}

	/// <summary>
	/// 軌跡軽減データのリスト.
	/// </summary>
	public class GridRouteDataList
	{
		public List<GridTargetRouteData> RouteList = new List<GridTargetRouteData>();

		/// <summary>
		/// 移動済みのマスにいる駒目線で探索する.
		/// </summary>
		public GridRouteReverseLinkData FindTargetPanelRoute(GridPanel panel, int targetNum, out int num)
		{
			// num stays -1 and null is returned when the panel is on no route.
			GridRouteReverseLinkData nearest = null;
			num = -1;

			for (int j = 0; j < RouteList.Count; ++j)
			{
				for (int i = 0; i < RouteList[j].Routes.Count; ++i)
				{
					GridRouteReverseLinkData node = RouteList[j].Routes[i];

					// counter starts at the chain length for the leaf and drops by one per step
					// toward the root, so it is the panel's distance from the root along this
					// chain.
					int counter = node.GetParentLinkNum();
					GridRouteReverseLinkData tempNode = node;

					for ( ; node != null; node = node.ParentLink)
					{
						if (ReferenceEquals(node.GridPanelObject, panel))
						{
							// 指定の番号だったら.
							if (targetNum == counter)
							{
								// ルートとして採用する.
								nearest = node;

								// 番号.
								num = counter;
								return nearest;
							}
							// 指定の番号じゃないなら保存中のノードを確認する.
							else
							{
								// 保存されていないなら保存.
								if (nearest == null)
								{
									// ルートとして採用する.
									nearest = tempNode;

									// 番号.
									num = counter;
									
									// ループを終了.
									break;
								}
								// 指定の数値に近い方をルートとして採用する.
								else
								{
									// より近いなら保存.
									if (System.Math.Abs(counter - targetNum) < System.Math.Abs(num - targetNum))
									{
										// ルートとして採用する.
										nearest = tempNode;
										
										// 番号.
										num = counter;
										
										// ループを終了.
										break;
									}
								}
							}
						}

						counter -= 1;
					}
				}
			}

			if (nearest != null)
			{
				// The kept chain is walked again, and the node whose counter equals
				// targetNum is picked. If none matches, the kept leaf is returned.
				int counter = nearest.GetParentLinkNum();

				for (GridRouteReverseLinkData node = nearest; node != null; node = node.ParentLink)
				{
					if (counter == targetNum)
					{
						nearest = node;
					}
					counter -= 1;
				}
			}

			return nearest;
		}
	}

	/// <summary>
	/// 特定の駒からの行き先用ルートデータ.
	/// </summary>
	public class GridTargetRouteData
	{
		public GridPanel TailGridPanel = null;
		public int SelRouteIndex = 0;
		public List<GridRouteReverseLinkData> Routes = new List<GridRouteReverseLinkData>();
	}
}
