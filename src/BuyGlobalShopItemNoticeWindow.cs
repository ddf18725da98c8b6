/*
 * Shows a purchase confirmation dialog for a shop set. SetCustomParam copies an OpenParameter into
 * fields and fills in the name, the contents, the limit, the currency icon, the item picture and a
 * number counter capped at the remaining purchase allowance. As the player changes the count,
 * OnNumUpdate works out the total cost against the player's held gems or coins and rewrites the
 * balance line. Yes, No, Close and the Android back button each write a result into the shared
 * CloseParameter and ask MenuDialogManager to close the dialog, and Close returns that same
 * object; m_IsDecided lets only the first of these choices count.
 */
using System;
using App;
using ImageSelector = FenreTec.ImageSelector;
using SoundControl;
using UnityEngine;
using UnityEngine.UI;

public class BuyGlobalShopItemNoticeWindow : MenuDialogBase
{
    [SerializeField]
    private Text m_SetNameText;         //セット名

    [SerializeField]
    private Text m_SetDetailText;       //セットの内容物

    [SerializeField]
    private Text m_NoticeMessageText;   //警告メッセージ

    [SerializeField]
    private Text m_UseResourceText;     //消費リソース名

    [SerializeField]
    private ImageSelector m_UseResourceIcon;        //消費リソースアイコン

    [SerializeField]
    private Image m_UseResourceIconImage;        //消費リソースアイコン

    [SerializeField]
    private Text m_BuyLimiteText;       // 購入制限テキスト

    [SerializeField]
    private NumberCounter m_Numbercounter;         //数値カウンター

    [SerializeField]
    private MultiImageSelector m_IconSelector;      //画像セレクター

    /// <summary>
    /// Input read by SetCustomParam. PriceType 0 and 1 select the gold and coin icons, and
    /// BuyNumLimite must be text of the form "bought/max" because GetMaxBuyNum splits it on '/'.
    /// </summary>
    public class OpenParameter
    {
        public int PriceType = -1; //消費リソース
        public string PaymentResult; //商品価格(結果)
        public string[] BuyItemsAndNums; //アイテムと購入数
        public string SetName; //セット名称
        public int SinglePrice; //単体価格
        public string BuyNumLimite; //購入数限度
        public int IconId;
    }

    /// <summary>
    /// Returned from Close. BuyNum is written only by OnYesButton; the No and Close paths leave it
    /// untouched.
    /// </summary>
    public class CloseParameter : DialogParameter.CloseParameter
    {
        public DialogParameter.ResultType Result;
        public int BuyNum;
    }

    CloseParameter m_Result = new CloseParameter();
    private string m_PaymentResult = string.Empty;
    private string m_SetName = string.Empty;
    private string m_BuyLimiteNum;
    private int m_PriceType = -1; //消費リソース
    private int m_SinglePrice;
    private int m_IconId;
    /// <summary>
    /// Current count from the counter. It starts at 1 in SetCustomParam to match the counter's
    /// initial value, and OnYesButton copies it into the result.
    /// </summary>
    public int m_BuyNum;
    private OpenParameter m_CustomParam;

    private string[] m_BuyItemsAndNums;
    /// <summary>
    /// Set by the first Yes, No, Close or back choice, after which the other handlers return early
    /// so the dialog is not asked to close twice.
    /// </summary>
    private bool m_IsDecided; // 選択判定

    protected override void Initialize()
    {
        // Cleared before base.Initialize so the buttons respond again each time the dialog is
        // initialized.
        m_IsDecided = false;
        base.Initialize();
    }

    protected override void SetCustomParam(object arg)
    {
        // Base handling runs first. An argument that is not an OpenParameter stops here and leaves
        // all fields and texts as they were.
        base.SetCustomParam(arg);
        OpenParameter param = arg as OpenParameter;
        if (param == null)
        {
            return;
        }

        m_CustomParam = param;
        m_PaymentResult = param.PaymentResult;
        m_SetName = param.SetName;
        m_PriceType = param.PriceType;
        m_SinglePrice = param.SinglePrice;
        m_BuyItemsAndNums = param.BuyItemsAndNums;
        m_BuyLimiteNum = param.BuyNumLimite;
        m_IconId = param.IconId;

        m_BuyNum = 1;

        // 使用Reourceテキスト
        if (m_UseResourceText != null)
        {
            m_UseResourceText.text = m_PaymentResult;
        }

        //セット名
        if (m_SetNameText != null)
        {
            m_SetNameText.text = m_SetName;
        }
        
        // 購入制限テキスト
        if (m_BuyLimiteText != null)
        {
            m_BuyLimiteText.text = m_BuyLimiteNum;
        }

        // 通貨アイコン
        if (m_UseResourceIcon != null)
        {
            // PriceType 0 and 1 pick an icon sprite. Any other value hides the icon image instead
            // and leaves the selector as it was.
            if (m_PriceType == 0)
            {
                m_UseResourceIcon.Apply("Icon_gold");
            }
            else if (m_PriceType == 1)
            {
                m_UseResourceIcon.Apply("Icon_coin");
            }
            else if (m_UseResourceIconImage != null)
            {
                m_UseResourceIconImage.enabled = false;
            }
        }

        //セットの内容物
        if (m_SetDetailText != null)
        {
            // Entries are joined with line breaks and no trailing break, so {"A x1","B x2"}
            // becomes "A x1\nB x2". A null or empty array clears the text.
            if (m_BuyItemsAndNums != null && m_BuyItemsAndNums.Length > 0)
            {
                m_SetDetailText.text = string.Empty;
                for (int i = 0; i < m_BuyItemsAndNums.Length; i++)
                {
                    m_SetDetailText.text += m_BuyItemsAndNums[i];
                    if ((i + 1) < m_BuyItemsAndNums.Length)
                    {
                        m_SetDetailText.text += "\n";
                    }
                }
            }
            else
            {
                m_SetDetailText.text = string.Empty;
            }
        }
        
        // 数値カウンター
        if (m_Numbercounter != null)
        {
            // The counter receives the remaining allowance and 1. With a limit text of "3/10" the
            // allowance is 7.
            m_Numbercounter.Initialize(GetMaxBuyNum(), 1);
        }

        // 購入画像
        if (m_IconSelector != null)
        {
            string spriteName = string.Empty;
            // Both branches build the same "Item_<id>" sprite name. The id only decides which
            // image set it is looked up in: ids of 100001 and above go to DecoAndItem, smaller
            // ones to GlobalShop.
            if (m_IconId >= 100001)
            {
                spriteName = "Item_" + m_IconId;
                m_IconSelector.Apply(MultiImageSelector.DataType.DecoAndItem, spriteName);
            }
            else
            {
                spriteName = "Item_" + m_IconId;
                m_IconSelector.Apply(MultiImageSelector.DataType.GlobalShop, spriteName);
            }
        }
    }

