/*
 * On-screen log panel: Log, LogWarning and LogError append a black, yellow or red entry.
 * ShowInstance then syncs the Text rows under ContentParent with the list, cloning TextInstance
 * for rows that do not exist yet, and caps the list at ShowMaxLimit by dropping the oldest entry.
 * OnButtonClick slides the panel between two anchored x positions, and OnButtonOpenDebug shows the
 * DebugMenu only in GameScene.
 */
using App;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIDebug : SingletonMonoBehaviour<UIDebug> {

	public RectTransform Content;
	public GridLayoutGroup ContentParent;

	// Textのインスタンスを格納
	public GameObject TextInstance;

	// 表示する文字列と色を保持する
	public List<ShowCharacter> TextList = new List<ShowCharacter>();

	// 表示件数の上限。超えたら古いものから削除する
	public int ShowMaxLimit = 50;

	// クラスを定義
	public class ShowCharacter
	{
		public Color m_color;
		public string m_text;

		/// <summary>
		/// Leaves the color at the default Color, all zeros, and the text null.
		/// </summary>
		public ShowCharacter(){
		}

		public ShowCharacter(Color color,string text){
			m_color = color;
			m_text = text;
		}

	}

	// Use this for initialization
	void Start () {
		// 座標を変更
		this.GetComponent<RectTransform>().anchoredPosition = new Vector3(-320, -40, 0);
	}

	// Update is called once per frame
	void Update () {

	}

	// ログを出力する関数
	public void Log(string str){
		ShowCharacter showCharacter = new ShowCharacter(Color.black,str);
		TextList.Add(showCharacter);
		ShowInstance();
	}
		
	// ログを出力する関数。ワーニング
	public void LogWarning(string str){
		ShowCharacter showCharacter = new ShowCharacter(Color.yellow,str);
		TextList.Add(showCharacter);
		ShowInstance();
    }

	// ログを出力する関数。エラー
	public void LogError(string str){
		ShowCharacter showCharacter = new ShowCharacter(Color.red,str);
		TextList.Add(showCharacter);
		ShowInstance();
	}


	// ここに本来表示したい文章を出力できるようにする。
	public void ShowInstance(){
		// One entry is dropped per call, which is enough because each log call adds one: the 51st
		// entry takes the count to 51 and this brings it back to 50.
		if(TextList.Count > ShowMaxLimit){
			TextList.Remove(TextList[0]);
		}

		// データのインスタンス化
		for(int i = 0,count = TextList.Count; i < count; i++) {
		// Rows are matched by name "Text"+i and refreshed on every call, so row i always
		// shows TextList[i].
		Transform tf = ContentParent.transform.Find("Text" + i);
			// オブジェクトが空だった場合
			if(tf == null){
				// SetParent keeps the world transform by default, so the scale is reset to one
				// afterwards.
				GameObject Text = Instantiate (TextInstance);
				Text.transform.SetParent(ContentParent.transform);
				Text.name = "Text" + i;
				Text.transform.localScale = Vector3.one;
				Text.GetComponent<UnityEngine.UI.Text>().text = TextList[i].m_text;
				Text.GetComponent<UnityEngine.UI.Text>().color = TextList[i].m_color;
				// Activating the clone makes it show even when the template object is inactive.
				Text.gameObject.SetActive (true);
				tf = Text.transform;
			}
			tf.GetComponent<UnityEngine.UI.Text>().text = TextList[i].m_text;
			tf.GetComponent<UnityEngine.UI.Text>().color = TextList[i].m_color;

		}


	}

	// クリックされたら開いたり閉じたり。
	bool IsShowWindow;
	public void OnButtonClick(){
		// IsShowWindow starts false, matching the hidden position that Start sets.
		IsShowWindow = !IsShowWindow;
		if(IsShowWindow){
			// 座標を変更
			this.GetComponent<RectTransform>().anchoredPosition = new Vector3(40, -40, 0);
		}
		else{
				// 座標を変更
			this.GetComponent<RectTransform>().anchoredPosition = new Vector3(-320, -40, 0);
		}
	}

	// クリックされたらゲームならDebugMenuを開く。
	public void OnButtonOpenDebug(){
		Scene ActiveScene = SceneManager.GetActiveScene();
		// 現在がゲームシーンだったら
		if (ActiveScene.name.Equals("GameScene")) {
			// GameObject.Find only finds active objects; if none named DebugMenu exists, this
			// throws.
			GameObject.Find ("DebugMenu").GetComponent<DebugMenu> ().MenuShow ();
		}
	}



}
