/*
 * Menu tab tagged with an honor category, which HonorWindow uses to find the tab whose notice it
 * sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class HonorTab : MenuTab
{
	[SerializeField] public MenuDefs.HonorCategory m_Category = MenuDefs.HonorCategory.None;
	
	public MenuDefs.HonorCategory Category
	{
		get { return m_Category; }
	}
}
