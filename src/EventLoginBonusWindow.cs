/*
 * Shows a login bonus sheet as a dialog. SetCustomParam stores the OpenParameter and colors the
 * frame. Open then fills the expiry text, the title ribbon and one LoginBonusItem per day, and
 * starts Flow. Flow plays the stamp, sheet-end or next-bonus animation, chosen from the login day,
 * the loop flag and the NewSheet flag. It then hands CloseWindow to the input receiver, so a tap
 * closes the window. Close returns the close parameter, whose OpenNewSheet flag is set once a
 * looping sheet is filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// ログインボーナスのウインドウ
/// </summary>
public class EventLoginBonusWindow : MenuDialogBase
{
    /// <summary>
    /// 報酬アイテムの最大数
    /// </summary>
    private const int ItemMax = 10;

    /// <summary>
    /// ログボ表示を取得する為の構造体
    /// </summary>
    public class OpenParameter
    {
        /// <summary>
        /// Counted from 1. Open turns it into the zero-based index of the item to stamp, so day 3
        /// stamps item 2.
        /// </summary>
        public int LoginDayNum = 1;//ログイン日数
        public NWLoginBonusCheck.LoginBonusInfo BonusInfo;//ログインボースケジュール情報
        public NWLoginBonusCheck.LoginBonusContents[] Contents;//ログインボーナスの日数分の報酬情報
        /// <summary>
        /// Open also sets this when the sheet does not loop and today is its last day. When true,
        /// Flow plays the end animation instead of the next-bonus effect.
        /// </summary>
        public bool IsLastDate;//最終日のスタンプ押し？
        public int ColorId;//フレーム装飾の色情報
        /// <summary>
        /// When true, Open marks no day completed and Flow only plays the next-bonus effect on the
        /// first item.
        /// </summary>
        public bool NewSheet;//ログインボーナス切り替え
    }

    /// <summary>
    /// 入力をブロックするためのインプットレイヤ
    /// </summary>
    [SerializeField]
    private GameObject m_InputReceiverPrefab;

    /// <summary>
    /// タイトルリボン用の構造体
    /// </summary>
    [SerializeField]
    private TitleRibbon m_Ribbon;

    [SerializeField]
    GameObject m_RewardRoot;//報酬入れ子用のルート

    [SerializeField]
    GameObject m_DateRoot;//受取期限ルート
    [SerializeField]
    UnityEngine.UI.Text m_SheetDataText;
    [SerializeField]
    GameObject m_RewardItemPrefab;//報酬用のvuttonのプリファブ
    /// <summary>
    /// Filled by CreateItemList. Open sets up one entry per day by index, and the Flow coroutines
    /// check indexes against its Count.
    /// </summary>
    [SerializeField]
    private List<LoginBonusItem> m_ItemList = new List<LoginBonusItem>();//vuttonのListの中身

    [SerializeField]
    ColoringTargets m_ColoringTargets;
    /// <summary>
    /// Built from ColorId in SetCustomParam. When null, window and item colors stay as they are.
    /// </summary>
    MasterData.MasterLoginBonusColorData m_ColorData;

    private OpenParameter m_CustomParam;//ログボパラメータ
    /// <summary>
    /// Created fresh on each Open and returned by Close; Flow sets OpenNewSheet on it.
    /// </summary>
    private LoginBonusWindow.CloseParameter m_CloseParam;//戻り値
    /// <summary>
    /// Receives CloseWindow as its end-touch action once Flow allows closing.
    /// </summary>
    private InputReceiver m_InputReceiver;
    private bool m_IsOpened;

    /// <summary>
    /// 表示を開始
    /// </summary>
    /// <param name="arg">Argument.</param>
    public override void Open(object arg)
    {
        base.Open(arg);

        m_CloseParam = new LoginBonusWindow.CloseParameter();

        m_InputReceiver = MenuUtility.CreateObject(m_InputReceiverPrefab, transform, Vector3.zero).GetComponent<InputReceiver>();
        // As the last sibling it draws after, and so over, the window's other children.
        if (m_InputReceiver != null)
        {
            // 描画を1番下げる
            m_InputReceiver.transform.SetAsLastSibling();
        }

        // Open reads m_CustomParam without a null check, so SetCustomParam must already have
        // received an OpenParameter. An empty limit_text hides the whole expiry block.
        if (m_SheetDataText != null && m_DateRoot != null)
        {
            string limitDate = m_CustomParam.BonusInfo.limit_text;
            if (string.IsNullOrEmpty(limitDate))
            {
                m_DateRoot.SetActive(false);
            }
            else
            {
                m_DateRoot.SetActive(true);
                m_SheetDataText.text = limitDate;
            }
        }

        //報酬情報の更新
        int completeNum = m_CustomParam.LoginDayNum - 1;
        // Example: a non-looping 7-day sheet at LoginDayNum 7 gives completeNum 6, which equals
        // Contents.Length - 1, so this is the last date.
        if (m_CustomParam.BonusInfo.is_loop == 0 && completeNum == m_CustomParam.Contents.Length - 1)
        {
            // ループしない　＆ 最終日のログイン
            m_CustomParam.IsLastDate = true;
        }

        if (m_CustomParam.NewSheet)
        {
            completeNum = 0;
        }

        // Items before completeNum show their stamp already, and Flow stamps item completeNum. Day
        // 3 marks items 0 and 1. Slots past Contents get null and are hidden: with 7 days and 10
        // slots, slots 7 to 9.
        for (int count = 0; count < m_ItemList.Count; count++)
        {
            if (count < m_CustomParam.Contents.Length)
            {
                bool completed = count < completeNum;
                m_ItemList[count].Setup(m_CustomParam.Contents[count], m_ColorData, count, completed);
            }
            else
            {
                m_ItemList[count].Setup(null, null, 0, false);
            }
        }

        // The title is master text looked up by titletext_id, and the ribbon widens to fit it.
        string titleText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.LoginBonusTitle, m_CustomParam.BonusInfo.titletext_id, true);
        m_Ribbon.SetTitleText(titleText);

        StartCoroutine(Flow(completeNum));
    }

    public override void OnOpenAnimEnd()
    {
        if (m_IsOpened)
        {
            return;
        }
        //初期化が終わって表示した時
        //全表示が完了
        base.OnOpenAnimEnd();
        m_IsOpened = false;
    }

    /// <summary>
    /// 終了
    /// </summary>
    public override object Close()
    {
        base.Close();
        // Callers read OpenNewSheet from this value after the dialog closes.
        return m_CloseParam;
    }

    /// <summary>
    /// カスタムパラメータを設定
    /// </summary>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        // Any other argument type leaves m_CustomParam null and skips coloring.
        m_CustomParam = arg as OpenParameter;

        if (m_CustomParam == null)
        {
            return;
        }

        // Colors are applied only when both targets and color data exist. Each Set call ignores a
        // string that ColorUtility cannot parse.
        LoginBonusUtility.CreateColoringData(m_CustomParam.ColorId, out m_ColorData);
        if (m_ColoringTargets != null && m_ColorData != null)
        {
            m_ColoringTargets.SetBackgroundColor(m_ColorData.BackgroundColor16);
            m_ColoringTargets.SetStripeColor(m_ColorData.BackgroundDesignColor16);
            m_ColoringTargets.SetOverLaceColor(m_ColorData.LaceOverColor16);
            m_ColoringTargets.SetUnderLaceColor(m_ColorData.LaceUnderColor16);
            m_ColoringTargets.SetTermTextColor(m_ColorData.TermTextColor16);
            m_ColoringTargets.SetTermFrameColor(m_ColorData.TermOverColor16);
        }
    }

    /// <summary>
    /// フロー
    /// </summary>
    /// <param name="completedId">Completed identifier.</param>
    private IEnumerator Flow(int completedId)
    {
        // A new sheet skips the stamp. It plays only the next-bonus effect on item 0, which also
        // arms tap-to-close.
        if (m_CustomParam.NewSheet)
        {
            yield return StartCoroutine(NextBonusEffectFlow(0));
            yield break;
        }

        yield return StartCoroutine(CompleteEffectFlow(completedId));

        // On the last date the end animation plays on today's item before a tap may close the
        // window. Otherwise, if another day remains in both the slots and Contents, the next-bonus
        // effect plays on item LoginDayNum: day 3 of 7 stamps item 2, then highlights item 3.
        if (m_CustomParam.IsLastDate)
        {
            //次へ移行する場合はタッチスキップしない
            yield return StartCoroutine(LoginBonusEndFlow(completedId));

            if (m_InputReceiver != null)
            {
                m_InputReceiver.EndTouchAction = CloseWindow;
            }
            yield break;
        }
        else
        {
            //必要な数字は要求ログイン数より大きい
            if (m_CustomParam.LoginDayNum < m_ItemList.Count && m_CustomParam.LoginDayNum < m_CustomParam.Contents.Length)
            {
                //最後まで行く前に変更条件を満たしたので要求ログイン数に到達していない為
                yield return StartCoroutine(NextBonusEffectFlow(completedId + 1));
            }
            else
            {
                // Reached when LoginDayNum hits the slot count or the day count, e.g. day 7 of 7.
                // A looping sheet asks the caller, through the close parameter, to open a new
                // sheet.
                if (m_CustomParam.BonusInfo.is_loop == 1)
                {
                    m_CloseParam.OpenNewSheet = true;
                }

                if (m_InputReceiver != null)
                {
                    m_InputReceiver.EndTouchAction = CloseWindow;
                }
            }
        }

        yield return null;
    }

    /// <summary>
    /// 日数分のスタンプ
    /// </summary>
    /// <returns>The effect flow.</returns>
    /// <param name="completeId">Complete identifier.</param>
    private IEnumerator CompleteEffectFlow(int completeId)
    {
        if (completeId >= m_ItemList.Count)
        {
            yield break;
        }

        LoginBonusItem item = m_ItemList[completeId];

        yield return StartCoroutine(item.PlayStampAnimation());
    }

    /// <summary>
    /// ログインボーナスログイン終了アニメーション
    /// </summary>
    /// <returns>The bonus end flow.</returns>
    /// <param name="completeId">Complete identifier.</param>
    private IEnumerator LoginBonusEndFlow(int completeId)
    {
        if (completeId >= m_ItemList.Count)
        {
            yield break;
        }

        LoginBonusItem item = m_ItemList[completeId];

        yield return StartCoroutine(item.PlayLoginBonusEndAnimation());
    }

    /// <summary>
    /// 次回ログインボーナス発生演出
    /// </summary>
    /// <returns>The bonus effect flow.</returns>
    /// <param name="nextId">Next identifier.</param>
    private IEnumerator NextBonusEffectFlow(int nextId)
    {
        if (nextId >= m_ItemList.Count)
        {
            yield break;
        }

        LoginBonusItem item = m_ItemList[nextId];

        // Tap-to-close is armed only after the particle effect finishes.
        yield return StartCoroutine(item.PlayNextBonusAnimation());

        if (m_InputReceiver != null)
        {
            m_InputReceiver.EndTouchAction = CloseWindow;
        }
    }

    /// <summary>
    /// ウインドウを閉じる
    /// </summary>
    /// <param name="data">Data.</param>
    private void CloseWindow(PointerEventData data)
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    /// <summary>
    /// Destroys the current slots immediately, then instantiates ItemMax prefabs named Item_1 to
    /// Item_10. A copy lacking LoginBonusItem is not added, so the list can be shorter than
    /// ItemMax.
    /// </summary>
    public void CreateItemList()
    {
        for (int count = m_ItemList.Count - 1; count >= 0; count--)
        {
            if (m_ItemList[count] != null)
            {
                DestroyImmediate(m_ItemList[count].gameObject);
            }
        }

        m_ItemList.Clear();

        for (int count = 0; count < ItemMax; count++)
        {
            GameObject obj = Instantiate(m_RewardItemPrefab);
            if (obj == null)
            {
                continue;
            }

            if (m_RewardRoot != null)
            {
                // Assigning transform.parent keeps world scale, so the local scale is reset to 1.
                obj.transform.parent = m_RewardRoot.transform;
                obj.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                obj.name = "Item_" + (count + 1);
            }

            LoginBonusItem item = obj.GetComponent<LoginBonusItem>();
            if (item == null)
            {
                continue;
            }

            m_ItemList.Add(item);
        }
    }

    /// <summary>
    /// TitleRibbon構造体
    /// </summary>
    [System.Serializable]
    private class TitleRibbon
    {
        [SerializeField]
        public Image m_RibbonBG;
        [SerializeField]
        private Text m_TitleText;
        [SerializeField]
        private float m_DefaultWidth = 430.0f;

        /// <summary>
        /// タイトルテキストを設定
        /// </summary>
        /// <param name="strTitle"></param>
        public void SetTitleText(string strTitle)
        {
            m_TitleText.text = strTitle;
            Resize();
        }

        /// <summary>
        /// Width is the base width plus the text's preferred width, e.g. 430 + 200 = 630 for a
        /// 200-wide title. Height is kept.
        /// </summary>
        private void Resize()
        {
            if (m_RibbonBG == null || m_TitleText == null)
            {
                return;
            }

            Vector2 size = m_RibbonBG.rectTransform.sizeDelta;
            size.x = m_DefaultWidth + m_TitleText.preferredWidth;
            m_RibbonBG.rectTransform.sizeDelta = size;
        }
    }

    [System.Serializable]
    private class ColoringTargets
    {
        [SerializeField]
        private Image[] m_OverLaceList;
        [SerializeField]
        private Image[] m_UnderLaceList;
        [SerializeField]
        private Image[] m_BackgroundList;
        [SerializeField]
        private Image[] m_StripeList;
        [SerializeField]
        private Text m_TermText;
        [SerializeField]
        private Image m_TermFrame;

        public void SetOverLaceColor(string strColor16)
        {
            SetTargetsListColor(m_OverLaceList, strColor16);
        }

        public void SetUnderLaceColor(string strColor16)
        {
            SetTargetsListColor(m_UnderLaceList, strColor16);
        }

        public void SetBackgroundColor(string strColor16)
        {
            SetTargetsListColor(m_BackgroundList, strColor16);
        }

        public void SetStripeColor(string strColor16)
        {
            SetTargetsListColor(m_StripeList, strColor16);
        }

        public void SetTermTextColor(string strColor16)
        {
            SetTargetsColor(m_TermText, strColor16);
        }

        public void SetTermFrameColor(string strColor16)
        {
            SetTargetsColor(m_TermFrame, strColor16);
        }

        /// <summary>
        /// The string is parsed once for the whole list. An unparsable string or empty list changes
        /// nothing, and null entries are skipped.
        /// </summary>
        private void SetTargetsListColor(MaskableGraphic[] graphicList, string strColor)
        {
            if (graphicList == null || graphicList.Length == 0)
            {
                return;
            }

            Color newColor = new Color();
            if (!ColorUtility.TryParseHtmlString(strColor, out newColor))
            {
                return;
            }

            for (int i = 0; i < graphicList.Length; i++)
            {
                if (graphicList[i] == null)
                {
                    continue;
                }

                graphicList[i].color = newColor;
            }
        }

        /// <summary>
        /// A null graphic or unparsable string leaves the color as it was.
        /// </summary>
        private void SetTargetsColor(MaskableGraphic graphic, string strColor)
        {
            if (graphic == null)
            {
                return;
            }

            Color newColor = new Color();
            if (!ColorUtility.TryParseHtmlString(strColor, out newColor))
            {
                return;
            }

            graphic.color = newColor;
        }
    }
}
