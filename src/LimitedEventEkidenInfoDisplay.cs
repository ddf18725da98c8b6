/*
 * Fills the ekiden event panel with the user's event point, the user team's point and name, and a
 * gauge comparing the two team points. It also shows happy or unhappy character icons for both
 * teams and the state of the cheer button. Setup takes everything from one SetupParameter and
 * drives the private helpers, while SetCheerButtonStateChange and SetEventPointVisible can also be
 * called on their own. Icon images are chosen by the name EventTeamIconName builds from a
 * character id.
 */
using UnityEngine;
using UnityEngine.UI;

public class LimitedEventEkidenInfoDisplay : MonoBehaviour {
    // =====================================================
    // private定数

    private const string InvallidRankText = "----------";


    private const int EventPointMax = 999999999;
    // =====================================================
    // Public Class

    public class SetupParameter {
        // 現在のイベントID
        public int EventId;
        // 現在の駅伝ID
        public int EkidenId;
        // 現在のユーザーイベントポイント
        public int NowEventPoint;
        // ユーザーチームデータ
        public NWEkidenDetailGet.TeamPoint UserTeamData;
        // 敵チームデータ
        public NWEkidenDetailGet.TeamPoint EnemyTeamData;
        // Interval   駅伝イベント間隔のON / OFF
        public bool IsInterval;
        // TeamCheerTime  応援したか応援していないか
        public bool IsTodayCheer = true;

    }
    // ---------------------------------------------------------
    // SerializeField

    [SerializeField]
    private GameObject m_EventPointRoot;

    [SerializeField]
    private MultiImageSelector m_EventPointIcon;
    [SerializeField]
    private Text m_EventPointText;


    [SerializeField]
    private Text m_EventTeamPointText;

    [SerializeField]
    private Text m_EventTeamText;

    [SerializeField]
    public MultiImageSelector m_UserTeamIcon;

    [SerializeField]
    public MultiImageSelector m_EnemyTeamIcon;

    [SerializeField]
    public Slider m_PointGage;

    [SerializeField]
    public GameObject m_CheerButton;

    [SerializeField]
    public GameObject m_NotCheerButton;

    [SerializeField]
    public Text m_NotCheerText;



    // ---------------------------------------

    public void Setup(SetupParameter param)
    {
        // Used only to compare IsTodayCheer against true below.
        bool trueStr = true;
        // 存在しないとき
        if (param == null)
        {
            // A null parameter leaves the previous display unchanged.
            return;
        }
        // 試行中EventPoint
        bool isUserWinning = param.UserTeamData.ekiden_point >= param.EnemyTeamData.ekiden_point;
        // The user team counts as winning on a tie, and the event point icon uses the user team's
        // character with that mood.
        EventTeamIconSetting(param.UserTeamData.character_id, this.m_EventPointIcon, isUserWinning);
        if (this.m_EventPointText != null)
        {
            this.m_EventPointText.text = param.NowEventPoint.ToString();
        }

        if (this.m_EventTeamPointText != null)
        {
            this.m_EventTeamPointText.text = param.UserTeamData.ekiden_point.ToString();
        }
        if (m_EventTeamText != null)
        {
            string strBase = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3520003);
            // The team name is the CharacterName text whose id is the user team's character id
            // plus 30000, inserted into the Home 3520003 format.
            string str = string.Format(strBase, App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.CharacterName, param.UserTeamData.character_id + 30000).Text);
            this.m_EventTeamText.text = str;
        }
        //駅伝　チームポイントゲージの処理
        EventTeamPointSetting(param.UserTeamData.ekiden_point, param.EnemyTeamData.ekiden_point);

        // チームイベントアイコン変更
        EventTeamIconSetting(param.UserTeamData.character_id, this.m_UserTeamIcon, isUserWinning);
        // The enemy counts as winning with <=, so on equal points both teams get the happy icon.
        EventTeamIconSetting(param.EnemyTeamData.character_id, this.m_EnemyTeamIcon, (param.UserTeamData.ekiden_point <= param.EnemyTeamData.ekiden_point));

        // The cheer button shows only when IsInterval is false and IsTodayCheer is true. Otherwise
        // the not-cheer button shows, with its text chosen by IsInterval.
        Debug.Log(param.IsTodayCheer.ToString());
        //応援ボタンかどうかの判定
        SetCheerButtonStateChange(((!param.IsInterval) && param.IsTodayCheer == trueStr) ? true : false, param.IsInterval);
    }

    /// <summary>
    /// イベントポイント表示ONOFF
    /// </summary>
    /// <param name="isVisible">表示ON/OFF</param>
    public void SetEventPointVisible(bool isVisible)
    {
        if (m_EventPointRoot != null)
        {
            m_EventPointRoot.SetActive(isVisible);
        }
    }
    /// <summary>
    /// 応援ボタン切り替え
    /// </summary>
    public void SetCheerButtonStateChange(bool isCheer, bool isInteval)
    {
        // Exactly one of the two buttons is active after this call. isInteval matters only when
        // isCheer is false.
        if (isCheer == true)
        {
            this.m_CheerButton.SetActive(true);
            this.m_NotCheerButton.SetActive(false);
        }
        else
        {
            this.m_CheerButton.SetActive(false);
            this.m_NotCheerButton.SetActive(true);
            // Picks Home text 3520005 when the race is not interval-based and 3520006 when it is.
            if (isInteval == false)
            {
                //時間区切りのボタンじゃない場合
                //ステップ終了時に応援できます
                this.m_NotCheerText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 3520005).Text;
            }
            else
            {
                //時間区切りの場合
                //明日応援できます
                this.m_NotCheerText.text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterTextData(MasterDataManager.TextCategory.Home, 3520006).Text;
            }
        }
    }

    /// <summary>
    /// 駅伝　チームポイントのゲージの処理
    /// </summary>
    private void EventTeamPointSetting(int UserTeamPoint, int EnemyTeamPoint)
    {
        if (this.m_PointGage == null)
        {
            return;
        }

        // Equal points, including both at 0, put the gauge at the middle. This also avoids
        // dividing 0 by 0.
        if (UserTeamPoint == EnemyTeamPoint)
        {
            this.m_PointGage.value = 0.5f;
        }
        else
        {
            // The gauge holds the user's share of the combined points. For example, 300 against
            // 100 gives 300 / 400 = 0.75.
            float num = (float)UserTeamPoint / ((float)UserTeamPoint + (float)EnemyTeamPoint);
            this.m_PointGage.value = num;
        }
    }

    /// <summary>
    /// 応援相手のキャラ画像変更
    /// </summary>
    private void EventTeamIconSetting(int teamIconId, MultiImageSelector iconImageSelector, bool winning)
    {
        if (iconImageSelector == null)
        {
            return;
        }
        // Applies the image name for this character and mood to the given selector, doing nothing
        // when no selector is set.
        iconImageSelector.Apply(EventTeamIconName(teamIconId, winning));
    }
    /// <summary>
    /// イベントのキャラのアイコンイメージを呼び出す
    /// </summary>
    /// <param name="teamIconId">キャラクターID</param>
    /// <returns>呼び出すアイコンファイル名</returns>
    static public string EventTeamIconName(int teamIconId ,bool isHappy)
    {
        string haPtn = null;
        // The name is "Icon_", then the character id plus 20000, then A for happy or B otherwise.
        // For example, id 5 happy gives "Icon_20005A".
        if (isHappy) {
            haPtn = "Icon_" + (teamIconId + 20000).ToString() + "A";
        } else {
            haPtn = "Icon_" + (teamIconId + 20000).ToString() + "B";
        }

        return haPtn;
    }

}
