/*
 * Instantiates telop prefabs by TelopId under a parent and tracks each one as a Data record.
 * Create can first destroy existing telops with the same id. Records flagged for auto-destroy are
 * removed in Update once their animation stops. The Destory overloads destroy the GameObject and
 * drop the record, and the queries look records up by id or by behaviour.
 */
using UnityEngine;
using System.Collections.Generic;
public class TelopManager : MonoBehaviour
{

	#region Class
	protected class Data
	{
		public TelopId m_TelopId;
		public GameObject m_GameObject;
		public TelopBehaviour m_TelopBehaviour;
		public bool m_AutoDestory;
	}
	#endregion

	#region Variable

	protected List<Data> m_TelopDataList;

	[SerializeField]
	protected GameObject m_Parent;
	[SerializeField]
	public GameObject[] m_TelopPrefabList;

	#endregion

	#region Awake
	void Awake()
	{
		m_TelopDataList = new List<Data>();
		// The inspector value of m_Parent is replaced here, so only SetParent after Awake changes
		// the parent.
		m_Parent = gameObject;
	}

	#endregion

	#region Update
	void Update()
	{
		if (m_TelopDataList.Count > 0)
		{
			// FindAll returns a copy, so Destory can remove entries from m_TelopDataList during
			// this loop.
			List<Data> autoData = m_TelopDataList.FindAll(x => x.m_AutoDestory == true);

			for (int i = 0; i < autoData.Count; ++i)
			{
				if (!IsAnimationPlay(autoData[i].m_TelopBehaviour))
				{
					Destory(autoData[i].m_TelopBehaviour);
				}
			}
		}
	}

	#endregion

	#region Parent
	public void SetParent(GameObject parent)
	{
		m_Parent = parent;
	}
	#endregion

	#region Prefab
	public GameObject GetPrefab(TelopId telopId)
	{
		// Prefabs are indexed by the enum value, so m_TelopPrefabList order must follow TelopId
		// values.
		return m_TelopPrefabList[(int)telopId];
	}

	#endregion

	#region Instantiate
	public TelopBehaviour Create(TelopId telopId, bool autoDestory = false, bool overlapDestory = true)
	{
		if (overlapDestory)
		{
			Destory(telopId);
		}

		GameObject newObject = GameObject.Instantiate(m_TelopPrefabList[(int)telopId]);
		// Passing false keeps the prefab's local position, rotation and scale under the new
		// parent.
		newObject.transform.SetParent(m_Parent.transform, false);

		// The prefab root must carry a TelopBehaviour. CreateAndAnime, Update and the
		// behaviour-based lookups all use this reference.
		TelopBehaviour telopBehaviour = newObject.GetComponent<TelopBehaviour>();

		Data data = new Data();
		data.m_TelopId = telopId;
		data.m_GameObject = newObject;
		data.m_TelopBehaviour = telopBehaviour;
		data.m_AutoDestory = autoDestory;
		m_TelopDataList.Add(data);

		return telopBehaviour;
	}

	public TelopBehaviour CreateAndAnime(TelopId telopId, bool autoDestory = false, bool overlapDestory = true)
	{
		TelopBehaviour telopBehaviour = Create(telopId, autoDestory, overlapDestory);
		
		telopBehaviour.SetAnimationPlay();

		return telopBehaviour;
	}
	#endregion

	#region Destroy
	public void Destory(TelopId telopId)
	{
		List<Data> destoryList = m_TelopDataList.FindAll(x => x.m_TelopId == telopId);

		for (int i = 0; i < destoryList.Count; ++i)
		{
			Destroy(destoryList[i].m_GameObject);
			destoryList[i].m_GameObject = null;
			m_TelopDataList.Remove(destoryList[i]);
		}
	}

	public void Destory(TelopBehaviour telopBehaviour)
	{
		// The behaviour must still be tracked, because the found record is used without a null
		// check.
		Data data = m_TelopDataList.Find(x => x.m_TelopBehaviour == telopBehaviour);

		Destroy(data.m_GameObject);
		data.m_GameObject = null;
		m_TelopDataList.Remove(data);
	}

	public void DestoryAll()
	{
		// This covers TelopId values 0 to 14 only.
		for (int i=0; i<15; ++i)
		{
			Destory((TelopId)i);
		}
	}
	#endregion

	#region Anime
	public bool IsAnimationPlay(TelopId telopId)
	{
		bool isPlay = false;

		List<Data> playList = m_TelopDataList.FindAll(x => x.m_TelopId == telopId);

		for (int i = 0; i < playList.Count; ++i)
		{
			// Returns true if any record with this id is still animating, and false when none
			// exist.
			if (playList[i].m_TelopBehaviour.IsAnimationPlay())
			{
				isPlay = true;
			}
		}

		return isPlay;
	}

	public bool IsAnimationPlay(TelopBehaviour telopBehaviour)
	{
			Data data = m_TelopDataList.Find(x => x.m_TelopBehaviour == telopBehaviour);

			return data.m_TelopBehaviour.IsAnimationPlay();
	}
	#endregion

	#region Component
	public Class GetClass<Class>(TelopId telopId) where Class : TelopBehaviour
	{
		// When several telops share the id, the first record created is used.
		Data data = m_TelopDataList.Find(x => x.m_TelopId == telopId);

		if (data != null)
		{
			return data.m_GameObject.GetComponent<Class>();
		}

		return null;
	}
	#endregion
}
