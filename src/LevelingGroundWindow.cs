/*
 * Builds the confirmation dialog for unlocking the field block named by OpenParameter.TargetMapId.
 * SetCustomParam looks up the block data and compares its cost with what the user holds. It then
 * fills one of two panels: DisplayParts shows the message, the before/after resource amounts and
 * Yes/No buttons, while ShortageDisplayParts explains what is lacking. Blocks of Type 1 cost a
 * board item, or gems when IsGemOpe is set and the block has a gem price; every other Type needs a
 * rank and a coin price. The result starts as No, only the Yes button changes it, and Close hands
 * it back to the caller.
 */
using UnityEngine;
using UnityEngine.UI;


public class LevelingGroundWindow : MenuDialogBase {

    [SerializeField]
    private Text m_RankNameText;

    [SerializeField]
    private Text m_RankText;

    [SerializeField]
    private Text m_CoinNameText;

    [SerializeField]
    private Text m_CoinText;

    [SerializeField]
    private DisplayParts m_DisplayParts;

    [SerializeField]
    private ShortageDisplayParts m_ShortageDisplayParts;

    /// <summary>
    /// Result sent back by Close. Initialize sets it to No, and only OnYesButton turns it into Yes,
    /// so closing by the close or No button reports No.
    /// </summary>
    private DialogParameter.CloseParameter m_CloseParam;

    // =====================================================
    // Private Class

    [System.Serializable]
    private class DisplayParts {

        public Text MessageText;

        [SerializeField]
        private Text m_YesButtonText;

        [SerializeField]
        private Text m_NoButtonText;

        public ResourcesBeforeAfterDisplay ResourcesBeforeAfter;

        public GameObject ButtonRoot;

        /// <summary>
        /// Hides every part of this panel. SetCustomParam later switches on only the panel it
        /// chooses.
        /// </summary>
        public void Initialize() {
            if (MessageText != null) {
                MessageText.gameObject.SetActive(false);
            }
            if (ResourcesBeforeAfter != null) {
                ResourcesBeforeAfter.gameObject.SetActive(false);
            }
            if (ButtonRoot != null) {
                ButtonRoot.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the panel from the block data. Type 1 shows item or gem costs and any other Type
        /// shows coin costs; isGemOpe matters only for Type 1.
        /// </summary>
        public void Setup(MasterData.MasterFieldDevelopmentData data, bool isGemOpe = false) {
            if (MessageText != null) {
                MessageText.gameObject.SetActive(true);
                // Type 1 messages embed the reward item name through the format string. The gem
                // message and the item message use different Home text ids.
                if (data.Type == 1) {
                    string strItem = MenuUtility.GetRewardItemName(data.NeedItemId);

                    if (isGemOpe) {
                        // ジェム開放メッセージ
                        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2601003);
                        MessageText.text = string.Format(message, strItem);
                    } else {
                        //  アイテムで開放メッセージ
                        string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2601002);
                        MessageText.text = string.Format(message, strItem);
                    }
                } else {
                    string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2601001);
                    MessageText.text = message;
                }
            }

            // Set only inside the before/after block, on the item path (not gems), when the
            // remainder after paying would be negative. It decides the Yes button's text below.
            bool isLackItem = false;
            if (ResourcesBeforeAfter != null) {
                if (data.Type == 1) {
                    int ownItemNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum(data.NeedItemId);
                    ResourcesBeforeAfter.gameObject.SetActive(true);
                    if (isGemOpe) {
                        int o = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Gem;
                        // Example: 50 gems owned and PriceGem 30 show 50 before and 20 after.
                        int a = o - data.PriceGem;
                        ResourcesBeforeAfter.Setup(MenuDefs.ItemType.Gem, 0, o, a);
                    } else {
                        int o = ownItemNum;
                        // Example: 3 items owned and NeedItemNum 5 give e = -2, which marks the
                        // item as lacking.
                        int e = o - data.NeedItemNum;
                        ResourcesBeforeAfter.Setup(MenuDefs.ItemType.BoardItem, data.NeedItemId, o, e);
                        if (e < 0) {
                            // アイテムが足りない
                            isLackItem = true;
                        }
                    }
                } else {
                    ResourcesBeforeAfter.gameObject.SetActive(true);
                    // Example: 1000 coins owned and Price 300 show 1000 before and 700 after. No
                    // shortage check happens here, because the caller chose this panel only when
                    // the coins suffice.
                    int o = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Coin;
                    int a = o - data.Price;
                    ResourcesBeforeAfter.Setup(MenuDefs.ItemType.Coin, 0, o, a);
                }
            }