    public override void Open(object arg)
    {
        base.Open(arg);
    }

    public override void OnOpenAnimEnd()
    {
        base.OnOpenAnimEnd();
    }

    public override void OnForeground()
    {
        base.OnForeground();
    }

    public override object Close()
    {
        base.Close();
        // The shared result object, filled by whichever button ran first, is what the dialog hands
        // back.
        return m_Result;
    }

    public override void OnAndroidBackButton()
    {
        base.OnAndroidBackButton();
        // Back is treated as cancel, so it is ignored once a choice has been made.
        OnNoButton();
    }

    // 最大購入可能数を取得
    private int GetMaxBuyNum()
    {
        // Splits the "bought/max" text. For "3/10" the slash is at index 1, max parses "10", now
        // parses "3", and 7 is returned. With no slash, IndexOf returns -1, so a parse or the
        // Substring call throws.
        int size = m_BuyLimiteNum.IndexOf('/');
        int max = int.Parse(m_BuyLimiteNum.Substring(size + 1));
        int now = int.Parse(m_BuyLimiteNum.Substring(0, size));

        return max - now;
    }

    /// <summary>
    /// 閉じるボタン
    /// </summary>
    public void OnCloseButton()
    {
        if (m_IsDecided)
        {
            return;
        }

        m_IsDecided = true;            // 選択済みのフラグを立てる

        // Closing reports the same No result as the cancel button.
        m_Result.Result = DialogParameter.ResultType.No;

        MenuDialogManager menuDialogManager = SingletonMonoBehaviour<MenuDialogManager>.Instance;
        menuDialogManager.CloseDialog(this);
    }

    /// <summary>
    /// OKボタン
    /// </summary>
    public void OnYesButton()
    {
        if (m_IsDecided)
        {
            return;
        }

        m_IsDecided = true;            // 選択済みのフラグを立てる

        m_Result.Result = DialogParameter.ResultType.Yes;
        // Only this path records the chosen count.
        m_Result.BuyNum = m_BuyNum;

        MenuDialogManager menuDialogManager = SingletonMonoBehaviour<MenuDialogManager>.Instance;
        menuDialogManager.CloseDialog(this);
    }

    /// <summary>
    /// キャンセルボタン
    /// </summary>
    public void OnNoButton()
    {
        if (m_IsDecided)
        {
            return;
        }

        m_IsDecided = true;            // 選択済みのフラグを立てる

        m_Result.Result = DialogParameter.ResultType.No;

        MenuDialogManager menuDialogManager = SingletonMonoBehaviour<MenuDialogManager>.Instance;
        menuDialogManager.CloseDialog(this);
    }


    /// <summary>
    /// 数値カウンター更新
    /// </summary>
    /// <param name="counter">NumberCounterオブジェクト</param>
    public void OnNumUpdate(NumberCounter counter)
    {
        m_BuyNum = counter.Number; // 購入数更新

        // Total cost is unit price times count, for example 120 × 3 = 360.
        int to_price = m_SinglePrice * counter.Number;
        int own_num = 0;

        int remain = 0;

        // PriceType 1 reads m_Gem and 0 reads m_Coin. Any other type leaves the held amount at 0,
        // so every positive cost shows as a shortfall.
        if (m_PriceType == 1) // 購入物の消費リソースがダイヤの場合
        {
            own_num = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem; // 所持ダイヤ数取得
        }
        else if (m_PriceType == 0) // 購入物の消費リソースがゴールドの場合
        {
            own_num = SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin; // 所持ゴールド数取得
        }

        remain = own_num - to_price; // 所持量の変動確認

        // 購入によって所持数が不足する場合は赤字表記
        if (to_price > own_num)
        {
            m_PaymentResult = own_num + " → <color=red>" + remain + "</color>";
        }
        else
        {
            m_PaymentResult = own_num + " → " + remain;
        }

        // テキスト更新
        if (m_UseResourceText != null)
        {
            m_UseResourceText.text = m_PaymentResult;
        }

        // 上限に達したらボタンをOFF
        if (counter.Number >= GetMaxBuyNum())
        {
            counter.SetAddButtonActive(false);

            // アニメーションストップ
            counter.StopAutoCount();
        }
    }
}
