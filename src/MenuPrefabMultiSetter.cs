/*
 * Extends MenuPrefabSetter with a serialized, inspector-hidden list of GameObjects, m_PartsList.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

[Serializable]
public class MenuPrefabMultiSetter : MenuPrefabSetter
{
	[SerializeField]
	[HideInInspector]
	protected List<GameObject>		m_PartsList;
}
