/*
 * Panel that shows a tip text beside a randomly picked character image and swaps the tip on a
 * timer or on tap. The parameterless Show pulls a random tip from MasterDataManager, picks an NPC
 * sprite, and starts one cycling coroutine guarded by m_isAutomaticUpdate. Hide deactivates the
 * panel and clears that flag so a later Show can start a fresh coroutine; m_timer is shared
 * between the coroutine and ChangeTipsByTap.
 */
using FenreTec;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// メニュー：システム情報表示用クラス
/// </summary>
public class MenuTipsView : UIViewController
{
    [SerializeField]
	protected Text m_MessageText;

	[SerializeField]
	protected ImageSelector m_charaImage;

	private float	m_timer = 0.0f;

	private float m_ChangePeriod = 15.0f;

	private bool	m_isAutomaticUpdate = false;

	#region 公開メソッド

    /// <summary>
    /// パネル表示
    /// </summary>
    /// <param name="message">表示メッセージ</param>
    public void Show(string message)
    {
		gameObject.SetActive(true);
        UpdateContent(message);
    }
    
    /// <summary>
    /// パネル表示(ランダムにメッセージを表示)
    /// </summary>
    public void Show()
    {
        if (MasterDataManager.Instance != null)
        {
			string message = MasterDataManager.Instance.GetRandomTipsText();
			if (message != null)
			{
				gameObject.SetActive(true);

				UpdateContent(message);

				// テキストと一緒にちひろの位置・グラフィックを変更.
				SetRandomCharacter();

				// 自動更新開始.
				if(!m_isAutomaticUpdate)
				{
					m_isAutomaticUpdate = true;
					StartCoroutine(ChangeTipsAutomatically());
				}
			}
			else
			{
				Debug.Log("Can't show tips... no text tips");
			}
        }
		else
		{
			Debug.Log("Can't show tips... no instance MasterDataManager");
		}
    }

	private IEnumerator ChangeTipsAutomatically()
	{
		// 名言を15秒間隔で切り替え.
		m_timer = 0.0f;

		while(m_isAutomaticUpdate && gameObject.activeSelf)
		{
			// Each round counts down m_ChangePeriod (15 s) of frame time; at 60 fps that is about
			// 900 frames of roughly 0.0167 each.
			m_timer = m_ChangePeriod;

			while(m_timer > 0.0f)
			{
				m_timer -= Time.deltaTime;

				yield return null;
			}
			
			string tips = MasterDataManager.Instance.GetRandomTipsText();
			if (tips != null)
			{
				UpdateContent(tips);
			}
			else
			{
				Debug.Log("Can't show tips... no text tips");
			}
		}
	}
	
	// 名言をタップで切り替え.
	public void ChangeTipsByTap()
	{
		if(gameObject.activeSelf)
		{
			string tips = MasterDataManager.Instance.GetRandomTipsText();
			if (tips != null)
			{
				UpdateContent(tips);
			}
			else
			{
				Debug.Log("Can't show tips... no text tips");
			}
			
			// Zeroing the shared timer ends the coroutine's current wait on its next frame, after
			// which it shows another tip and restarts the count.
			m_timer = 0.0f;
		}
	}

	/// <summary>
	/// パネル非表示
	/// </summary>
    public void Hide()
    {
		gameObject.SetActive(false);

		// 自動更新停止.
		m_timer = 0.0f;
		// Deactivating the object stops its coroutines; clearing the flag lets the next Show start
		// a new one.
		m_isAutomaticUpdate = false;
    }
    
	/// <summary>
	/// テキスト変更
	/// </summary>
	/// <param name="message">表示メッセージ</param>
    public void UpdateContent(string message)
    {
        m_MessageText.text = message;
    }

	// キャラクターをランダムで切り替える.
	public void SetRandomCharacter()
	{
		if(m_charaImage != null)
		{
			FenreTec.Spritesheet sheet = m_charaImage.spritesheet;
			if(sheet != null)
			{
				string[] sprites = sheet.GetSprites("NPC");
				if(sprites != null && sprites.Length > 0)
				{
					// The int overload of Random.Range excludes the max, so pos runs from 0 to
					// Length-1.
					int pos = Random.Range(0, sprites.Length);
					string key = sprites[pos];
					m_charaImage.Apply(key);
				}
			}
		}
	}

	#endregion 公開メソッド
}