            if (m_YesButtonText != null) {
                // When the item is lacking, the Yes button gets Home text 2601004 instead of the
                // global "yes" text.
                if (data.Type == 1 && isLackItem) {
                    // 交換へ
                    m_YesButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2601004);
                } else {
                    //  はい
                    m_YesButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 101);
                }
            }
            if (m_NoButtonText != null) {
                // いいえ
                m_NoButtonText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 102);
            }
            if (ButtonRoot != null) {
                ButtonRoot.SetActive(true);
            }
        }
    }

    // ---------------------------------------
    // 地区開放不足時

    [System.Serializable]
    private class ShortageDisplayParts {
        public Text MessageText;

        public GameObject NeedRankRoot;
        public GameObject NeedCoinRoot;

        public GameObject ButtonRoot;

        public ResourcesBeforeAfterDisplay ResourcesBeforeAfter;

        public void Initialize() {
            if (MessageText != null) {
                MessageText.gameObject.SetActive(false);
            }
            if (ButtonRoot != null) {
                ButtonRoot.SetActive(false);
            }
            if (NeedRankRoot != null) {
                NeedRankRoot.SetActive(false);
            }
            if (NeedCoinRoot != null) {
                NeedCoinRoot.SetActive(false);
            }
            if (ResourcesBeforeAfter != null) {
                ResourcesBeforeAfter.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Fills the shortage panel. The message names the lacking resource; the rank and coin rows
        /// appear only for non-item blocks, and the before/after row only for Type 1. Null data
        /// leaves everything hidden.
        /// </summary>
        public void Setup(MasterData.MasterFieldDevelopmentData data) {
            if (data == null) {
                return;
            }

            if (MessageText != null) {
                MessageText.gameObject.SetActive(true);
                // 交換に必要な○○が足りません
                string baseMessage = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2602001);
                string target = this.GetTargetName(data);
                MessageText.text = string.Format(baseMessage, target);
            }
            if (ButtonRoot != null) {
                ButtonRoot.SetActive(true);
            }
            // Both the rank and coin rows are shown for any non-item shortage, even when only one
            // of the two conditions failed.
            if (NeedCoinRoot != null) {
                if (data.Type != 1) {
                    NeedCoinRoot.SetActive(true);
                }
            }
            if (NeedRankRoot != null) {
                if (data.Type != 1) {
                    NeedRankRoot.SetActive(true);
                }
            }
            // Type 1 shows the negative remainder, e.g. 3 owned and 5 needed give 3 and -2.
            if (ResourcesBeforeAfter != null) {
                if (data.Type == 1) {
                    int ownItemNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum(data.NeedItemId);
                    ResourcesBeforeAfter.gameObject.SetActive(true);
                    int o = ownItemNum;
                    int e = o - data.NeedItemNum;
                    ResourcesBeforeAfter.Setup(MenuDefs.ItemType.BoardItem, data.NeedItemId, o, e);
                }
            }
        }

        /// <summary>
        /// Picks the word placed in the shortage message. Type 1 uses the item name. Otherwise the
        /// rank text is used when the required rank exceeds the user level, else the coin text, so
        /// rank wins when both are short.
        /// </summary>
        private string GetTargetName(MasterData.MasterFieldDevelopmentData data, bool isGemOpe = false) {
            if (data.Type == 1) {
                return MenuUtility.GetItemName(data.NeedItemId);
            } else {
                if (data.Rank > App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_UserLevel) {
                    return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2600002);
                } else {
                    return App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
                }
            }
        }
    }

    public class OpenParameter {
        public int TargetMapId;
        public bool IsGemOpe;
    }

    /// <summary>
    /// Both panels start hidden and the result starts as No before any parameters are applied.
    /// </summary>
    protected override void Initialize() {
        base.Initialize();

        m_DisplayParts.Initialize();
        m_ShortageDisplayParts.Initialize();

        this.m_CloseParam = new DialogParameter.CloseParameter();
        this.m_CloseParam.Result = DialogParameter.ResultType.No;
    }

    protected override void SetCustomParam(object arg) {
        base.SetCustomParam(arg);

        OpenParameter csArg = arg as OpenParameter;
        if (csArg == null) {
            return;
        }

        // A missing parameter or unknown block returns early, leaving both panels hidden.
        MasterData.MasterFieldDevelopmentData data = App.SingletonMonoBehaviour<FieldMapController>.Instance.GetBlockInfo(csArg.TargetMapId);
        if (data == null) {
            return;
        }
        // Type 1 with PriceGem 0 can only be paid in items, so the item count decides between the
        // panels. With a gem price the normal panel is always shown and IsGemOpe selects the
        // currency.
        if (data.Type == 1) {
            // アイテムで開放できるか
            if (data.PriceGem == 0) {
                // アイテムのみ
                int ownItemNum = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetBoardItemNum(data.NeedItemId);
                // Example: NeedItemNum 5 and 3 owned shows the shortage panel; with 5 owned the
                // normal panel is shown.
                if (data.NeedItemNum > ownItemNum) {
                    // 足りない
                    m_ShortageDisplayParts.Setup(data);
                } else {
                    m_DisplayParts.Setup(data, csArg.IsGemOpe);
                }
            } else {
                // アイテム・ジェム
                m_DisplayParts.Setup(data, csArg.IsGemOpe);
            }
        } else {
            // The rank and coin labels share this Home prefix. Each label appends its own suffix
            // text.
            string prefix = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2600003);
            // 開放ランク
            if (m_RankNameText != null) {
                string suffix = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2600002);
                m_RankNameText.text = prefix + suffix;
            }
            if (m_RankText != null) {
                m_RankText.text = data.Rank.ToString();
            }

            // 開放コイン
            if (m_CoinNameText != null) {
                string suffix = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
                m_CoinNameText.text = prefix + suffix;
            }
            if (m_CoinText != null) {
                m_CoinText.text = data.Price.ToString();
            }
            UserProfileData userProfile = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile;
            // Either condition alone is enough for the shortage panel. For example, Rank 10 with
            // user level 8 fails even if the coins are enough.
            if (data.Rank > userProfile.m_UserLevel || data.Price > userProfile.m_Coin) {
                m_ShortageDisplayParts.Setup(data);
            } else {
                m_DisplayParts.Setup(data, false);
            }
        }
    }

    /// <summary>
    /// Returns m_CloseParam, whose Result is Yes only if OnYesButton ran.
    /// </summary>
    public override object Close() {
        base.Close();
        return m_CloseParam;
    }

    public override void OnOpenAnimEnd() {
        base.OnOpenAnimEnd();

        // The talk runs only outside tutorials, while the Leveling first-info status holds and the
        // play world is 1.
        if (!App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()) {
            if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsFirstInfoStatus(MenuDefs.FirstInfoType.Leveling)) {
                if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_PlayWorld == 1) {
                    this.StartCoroutine(App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous(600201));
                    // The Leveling first-info flag is set and the user data saved right after the
                    // talk coroutine starts.
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_FirstInfoFlag[(int)MenuDefs.FirstInfoType.Leveling] = true;
                    App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
                }
            }
        }
    }

    // =====================================================
    // UI Event

    public void OnCloseButton() {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    public void OnYesButton() {
        // Result is set before CloseDialog so that Close reports Yes.
        this.m_CloseParam.Result = DialogParameter.ResultType.Yes;
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

    public void OnNoButton() {
        App.SingletonMonoBehaviour<MenuDialogManager>.Instance.CloseDialog(this);
    }

}
