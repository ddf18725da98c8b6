/*
 * A table-view cell that shows one gacha entry. Setup, reached through UpdateContent, stores the
 * data and binds each purchase button to the matching entry of the gacha's ButtonDataList. It also
 * runs the animator only for Rare gachas, shows the bonus text when any button reports a play
 * bonus, and starts a coroutine that copies the banner texture once its download finishes. The
 * detail and buy handlers read the stored data, so they act on whatever Setup last received. A
 * button press passes its index to BuyAction, which the scroll controller assigns to every item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine.UI;
using MasterData;

public class GachaItem : UITableViewCell<GachaItemData>
{
    /// <summary>
    /// Values 0 to 3 are the index that OnBuyButton receives and the position in ButtonDataList.
    /// </summary>
    public enum BuyButtonType
    {
        Button1,
        Button2,
        Button3,
        Button4,
    }

    #region SerializeField
    [SerializeField]
    private Animator	m_Animator		    = null;		     // アニメーターコンポーネントキャッシュ用
    [SerializeField]
    private RawImage	m_PickupRawImage	= null;		     // ピックアップキャラ画像用
    [SerializeField]
    private GachaBuyButton[] m_Buttons      = null;          // 購入ボタン群
    [SerializeField]
    private GameObject  m_EventDateRoot     = null;          // イベント期間火棒の親
    [SerializeField]
    private Text        m_EventDateText     = null;         // イベント期間用テキスト 
    [SerializeField]
    private Text        m_BonusText         = null;         // プレイボーナス表示用テキスト
    #endregion // SerializeField

    private GachaItemData       m_GachaData;            //初期化に使用したデータ
    private Coroutine           m_BannerCoroutine;      // Running wait for the pickup banner

    #region Functions

    // 各データ使用時更新処理 
    public override void UpdateContent(GachaItemData data)
    {
        // A null entry leaves the cell showing whatever it displayed before.
        if (data == null)
        {
            return;
        }

        Setup(data);
    }

    // デストラクタ
    private void OnDestroy()
    {
    }

    #region UIAction
    public void OnDetailButton()
    {
        // While a tutorial is active the detail dialog is not opened; if no TutorialManager exists
        // the check is skipped.
        if (App.SingletonMonoBehaviour<TutorialManager>.Instance != null)
        {
            if (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())
            {
                return;
            }
        }

        GachaDetailWindow.OpenParameter gachaData = new GachaDetailWindow.OpenParameter();
        // Only the gacha master data is handed to the detail dialog; the title and message strings
        // stay empty.
        gachaData.GachaData = this.m_GachaData.GachaData;

        var param = new DialogParameter.OpenParameter(
            string.Empty, string.Empty, null, gachaData, TextAnchor.UpperCenter);

        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.OpenDialog(
            MenuDialogId.GachaDetail, null, param, true);
    }

    public void OnBuyButton(int buttonNum)
    {
        // Enum.IsDefined rejects values such as 4 or -1, so only 0 to 3 reach the cast.
        if (!Enum.IsDefined(typeof(BuyButtonType), buttonNum))
        {
            return;
        }
        BuyButtonType type = (BuyButtonType)buttonNum;

        if (m_GachaData != null && m_GachaData.BuyAction != null)
        {
            // The button index selects the ButtonDataList entry, so the index each button's event
            // passes must follow the order of the data.
            m_GachaData.BuyAction(m_GachaData.GachaData.ButtonDataList[buttonNum], type);
        }
    }
    #endregion

    #region Setup
    // 表示反映処理
    public void Setup(GachaItemData data)
    {
        if (data == null)
        {
            return;
        }

        // データ適応
        m_GachaData = data;

        // 購入ボタンの処理登録
        for (int i = 0; i < m_Buttons.Length; i++)
        {
            // Buttons beyond the data list are set up with null: two entries and four buttons
            // leave buttons 2 and 3 empty.
            if (i < data.GachaData.ButtonDataList.Length)
            {
                m_Buttons[i].Setup(data, data.GachaData.ButtonDataList[i]);
            }
            else
            {
                m_Buttons[i].Setup(null, null);
            }
        }

        // アニメーション状態
        if (m_Animator != null)
        {
            // The animator is disabled for every other type, so a reused cell does not keep an
            // earlier animation running.
            m_Animator.enabled = data.GachaData.Type == GachaDefs.GachaType.Rare;
        }

        bool isEventDate = !string.IsNullOrEmpty(data.GachaData.EndData);

        // 開催終了日表示
        isEventDate = false;
        if (m_EventDateRoot != null)
        {
            m_EventDateRoot.SetActive(isEventDate);
        }
        if (m_EventDateText != null && isEventDate)
        {
            m_EventDateText.text = data.GachaData.EndData;
        }

        // プレイボーナステキスト
        bool isPlayBonusActive = m_Buttons.Any(item => item.PlayBonusNum > 0);
        // PlayBonusNum is read from the buttons just set up in the loop above, so this must follow
        // that loop; the text shows when any button has a bonus above zero.
        if (m_BonusText != null)
        {
            m_BonusText.gameObject.SetActive(isPlayBonusActive);
        }

        // ピックアップ画像
        if (m_PickupRawImage != null)
        {
            // A recycled cell stops any earlier wait before starting another, so only the
            // latest banner sets the texture.
            if (m_BannerCoroutine != null)
            {
                StopCoroutine(m_BannerCoroutine);
            }
            // The handle is kept so the next Setup can stop this wait.
            m_BannerCoroutine = StartCoroutine(WaitBannerLoading(data.BannerObject));
        }
    }

    // 画像のロードが完了するまで待機
    private IEnumerator WaitBannerLoading(UIRawImageDownload bannerObject)
    {
        if (m_PickupRawImage == null || bannerObject == null)
        {
            yield break;
        }
        // The image is hidden until the download finishes, so the previous texture is not shown
        // for the new entry.
        m_PickupRawImage.enabled = false;
        while (!bannerObject.IsDone)
        {
            // This polls once per frame; if IsDone never becomes true, the coroutine runs until it
            // is stopped or the cell is destroyed.
            yield return null;
        }

        RawImage image = bannerObject.GetComponent<RawImage>();

        if (image == null)
        {
            // With no RawImage on the banner object the pickup image stays hidden.
            yield break;
        }
        m_PickupRawImage.texture = image.texture;
        m_PickupRawImage.enabled = true;
    }
    #endregion
    #endregion
}
