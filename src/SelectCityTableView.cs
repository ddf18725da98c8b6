/*
 * Displays one city row and sets its name label. The row's button is enabled only when the city is
 * not the current destination, not a current multi-destination and not the current station. On
 * click the row data is passed to the row's callback.
 */
using UnityEngine;
using UnityEngine.UI;

//===================================================================================================================
// クラス名 : SelectCityTableView
// 概  要   : シティ表示のテーブルビュー
//===================================================================================================================
public class SelectCityTableView : UITableViewCell<SelectCityData> {
	[SerializeField]
	private Text m_NameText = null;
	[SerializeField]
	private Button m_Button = null;

    private SelectCityData m_ItemData;
	private System.Action<object> m_Callback = null;

	/// <summary>
	/// アイテムの名前
	/// </summary>
	public string ItemName {
		get{ return m_NameText.text; }
	}

	//===================================================================================================================
	// 初期化関連処理
	//===================================================================================================================
	void Awake() {
	}

	/// <summary>
	/// テーブルビュー更新
	/// </summary>
	public override void UpdateContent(SelectCityData data) {
		m_ItemData = data;
		// A null row returns before the label, the button and the callback are touched, so they
		// keep what they had before.
		if(m_ItemData == null) {
			return;
		}
		// 表示データの設定
		SetItemData(data);
		// ボタンの制御処理
		if (m_Button != null) {
			// The button is re-enabled first so that a disabled state from an earlier update
			// doesn't carry over. Any one of the three board checks below then disables it, for
			// example when SelectCityID equals the current station.
			m_Button.interactable = true;
			// 現在目的地なら押下不可
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsDistinationCity(m_ItemData.SelectCityID)) {
				m_Button.interactable = false;
			}
			//現在マルチ目的地
			if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.IsMultiDistinationCity (m_ItemData.SelectCityID)) {
				m_Button.interactable = false;
			}
			// 現在の停車地なら押下不可
			if(App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.OnStation == m_ItemData.SelectCityID) {
				m_Button.interactable = false;
			}
		}
		m_Callback = data.Callback;
	}

	/// <summary>
	/// アイテムのデータを反映する
	/// </summary>
	/// <param name="data">表示するシティのデータ</param>
    private void SetItemData(SelectCityData data)
    {
		m_NameText.text = data.SelectCity;
	}

	/// <summary>
	/// ボタン押下時
	/// </summary>
	public void OnButtonClick(){
		if(m_Callback != null) {
			// The callback receives the SelectCityData itself, so the handler can read both
			// SelectCityID and SelectCity.
			m_Callback(m_ItemData);
		} else {
			Debug.Log ("OnButtonClick... data is null");
		}
	}
}
