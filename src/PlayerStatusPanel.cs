/*
 * Player status panel holding references to a name Text and a menu Button.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// プレイヤーステータスパネル
/// </summary>
public class PlayerStatusPanel : MonoBehaviour
{
	[SerializeField]
	private Text m_NameField;
	[SerializeField]
	private Button m_MenuButton;

	public void Initialize()
	{
	}
}
