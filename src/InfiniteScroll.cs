using System;
using System.Collections.Generic;
using UnityEngine;
using MasterData;

/// <summary>
/// Endless vertical reel of roulette items: one item object per reel entry, children of this
/// transform, stacked downwards from the reel's start position. Whenever this transform moves
/// down past the next ItemSize step, the bottom item is moved above the top one and shows the
/// reel entry before it, so every entry stays on the reel and one item always sits between the
/// start position and one ItemSize above it. The items are filled through onUpdateItem,
/// which the IInfiniteScrollSetup components on this object register to when the items are made.
/// </summary>
public class InfiniteScroll : MonoBehaviour
{
	public class UpdateItemEvent
	{
		private Action<MasterRouletteData.ReelElemData, GameObject> m_Listeners;

		public void AddListener(Action<MasterRouletteData.ReelElemData, GameObject> listener)
		{
			m_Listeners += listener;
		}

		public void Invoke(MasterRouletteData.ReelElemData data, GameObject obj)
		{
			if (m_Listeners != null)
			{
				m_Listeners(data, obj);
			}
		}
	}

	[SerializeField]
	private RouletteItemDisplay m_ItemBase;

	[SerializeField]
	private float m_ItemSize = 100.0f;

	public UpdateItemEvent onUpdateItem = new UpdateItemEvent();

	/// <summary>
	/// The items from top to bottom.
	/// </summary>
	protected List<RouletteItemDisplay> m_itemList = new List<RouletteItemDisplay>();

	protected MasterRouletteData.ReelElemData[] m_ReelDataList = new MasterRouletteData.ReelElemData[0];

	/// <summary>
	/// Index into m_ReelDataList of the entry to stop on; below 0 while undecided.
	/// </summary>
	protected int m_TargetId = -1;

	/// <summary>
	/// Set once a target is decided and the reel has reached the next item boundary, so the stop
	/// starts from an item edge.
	/// </summary>
	protected bool m_StopStart = false;

	/// <summary>
	/// Reel position past which the items are shifted next.
	/// </summary>
	private float m_DiffPreFramePosition = 0.0f;

	/// <summary>
	/// Index into m_ReelDataList shown by the top item.
	/// </summary>
	private int m_CurrentItemNo = 0;

	public float ItemSize { get { return m_ItemSize; } }

	/// <summary>
	/// How far the reel has moved down.
	/// </summary>
	public float AnchoredPosition { get { return -transform.localPosition.y; } }

	protected virtual void Start()
	{
	}

	/// <summary>
	/// Sets the reel entries and the entry to stop on (below 0: decided later), making the items
	/// on the first call; later calls keep the items already made.
	/// </summary>
	public void LoadData(MasterRouletteData data, int targetId)
	{
		m_ReelDataList = data.ReelElemList;
		m_TargetId = targetId;
		m_StopStart = false;
		m_CurrentItemNo = 0;

		if (m_itemList.Count == 0)
		{
			SetupItems();
		}

		m_DiffPreFramePosition = AnchoredPosition;

		for (int i = 0; i < m_itemList.Count; i++)
		{
			UpdateItem(m_itemList[i], i);
		}
	}

	private void SetupItems()
	{
		// The top item starts at the reel's start position.
		for (int i = 0; i < m_ReelDataList.Length; i++)
		{
			RouletteItemDisplay item = Instantiate(m_ItemBase, transform);
			item.gameObject.SetActive(true);
			item.transform.localPosition = new Vector3(0.0f, AnchoredPosition - ItemSize * i, 0.0f);
			m_itemList.Add(item);
		}

		foreach (IInfiniteScrollSetup setup in GetComponents<IInfiniteScrollSetup>())
		{
			setup.OnPostSetupItems();
		}
	}

	private void UpdateItem(RouletteItemDisplay item, int offset)
	{
		int index = (m_CurrentItemNo + offset) % m_ReelDataList.Length;
		onUpdateItem.Invoke(m_ReelDataList[index], item.gameObject);
	}

	/// <summary>
	/// Shifts the items after the reel has moved; called every frame by the subclass.
	/// </summary>
	protected void UpdateItems()
	{
		while (m_itemList.Count > 0 && AnchoredPosition > m_DiffPreFramePosition)
		{
			m_DiffPreFramePosition += ItemSize;

			Vector3 topPosition = m_itemList[0].transform.localPosition;
			RouletteItemDisplay item = m_itemList[m_itemList.Count - 1];
			m_itemList.RemoveAt(m_itemList.Count - 1);
			item.transform.localPosition = topPosition + new Vector3(0.0f, ItemSize, 0.0f);
			m_itemList.Insert(0, item);

			m_CurrentItemNo = (m_CurrentItemNo - 1 + m_ReelDataList.Length) % m_ReelDataList.Length;
			UpdateItem(item, 0);

			if (m_TargetId >= 0)
			{
				m_StopStart = true;
			}
		}
	}
}
