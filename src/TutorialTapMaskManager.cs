using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Positions and scales the tutorial tap mask; offsets are multiplied by m_Ratio so they follow the
/// dialog canvas height.
/// </summary>
public class TutorialTapMaskManager : MonoBehaviour {

	private bool m_Dead = false; //!< 破棄フラグ

	private float m_Ratio = 1.0f; //!< 比率保存用

	/// <summary>
	/// チュートリアル処理停止用判定変数
	/// </summary>
	public bool IsDead {
		get {return m_Dead;}
	}

	/// <summary>
	/// OnEnableの代行
	/// </summary>
	public void OnEnable()
	{
		// 比率補正を行う
		CalcurateRatio();
	}
	/// <summary>
	/// アクティブ切り替え専用メソッド。
	/// 外部コントローラからの呼び出しが
	/// できなかった為のもの
	/// </summary>
	/// <param name="state">状態.</param>
	public void SetActive(bool state)
	{
		gameObject.SetActive(state);
	}

	/// <summary>
	/// 0.5秒のタイマーを起動し、待機後にアクティブを切り替える
	/// </summary>
	/// <param name="state">状態.</param>
    public void SetActiveMask(bool state)
    {
        // Returns at once; on an active object the state is applied about 0.5 s later, so a later
        // SetActive call can be overridden when this finishes.
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(state);
            return;
        }
        StartCoroutine(SetActiveMaskFlow(state));
    }

    /// <summary>
    /// マスクのアクティブをタイマーの後に反映
    /// </summary>
    /// <param name="state">状態.</param>
    private IEnumerator SetActiveMaskFlow(bool state, float timer = 0.5f)
    {
        // Counts down scaled frame time, so with Time.timeScale at 0 this never finishes.
        while (timer>0.0f)
        {
            timer -= Time.deltaTime;
            yield return null;
        }

        gameObject.SetActive(state);
    }

	/// <summary>
	/// チュートリアルを終了し、マスクを非表示にする。
	/// </summary>
	public void EndTutorial()
	{
		gameObject.SetActive(false);
		// The flag is set after hiding so IsDead only reports true once the mask is already off.
		m_Dead = true;
	}

	/// <summary>
	/// チュートリアルフラグを再び有効化する
	/// </summary>
	public void StartTutorial()
	{
		gameObject.SetActive(true);
		m_Dead = false;
	}


	/// <summary>
	/// マスクを表示させてマスクの位置を特定の場所に変更する
	/// </summary>
	/// <param name="pos">座標.</param>
	public void SetMaskToPosition(Vector2 pos)
	{
		// The 2D overloads keep the current z so the mask stays on its canvas depth.
		this.transform.localPosition = new Vector3(pos.x, pos.y, this.transform.localPosition.z);
		if (!this.gameObject.activeSelf)
		{
			SetActive(true);
		}
	}

	/// <summary>
	/// マスクを表示させてマスクのサイズを変更する
	/// </summary>
	/// <param name="scale">サイズ.</param>
	public void SetMaskSize(Vector2 scale)
	{
		this.transform.localScale = new Vector3(scale.x, scale.y, this.transform.localScale.z);
		if (!this.gameObject.activeSelf)
		{
			SetActive(true);
		}
	}

	/// <summary>
	/// マスクを表示させてマスクの位置を特定の場所に変更する
	/// </summary>
	/// <param name="pos">座標.</param>
	public void SetMaskToPosition(Vector3 pos)
	{
		this.transform.localPosition = new Vector3(pos.x, pos.y, pos.z);
		if (!this.gameObject.activeSelf)
		{
			SetActive(true);
		}
	}

	/// <summary>
	/// マスクを表示させてマスクのサイズを変更する
	/// </summary>
	/// <param name="scale">サイズ.</param>
	public void SetMaskSize(Vector3 scale)
	{
		this.transform.localScale = new Vector3(scale.x, scale.y, scale.z);
		if (!this.gameObject.activeSelf)
		{
			SetActive(true);
		}
	}

	/// <summary>
	/// ヘッダーのタップが行えるように
	/// マスク画像の位置を移動する
	/// </summary>
	public void EnableHeaderTap()
	{
		// Offsets scale with m_Ratio: at ratio 1.2 the mask sits at y = 360 and is 1.8 units tall.
		this.transform.localPosition = new Vector3(0.0f, 300.0f * m_Ratio, this.transform.localPosition.z);
		this.transform.localScale = new Vector3(20.0f, 1.5f * m_Ratio, this.transform.localScale.z);
	}

	/// <summary>
	/// フッターのタップが行えるように
	/// マスク画像の位置を移動する
	/// </summary>
	public void EnableFooterTap()
	{
		this.transform.localPosition = new Vector3(0.0f, -250.0f * m_Ratio, this.transform.localPosition.z);
		this.transform.localScale = new Vector3(20.0f, 2.0f * m_Ratio, this.transform.localScale.z);
	}

	/// <summary>
	/// ボードのタップが行えるように
	/// マスク画像の位置を移動する
	/// </summary>
	public void EnableBoardTap()
	{
		this.transform.localPosition = new Vector3(0.0f, 0.0f, this.transform.localPosition.z);
		this.transform.localScale = new Vector3(20.0f, 4.5f * m_Ratio, this.transform.localScale.z);
	}


	/// <summary>
	/// セントラルタブのタップが行えるように
	/// マスク画像の位置を移動する
	/// </summary>
	public void EnableCentralTap()
	{
		this.transform.localPosition = new Vector3(0.0f, 0.0f, this.transform.localPosition.z);
		this.transform.localScale = new Vector3(10.0f, 4.5f * m_Ratio, this.transform.localScale.z);
	}

	/// <summary>
	/// ごほうびボスボタンのタップが行えるように
	/// マスク画像の位置を移動する
	/// </summary>
	public void EnableRewardTap()
	{
		this.transform.localPosition = new Vector3(0.0f, 0.0f, this.transform.localPosition.z);
		this.transform.localScale = new Vector3(10.0f, 5.8f * m_Ratio, this.transform.localScale.z);
	}

	/// <summary>
	/// マスク画像を標準サイズに戻す
	/// </summary>
	public void EnableNormalTap()
	{
		// Only scale is reset; position stays where the last call left it.
		this.transform.localScale = Vector3.one;
	}

	/// <summary>
	/// 全てのタップ位置をリセットする。
	/// </summary>
	public void DisableTapAll()
	{
		// Moves the mask off screen rather than hiding it, and turns the object on if it was off.
		this.transform.localPosition = new Vector3(-1000.0f, -1000.0f, this.transform.localPosition.z);
		if (!this.gameObject.activeSelf)
		{
			SetActive(true);
		}
	}

	/// <summary>
	/// マスク場所をリセットする
	/// </summary>
	public void SetTapToDefault()
	{
		this.transform.localPosition = new Vector3(0.0f, 0.0f, this.transform.localPosition.z);
	}

	/// <summary>
	/// ダイアログのスケールに合わせて移動量の補正を行う
	/// </summary>
	private void CalcurateRatio()
	{
		float ratio = 1.0f;
		// Ratio is the dialog canvas's current height over the scaler's reference height, e.g.
		// 1536 / 1280 = 1.2.
		CanvasScaler scaler = App.SingletonMonoBehaviour<MenuDialogManager>.Instance.GetCanvasDialogScaler(MenuDialogManager.CanvasType.Dialog);
		if (scaler != null)
		{
			RectTransform rect = scaler.gameObject.GetComponent<RectTransform>();
			if (rect != null)
			{
				float reference_resolution_y = scaler.referenceResolution.y;
				float now_resolution_y = rect.sizeDelta.y;
				ratio = now_resolution_y / reference_resolution_y;
			}
		}

		// A zero ratio would collapse every scaled offset to zero, so it is clamped to a tiny
		// positive value instead.
		if (ratio != 0f)
		{
			m_Ratio = ratio;
		}
		else
		{
			m_Ratio = 0.0001f;
		}
	}
}
