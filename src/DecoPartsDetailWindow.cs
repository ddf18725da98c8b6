/*
 * Shows the details of a deco part, with an optional panel for its harvest state. SetCustomParam
 * takes the master Id and Level from the user's owned part when a UniqueId is given. It then sets
 * up the deco display and the harvest panel, and keeps the parameter. Once the open animation
 * ends, Update rebuilds the harvest panel every frame, so the amount and remaining time stay
 * current. Close returns an empty CloseParameter.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DecoPartsDetailWindow : MenuDialogBase
{
    #region enum
    public enum ResultType
    {
        Close,
        Sell,
        Put,
    }
    #endregion enum

    #region internal class
    [Serializable]
    private class HarvestInfomation
    {
        public GameObject Root;

        public MultiImageSelector NowAmountIcon;
        public Text NowAmountText;

        public Text MaxText;

        public GameObject NextRoot;
        public MultiImageSelector AddAmountIcon;
        public Text HarvestTimeText;
        public Text AddAmountText;

        /// <summary>
        /// Rebuilds the whole panel from the stored part data, so calling it every frame is what
        /// keeps the values live.
        /// </summary>
        public void Setup(bool isActive, int uniqueId)
        {
            if (Root == null)
            {
                return;
            }

            // Visibility follows isActive before any data lookup.
            Root.SetActive(isActive);
            if (!isActive)
            {
                return;
            }

            // ユニークＩＤからパーツの永続データを引っ張ってくる
            UserDecopartsData decoPartsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(uniqueId);
            // If no owned part matches the unique ID, the panel stays visible with its previous
            // values.
            if (decoPartsData == null)
            {
                return;
            }

            int nowAmount = decoPartsData.NowResource;
            int max = decoPartsData.MasterData.HarvestMaxValue;

            // HarvestMaxValueが0以下だったら完全な不備データ
            if (max <= 0)
            {
                // Hides the panel entirely rather than show values for a non-positive maximum.
                Root.SetActive(false);
                return;
            }

            // 収穫物最大だったらMaxと表示する
            bool isMax = max <= nowAmount;

            if (NowAmountText != null)
            {
                NowAmountText.text = nowAmount.ToString();
            }
            // MaxText shows only once the current amount reaches the maximum: for example, 10 of
            // 10 shows it and 9 of 10 hides it.
            if (MaxText != null)
            {
                MaxText.gameObject.SetActive(isMax);
                MaxText.text = "(MAX)";
            }

            // 画像Tagを指定
            string cropImageTag = MenuUtility.GetItemImageName(decoPartsData.MasterData.HarvestItemId);

            // 現在の収穫物を設定
            if (NowAmountIcon != null)
            {
                NowAmountIcon.Apply(cropImageTag);
            }

            // 今後の時間やら何やらを表示するか
            if (AddAmountIcon != null)
            {
                AddAmountIcon.Apply(cropImageTag);
            }

            long remain = decoPartsData.NextHarvestRemain;

            if (NextRoot != null)
            {
                // Shown only when not at the maximum and time remains: 3 of 10 with 120 remaining
                // shows it, while 0 remaining hides it.
                NextRoot.SetActive(!isMax && remain > 0);
            }

            if (HarvestTimeText != null)
            {
                string remainText = DecoPartsUtility.GetHervetSpeedText(remain);
                // The remaining time is formatted by DecoPartsUtility and placed after a fixed
                // literal prefix. It is updated even while NextRoot is hidden.
                HarvestTimeText.text = string.Format("剩余{0}", remainText);
            }
            if (AddAmountText != null)
            {
                // Shows how much each harvest adds.
                AddAmountText.text = decoPartsData.HarvestLot.ToString();
            }
        }
    }
    #endregion internal class

    #region UI
    [SerializeField]
    private DecoDataDisplay m_DecoDataDisp;
    [SerializeField]
    private HarvestInfomation m_HarvestInfo;
    #endregion UI

    // カスタムパラメタ保持用
    private OpenParameter m_CustomParam;
    /// <summary>
    /// Set in OnOpenAnimEnd and never cleared here, so Update keeps refreshing once the dialog is
    /// open.
    /// </summary>
    private bool m_IsOpen;
    /// <summary>
    /// Has no fields, and Close always returns this same instance.
    /// </summary>
    private CloseParameter m_CloseParam = new CloseParameter();

    #region method
    void Update()
    {
        // Nothing refreshes before the open animation ends or before a parameter has been stored.
        if (!m_IsOpen || m_CustomParam == null)
        {
            return;
        }

        // Runs every frame so the countdown and amounts follow the user data.
        m_HarvestInfo.Setup(m_CustomParam.DispHarvestInfo, m_CustomParam.UniqueId);
    }

    /// <summary>
    /// ダイアログを開く。
    /// </summary>
    /// <param name="arg"></param>
    public override void Open(object arg)
    {
        base.Open(arg);
    }

    /// <summary>
    /// ダイアログを開くアニメーションが終わった。
    /// </summary>
    public override void OnOpenAnimEnd()
    {
        base.OnOpenAnimEnd();

        m_IsOpen = true;
    }

    /// <summary>
    /// ダイアログを閉じる
    /// </summary>
    /// <returns></returns>
    public override object Close()
    {
        base.Close();

        return m_CloseParam;
    }

    /// <summary>
    /// カスタムパラメーターをセットする。
    /// </summary>
    /// <param name="arg"></param>
    protected override void SetCustomParam(object arg)
    {
        base.SetCustomParam(arg);

        OpenParameter openParameter = arg as OpenParameter;
        if (openParameter == null)
        {
            return;
        }

        // ユニークＩＤから持ってこれる時はそっちからID、レベルの切り替え
        if (openParameter.UniqueId != 0)
        {
            // A UniqueId of 0 means the Id and Level supplied by the caller are used as they are.
            UserDecopartsData partsData = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsData(openParameter.UniqueId);
            if (partsData != null)
            {
                // Overwrites the caller's parameter object, so the owned part's Id and Level win
                // over the given ones.
                openParameter.Id = partsData.MasterId;
                openParameter.Level = partsData.Level;
            }
        }

        // デコデータを作って表示して終わり
        if ( m_DecoDataDisp != null )
        {
            m_DecoDataDisp.Setup(openParameter.Id, openParameter.Level);
        }

        // 収穫物表示
        m_HarvestInfo.Setup(openParameter.DispHarvestInfo, openParameter.UniqueId);

        // Stored last, after both displays are set up, so Update refreshes with the resolved Id
        // and Level.
        m_CustomParam = openParameter;
    }

    /// <summary>
    /// 閉じるボタンが押された。
    /// </summary>
    public void OnCloseButton()
    {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }
    #endregion method

    // ----- Internal -----

    #region Internal
    public class OpenParameter
    {
        public int Id;             // マスター側のＩＤ
        public int UniqueId;       // デコパーツユニークＩＤ
        /// <summary>
        /// Defaults to 1 when the caller has no owned part to take a level from.
        /// </summary>
        public int Level = 1;
        /// <summary>
        /// Controls whether the harvest panel is shown at all.
        /// </summary>
        public bool DispHarvestInfo;
    }

    public class CloseParameter
    {
    }
    #endregion Internal
}
