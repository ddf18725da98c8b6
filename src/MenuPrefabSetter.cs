/*
 * Holds one serialized, inspector-hidden GameObject, m_Parts, that subclasses inherit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuPrefabSetter : MonoBehaviour
{
	// トップ

	[SerializeField]
	[HideInInspector]

	protected GameObject		m_Parts;
}
