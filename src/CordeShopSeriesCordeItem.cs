/*
 * One clickable slot in a series list. Setup stores the slot index, the data and the callback, and
 * shows a held mark when the price is 0 or below. A click passes the slot itself to the callback
 * and plays the cursor sound.
 */
using FenreTec;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CordeShopSeriesCordeItem : MonoBehaviour
{
	[SerializeField]
	private Button m_Button;

	[SerializeField]
	private MultiImageSelector m_ImageSelector;

	[SerializeField]
	private GameObject m_HaveObject;

	private System.Action<CordeShopSeriesCordeItem> m_ClickCallback;

	public CordeItemData CordeData { get; private set; }

	private int m_ItemId;

	public int ItemID {
		get {
			return m_ItemId;
		}
	}

	/// <summary>
	/// Write-only: tints the button image, and does nothing when no button is set.
	/// </summary>
	public Color ItemColor {
		set {
			if (m_Button != null) {
				m_Button.image.color = value;
			}
		}
	}

	public void Setup(int itemId, CordeItemData data, System.Action<CordeShopSeriesCordeItem> clickCallback) {
		//IDと対象データは別枠で使用
		//IDが変わらないけど、データが変わった時に対応できなくなる

		m_ItemId = itemId;

		// Data is cleared first, so a slot set up with null reports no CordeData.
		CordeData = null;

		if (m_HaveObject != null) {
			m_HaveObject.SetActive (false);
		}

		// A slot with no data keeps its button disabled and skips the icon and callback updates.
		if (data == null) {
			if (m_Button != null) {
				m_Button.enabled = false;
			}
				
			return;
		}

		if (m_Button != null) {
			m_Button.enabled = true;
		}

		//アイコン表示を更新
		if (m_ImageSelector != null) {
			m_ImageSelector.Apply ("AVT" + data.Id);
		}

		//所持済み表示を制御
		if (m_HaveObject != null) {
			// A price of 0 or below is treated as already held.
			m_HaveObject.SetActive (data.Price <= 0);
		}

		CordeData = data;
		m_ClickCallback = clickCallback;
	}

	/// <summary>
	/// The sound plays even when no callback is set, for example on held members.
	/// </summary>
	public void OnClickButton() {
		if (m_ClickCallback != null) {
			m_ClickCallback(this);
		}
			
		SoundUtil.PlaySystemSE (SoundUtil.SystemSE.Cursor);
	}
}
