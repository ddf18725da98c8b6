/*
 * Holds one player's profile state (currencies, the MOVE count and its recovery clock, the shuffle
 * cooldown, three avatar outfit sets, settings flags, mission IDs and cached server responses) and
 * runs the coroutine flows that show login bonus, weekly ranking and ekiden dialogs. MOVE recovery
 * is driven by a timestamp string in which "0" means no countdown: SubMoveNum starts it,
 * Recalculate advances it one 300-second step per recovered point, and the NumMove setter clears
 * it once the count reaches m_MaxMove. GerLoginBonusFlow loops get, display and check steps
 * against the server, then hands off to OnCompleteLoginBonusFlow for the weekly ranking and ekiden
 * checks before re-enabling the header. Dialog coroutines open a MenuDialogManager dialog and poll
 * a local flag that the close callback clears.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using SoundControl;

/// <summary>
/// [Serializable] marks the class for Unity's serializer, which also picks up the private fields
/// tagged [SerializeField] below.
/// </summary>
[Serializable]
public class UserProfileData
{

  // ユーザーデータ.
  public string m_UserID        = null; // ゲーム内ユーザーID
  public string m_UserDisplayID = null; // 見せるゲーム内ユーザーID
  public string m_UserName;             // ユーザー名
  public string m_UserMessage;          // ユーザー message
  public string m_CreateRoleTime;       // ユーザーの作成時間
  public int    m_UserLevel     = 0;    // ユーザーのレベル
  //
  public const int MAX_LEVEL = 99; // レベル上限
  //
  public int    m_NowExp        = 0;    // 現在の経験値
  //
  public int    m_MaxMove       = 20;   // 最大MOVE
  /// <summary>
  /// Current MOVE count. Every write in this class goes through the NumMove setter, which floors it
  /// at 0 and clears the recovery timestamp once it reaches m_MaxMove.
  /// </summary>
  [SerializeField]
  private	int    m_NumMove       = 0;    // MOVE数
  /// <summary>
  /// Start of the current recovery step, stored as a DateTime.ToString() string. The value "0"
  /// means no countdown is running, and each reader in this class checks for it before calling
  /// DateTime.Parse.
  /// </summary>
  [SerializeField]
  private string m_NumMoveUpdateAt  = "0";  // MOVEを最後に更新した日時
  public int    m_Coin          = 0;    // コインの数
  public int    m_Apple         = 0;    // 食べ物(ガチャ)の数
  public int    m_MaxApple      = 0;    // 食べ物(ガチャ)の最大数
  public int    m_Gem           = 0;    // ジェムの数
  public int    m_Ticket        = 0;    // チケットの数
  public int    m_RecoveryTicket = 0;   // 回復アイテムの数
  public int    m_FriendPoint   = 0;    // フレンドポイント
  public int    m_SelectedWear  = 0;    // 選択中の装備セット番号

  public string m_Fame = "";
  public int    m_GoodPoint = 0;

  /// <summary>
  /// Time of the last shuffle, in the same string form. "0" means it has never run, which
  /// NumDistinationShuffleRemainSeconds treats as a full interval still to wait.
  /// </summary>
  private string m_ShuffleExecuteAt  = "0";  // ダストシャッフルを最後に実行した日時

  public int[] m_HappyPoint = new int[9];

  public int m_PlayWorld = 1;
  public int m_TutorialID = 0;
  public int m_TutorialPlayCount = 1;

  public int m_ExpBeforeRewardAPI = 0;                                              // 経験値(報酬のAPIを呼ぶ前)
  public List<NWMissionReward.RewardInfo> m_TemporaryRewardsList = new List<NWMissionReward.RewardInfo>();     // ミッションの報酬(レベル上がった時の報酬)
  public bool m_TemporaryRewardsHavePresent = false;          // プレゼントボックスに入ったか

  //装備
  public UserAvatarWearSetData[] m_Wears = { new UserAvatarWearSetData(), new UserAvatarWearSetData(), new UserAvatarWearSetData() };
  /// <summary>
  /// Default outfit set, kept beside the three selectable sets in m_Wears. m_SelectedWear and every
  /// setNo index m_Wears directly, so valid set numbers are 0 to 2.
  /// </summary>
  public UserAvatarWearSetData m_DefaultWears = new UserAvatarWearSetData();

	public int m_ExpBeforeAdd = 0;    // Exp加算前
	public int m_UserLevelBeforeAdd = 0;  // ユーザレベル加算前

  public int m_UserAge = 25;//年齢はフロントでは本当は注意して使うこと
  public int m_BirthYear = 0;//生年月日
  public int m_BirthMonth = 0;
  public bool m_IsLoginBonus = true;
  public bool m_IsNowLogin = true;
  public bool m_IsResetDailyMission = false; // ログインボーナス/デイリーミッション リセットフラグ
  public NWLoginBonusCheck.LoginBonusInfo m_LoginBonusInfo;  // ログインボーナスCHECK 基本情報
  public NWLoginBonusCheck.LoginBonusContents[] m_LoginBonusContents;  // ログインボーナスCHECK コンテンツ情報
  public NWLoginBonusCheck.LoginBonusPickups[] m_LoginBonusPickups;  // ログインボーナスCHECK ピックアップ情報
  public NWLoginBonusGet.LoginBonusInfo m_GetLoginBonusInfo;  // ログインボーナスGET 基本情報
  public NWLoginBonusGet.LoginBonusContents[] m_GetLoginBonusContents;  // ログインボーナスGET コンテンツ情報
  public NWLoginBonusGet.FriendBonusInfo m_GetFriendBonus;  // ログインボーナスGET フレンドボーナス情報
  public bool m_LoginBonusLastDay;  // ログインボーナス最後の日フラグ
  public int  m_TotalMonthPay;  // 当月の課金額

  public bool m_IsSeEnable  = true;
  public bool m_IsBgmEnable = true;

  public bool m_IsPushDiceFullEnable      = true; //プッシュ通知ＭＯＶＥ回復完了の通知設定
  public bool m_IsPushMultiNoticeEnable   = true; //プッシュ通知マルチ協力お知らせの通知設定

  // ミッションIDリスト
  public int m_ArrivedNormalGoalId;
  public int m_ArrivedMultiGoalId;
  public int m_NowCommonLimitedMissionID;
  public bool m_IsNowLimitedEventOpen;
  public bool m_IsCommonCharacterMissionBegin = true;
  /// <summary>
  /// Sized from the MissionCharacterID enum count. Set/GetCommonCharacterMissionId map thirteen
  /// character IDs onto indices 0 to 12, so the enum needs at least thirteen members.
  /// </summary>
  public int[]  m_NowCommonCharacterMissionIdByCharacter = new int[System.Enum.GetValues(typeof(MissionDefs.MissionCharacterID)).Length];
  public int m_CommonLimitedMissionNum;

  //通知のフラグ管理
  public int[] m_NotificationFlag = new int[9];

  /// <summary>
  /// Last ekiden detail. Most ekiden checks below return false or skip when it is null;
  /// GetEkidenRankingMessageId and ShowYourTeamDialog expect it to be set.
  /// </summary>
  public NWEkidenDetailGet.Ekiden m_Ekiden;
  public NWEkidenDetailGet.TeamPoint[] m_EkidenTeamPoint;
  /// <summary>
  /// Time of the last cheer claim that this object recorded. While it is empty, IsEnableEkidenCheer
  /// falls back to the server's enabled_today_cheer flag.
  /// </summary>
  string m_GetEkidenCheerPointLast;
  /// <summary>
  /// Set while a cheer point dialog is open and cleared by that dialog's close callback.
  /// ShowEkidenCheerPointWindow polls it to wait for the dialog.
  /// </summary>
  bool m_EkidenCheerProduction;

  //リリザベス関連
  public int m_LilizabethAppearCount = 0;//出現イベント消化した回数
  public int m_LilizabethReturnCount = 0;//ターンエンド組み込みでこなす必要があるイベントのカウント
  public int m_LilizabethBadgeCount = 0;  //バッジ取得合計
  public int m_LilizabethHideTurn    = 0;//非表示までのターン数
  public int m_LilizabethAppearTurn  = 0;//出現までのターン数
  //リリィ出現具合
  public int m_LilizabethPosition = 0;
  //リリィがいるかどうか
  public bool m_LilizabethAppearance = false;

  //週間エレメント報酬表示フラグ
  public bool m_WeekRankingResultFlag = false;
  //前の週にランク外だったかどうか
  public int m_WeekGoalCountRankingRank = 0;
  public int m_WeekDeliveryRankingRank = 0;

  public int m_TutorialServerPlayNumber = 0;
  public bool m_TutorialEnd = false;

  /// <summary>
  /// One flag per FirstInfoType; false means that first-time info has not been shown yet.
  /// IsFirstInfoStatus widens a shorter array back to 14 entries.
  /// </summary>
  public bool[] m_FirstInfoFlag = new bool[14];

  // ネットワークで使うグローバル変数です。
  public List<NWBannerGet.BannerInfo>     m_BannerHomeSavedList     = new List<NWBannerGet.BannerInfo>();     //BANNERのリスト
  /// <summary>
  /// Copy of the rotation banners stored by SetupRotationBannerList. Callers read it through the
  /// index and list getters.
  /// </summary>
  private List<NWBannerGet.BannerInfo>    m_RotationBannerSavedList = new List<NWBannerGet.BannerInfo>(); //BANNERのリスト
  public bool m_IsAlreadyReadOtokuBonusFlag = false;  //お得ボーナスお知らせ確認済フラグ
  public bool m_IsNoticeOtokuBonusFlag      = false;  //お得ボーナスお知らせフラグ

  public bool m_IsUserMoveItemFlag = false;  // カモネギ確認済フラグ
  //マルチの保持
  private int m_NowCheckPointOpenNumber = -1; //現在開放されているチェックポイント番号
  /// <summary>
  /// Both checkpoint values stay at -1 until SetNowCheckPointNumber and SetNowCheckPointLaps store
  /// real values.
  /// </summary>
  private int m_NowCheckPointLaps = -1;  //現在開放されているチェックポイント周回数
  //マルチ進捗
  private Dictionary<int, CPDeliveryData> m_CheckPointDeliveryInfo = new Dictionary<int, CPDeliveryData>();

  private bool m_OpenRanking;
  //現在チャレンジ中のイベントID
  private int m_NowEventDetailID = 0;
  //今回ランク
  private int m_NowEventRanking;
  //今回選択チーム
  private string m_EventTeamIconName;
  //チームアイコンを画面に出すかどうか
  private bool m_EventTeamIconDisp;

  //選択出来るワールド
  private List<int> m_SelectableWorld = new List<int>();
  #region マルチ進捗用クラス
  /// <summary>
  /// Solo and overall delivery totals for one checkpoint entry. The constructor takes id, all, solo
  /// in that order, and the callers below pass them that way.
  /// </summary>
  private class CPDeliveryData
  {
      public int Id;
      public int All;
      public int Solo;
      public CPDeliveryData(int contentsId, int allDelivery, int soloDelivery)
      {
          Id = contentsId;
          All = allDelivery;
          Solo = soloDelivery;
      }
  }

  #endregion

  // ------------------------------------------------------------
  /// <summary>
  /// ダミーデータ作成.
  /// </summary>
  // ------------------------------------------------------------
  public void CreateDummyData()
  {
    // Resets the profile to a local starting state without server data, using a fixed placeholder
    // name, message and ID.
    m_UserName  = "昵称";
    m_UserMessage = "请多多关照";
    m_Coin      = 0;
    m_Gem       = 0;
    m_Apple     = 0;
    m_Ticket    = 0;
    m_FriendPoint = 0;
    m_UserLevel = 1;
    m_UserID    = "11111111";
    m_MaxMove   = 20;   // 最大MOVE
    // Assigned through the setter. With m_MaxMove at 20 the count is full, so the recovery
    // timestamp is reset to "0".
    NumMove     = 20;

    m_SelectedWear = 0;

    // Ten part IDs, one per avatar slot. AvatarWearChange reads indices 0 to 9 and skips 0 entries
    // when counting clothing changes.
    int[] wears = new int[] { 6000005, 0, 6000013, 0, 6000001, 6000003, 0, 0, 0, 0 };
    AvatarWearInitialSet(wears);

    //進行中のチュートリアルID
    m_PlayWorld = 1;
    //初期状態はチュートリアル1がスタートするので「0」で初期化する。
    m_TutorialID = 0;
    
    //最初のチュートリアルは進行は明らかなのでデフォルトを入れておく
    m_TutorialPlayCount = 1;

    //仮データ
    m_ExpBeforeRewardAPI = 0;
    m_TemporaryRewardsList.Clear();
    m_ExpBeforeAdd = 0;
    m_UserLevelBeforeAdd = 0;

    // 生年月日.
    m_BirthYear = 0;//生年
    m_BirthMonth = 0;//生月
    m_UserAge = 25;//年齢
    m_TotalMonthPay = 0;//当月の課金額

    //ログイン関連情報
    m_IsLoginBonus = false;//ログインボーナス
    m_IsNowLogin = true;//ログインフロー処理を行うかどうか
    m_IsResetDailyMission = false; // ログインボーナス/デイリーミッション リセットフラグ

    // サウンド.
    m_IsSeEnable    = true;
    m_IsBgmEnable   = true;
    m_IsPushDiceFullEnable = true;      //プッシュ通知MOVE回復通知設定ON
    m_IsPushMultiNoticeEnable = true;   //プッシュ通知マルチ協力通知設定ON

    // ミッションIDリスト 期間限定
    m_IsNowLimitedEventOpen = false;
    m_CommonLimitedMissionNum = 0;
    m_NowCommonLimitedMissionID = 0;

    // ミッションIDリスト キャラクター
    m_IsCommonCharacterMissionBegin = true;

    m_LilizabethAppearCount = 0;
    m_LilizabethHideTurn = 0;
    m_LilizabethAppearTurn = 0;
    m_LilizabethPosition = 0;
    m_LilizabethAppearance = false;
    m_LilizabethReturnCount = 0;
    m_LilizabethBadgeCount = 0;

    //登録時のプレイワールド
    m_TutorialServerPlayNumber = 0;
    //ゲーム開始時にチュートリアル2を見るかどうか
    m_TutorialEnd = false;

    m_IsAlreadyReadOtokuBonusFlag = false;
    m_IsNoticeOtokuBonusFlag      = false;

    m_IsUserMoveItemFlag          = false;  // カモネギ確認済フラグ

    // Rebuilds the selectable world list so it holds only the starting play world.
    m_SelectableWorld.Clear();
    AddSelectableWorld(m_PlayWorld);
  }

  // ------------------------------------------------------------
  /// <summary>
  /// コイン加算
  /// </summary>
  /// <param name="addValue">コインの数</param>
  /// <returns>加算後のコイン数</returns>
  // ------------------------------------------------------------
  public int AddCoin(int addValue){
    // The whole add is rejected, not capped, when the result would pass 99,999,999: 99,999,990 +
    // 20 leaves 99,999,990. Negative amounts always pass this check.
    if(m_Coin + addValue <= 99999999)
      m_Coin += addValue;
    // Floors spending at zero: 50 + (-80) gives -30, which is stored as 0.
    if(m_Coin < 0) // マイナスにはしない
      m_Coin = 0;

    return m_Coin;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// 食べ物(ガチャ)加算
  /// </summary>
  /// <param name="addValue">食べ物の数</param>
  /// <returns>加算後の食べ物数</returns>
  // ------------------------------------------------------------
  public int AddApple(int addValue){
    // Same reject-not-cap rule, checked against m_MaxApple. While m_MaxApple is still 0, any
    // positive add to an empty stock is refused: 0 + 5 > 0, so 0 is kept.
    if (m_Apple + addValue <= m_MaxApple){
      m_Apple += addValue;
    }
    if(m_Apple < 0){ // マイナスにはしない
      m_Apple = 0;
    }

    return m_Apple;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// 食べ物(ガチャ)を設定して返す
  /// </summary>
  /// <param name="setValue">食べ物の数</param>
  /// <returns>設定後の食べ物数</returns>
  // ------------------------------------------------------------
  public int SetApple(int setValue)
  {
      // Skips both the m_MaxApple check and the zero floor, and stores the value exactly as given.
      m_Apple = setValue;
      return m_Apple;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// ジェム加算
  /// </summary>
  /// <param name="addValue">ジェムの数</param>
  /// <returns>加算後のジェム数</returns>
  // ------------------------------------------------------------
  public int AddGem(int addValue){
    // Gems have no upper limit here, only the zero floor. The ticket, recovery ticket and friend
    // point adders below follow the same pattern.
    m_Gem += addValue;
    if(m_Gem < 0) // マイナスにはしない
      m_Gem = 0;

    return m_Gem;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// チケット(ガチャ)加算
  /// </summary>
  /// <param name="addValue">チケットの数</param>
  /// <returns>加算後のチケット数</returns>
  // ------------------------------------------------------------
  public int AddTicket(int addValue){
    m_Ticket += addValue;
    if(m_Ticket < 0) // マイナスにはしない
      m_Ticket = 0;

    return m_Ticket;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// 回復アイテム 加算
  /// </summary>
  /// <param name="addValue">回復アイテムの数</param>
  /// <returns>加算後の回復アイテム数</returns>
  // ------------------------------------------------------------
  public int AddRecoveryTicket(int addValue)
  {
      m_RecoveryTicket += addValue;
      if (m_RecoveryTicket < 0) // マイナスにはしない
          m_RecoveryTicket = 0;

      return m_RecoveryTicket;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// フレンドポイント 加算
  /// </summary>
  /// <param name="addValue">フレンドポイント数</param>
  /// <returns>加算後のフレンドポイント数</returns>
  // ------------------------------------------------------------
  public int AddFriendPoint(int addValue)
  {
      m_FriendPoint += addValue;
      if (m_FriendPoint < 0) // マイナスにはしない
          m_FriendPoint = 0;

      return m_FriendPoint;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数
  /// </summary>
  // ------------------------------------------------------------
  public int NumMove {
      get { return m_NumMove; }
      // Private setter used for every MOVE change. It clamps the value to 0 or more, then clears
      // the recovery timestamp if the new count is at or above m_MaxMove, which stops the
      // countdown once full.
      private set {
          m_NumMove = Mathf.Max( value, 0 );

          // 最大値を超えていたら NumMoveUpdateAt reset
          if( NumMoveIsOverMax() )
          {
              m_NumMoveUpdateAt = "0";
          }
      }
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数を初期化する
  /// </summary>
  /// <param name="numValue">セット数</param>
  /// <returns>設定後のMOVE数</returns>
  // ------------------------------------------------------------
  public int InitialMoveNum(int numValue)
  {
      // Goes through the setter, so a value at or above m_MaxMove also clears any running
      // countdown.
      NumMove = numValue;
      return NumMove;
  }
  
  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数をLVアップ 加算する
  /// </summary>
  /// <param name="numValue">おまけ回復総数 </param>
  /// <returns>加算後のMOVE数</returns>
  // ------------------------------------------------------------
  public int LevelUpMoveNum(int numValue)
  {
      // Adds the level-up bonus and caps the result at twice m_MaxMove: with max 20, 35 + 10 = 45
      // is stored as 40. The setter runs on both assignments.
      NumMove = NumMove + numValue;
      if (NumMove > m_MaxMove * 2)
      {
          NumMove = m_MaxMove * 2;
      }
      return NumMove;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数加算
  /// </summary>
  /// <param name="numValue">MOVE数</param>
  /// <returns>加算後のMOVE数</returns>
  // ------------------------------------------------------------
  public int AddMoveNum( int numValue )
  {
      // No upper cap here, so the count may exceed m_MaxMove. In that case the setter clears the
      // countdown.
      NumMove = NumMove + numValue;
      return NumMove;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数減算 回復時間Reset処理あり
  /// </summary>
  /// <param name="numValue">MOVE数</param>
  /// <returns>減算後のMOVE数</returns>
  // ------------------------------------------------------------
  public int SubMoveNum( int numValue )
  {
      // Subtracting below zero stores 0 through the setter.
      NumMove = NumMove - numValue;

      // 最大値を超えておらず、かつ回復時間がリセットされている時はリセットする
      if( (NumMoveIsOverMax() == false) && (m_NumMoveUpdateAt == "0")){
        // Starts the countdown only when the count drops below max and no countdown is running.
        // Spending while a countdown is already running keeps its earlier start time and progress.
        m_NumMoveUpdateAt = InGameDateTime.Instance.now.ToString();
      }

      return NumMove;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE数が最大値を超えている
  /// </summary>
  // ------------------------------------------------------------
  public bool NumMoveIsOverMax()
  {
      // Uses >=, so a count exactly at m_MaxMove counts as over max. Recalculate and both
      // recover-all methods stop on it.
      return m_NumMove >= m_MaxMove;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVEを最後に更新した日時から現在までに経過した秒数
  /// </summary>
  // ------------------------------------------------------------
  public int NumMoveUpdateSeconds
  {
      get
      {
        // With no countdown running, 0 elapsed seconds are reported.
        if(m_NumMoveUpdateAt == "0"){
          return 0;
        }

          System.DateTime now    = InGameDateTime.Instance.now;
          // Parses the stored string back with the current culture, the same way ToString wrote
          // it. The int cast below drops fractional seconds, and the result is negative if the
          // in-game clock is earlier than the stored time.
          System.DateTime update = System.DateTime.Parse( m_NumMoveUpdateAt );

          TimeSpan       sub    = now - update;
          return (int)sub.TotalSeconds;
      }
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE回復に必要な時間( 秒数 )
  /// </summary>
  // ------------------------------------------------------------
  public static int NUMMOVE_RECOVERY_SECONDS
  {
      // Shared step length: Recalculate adds one MOVE per step, and RecoveryRemainTime multiplies
      // it by the number of missing MOVEs.
      get { return 300; } // 5分 = 5 * 60 = 300 で現在の値
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE回復 次回回復に必要な残り秒数
  /// </summary>
  // ------------------------------------------------------------
  public int NumMoveRecoveryRemainSeconds
  {
      get
      {
        if(m_NumMoveUpdateAt == "0"){
          return 0;
        }

        // Clamped to 0..300: 120 s elapsed gives 180, 400 s gives 0, and a negative elapsed value
        // gives at most 300.
        return Mathf.Clamp( NUMMOVE_RECOVERY_SECONDS - NumMoveUpdateSeconds, 0, NUMMOVE_RECOVERY_SECONDS );
      }
  }

  // ------------------------------------------------------------
  /// <summary>
  /// MOVE回復に必要な残り時間( NumMoveRecoveryRemainSeconds を 分:秒 にしたもの )
  /// </summary>
  // ------------------------------------------------------------
  public string NumMoveRecoveryRemainTimeToString()
  {

      // The remaining value is at most 300 s, so this prints at most "05:00". Whole hours, if any,
      // are folded into the minute field.
      System.TimeSpan span = new System.TimeSpan( 0, 0, NumMoveRecoveryRemainSeconds );

      int min = span.Minutes;
      if( span.Hours > 0 )
      {
          min += (span.Hours * 60);
      }
      return string.Format( "{0:D2}:{1:D2}", min, span.Seconds );
  }

  // ------------------------------------------------------------
  /// <summary>
  /// チケットによるMOVE回復
  /// </summary>
  // ------------------------------------------------------------
  public static int NUMMOVE_RECOVERY_TICKETS_AMOUNT
  {
      get { return 20; }
  }

  /// <summary>
  /// Acts only below max. It adds 20 regardless of how far below max the count is, so 15 of 20
  /// becomes 35, and the setter then clears the countdown.
  /// </summary>
  public int NumMoveRecoverAllByTicket()
  {
      if( NumMoveIsOverMax() )
      {
          // MOVE数が最大値を超えている
          return m_NumMove;
      }

      // One recovery ticket is then taken through AddRecoveryTicket, which floors the count at 0.
      // This method does not read m_RecoveryTicket itself.
      AddMoveNum( NUMMOVE_RECOVERY_TICKETS_AMOUNT );

      // 回復道具を 1つ消費する
      AddRecoveryTicket( -1 );

      return NumMove;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// ジェムによるMOVE回復
  /// </summary>
  // ------------------------------------------------------------
  public static int NUMMOVE_RECOVERY_GEMS
  {
      get { return 20; }
  }

  public int NumMoveRecoverAllByGem()
  {
      if( NumMoveIsOverMax() ){
          // MOVE数が最大値を超えている
          return m_NumMove;
      }

      // Adds a full m_MaxMove on top of the current count (5 with max 20 becomes 25) and takes 20
      // gems, floored at 0 by AddGem.
      AddMoveNum( this.m_MaxMove );
      AddGem( -(NUMMOVE_RECOVERY_GEMS) );

      return NumMove;
  }

  /// <summary>
  /// Updateで呼ぶだけ
  /// </summary>
  public void UpdateSpontaneousRecovery()
  {
      // Public entry for per-frame polling; the work is done in Recalculate.
      Recalculate();
  }

  /// <summary>
  /// 自然回復の差分を取る
  /// </summary>
  void Recalculate()
  {
      if( NumMoveIsOverMax() ){
          // MOVE数が最大値を超えている
          return;
      }

      // 回復した分を加算する
      while( NumMoveUpdateSeconds > NUMMOVE_RECOVERY_SECONDS )
      {
          // Each pass adds one MOVE for one full step. Example: 10 of 20, start T, now T+650. 650
          // > 300 gives 11 and start T+300; 350 > 300 gives 12 and start T+600; 50 ends the loop
          // and keeps the 50 s of progress. Because of the strict > and truncated seconds, a step
          // counts only once 301 s have passed.
          AddMoveNum( 1 );

          // 最大値を超えるまで、最後の更新時間に足し続ける
          if( NumMoveIsOverMax() == false )
          {
              // Moves the start forward by exactly one step, not to now, so leftover seconds carry
              // over. When an add reaches max, the setter has already written "0", so
              // NumMoveUpdateSeconds returns 0 and the loop ends.
              System.DateTime res = System.DateTime.Parse( m_NumMoveUpdateAt );
              res = res.AddSeconds( NUMMOVE_RECOVERY_SECONDS );
              m_NumMoveUpdateAt = res.ToString();
          }
      }
  }

  /// <summary>
  /// 自然回復を含めた、 最大まで回復するのに必要な残り時間を返す
  /// </summary>
  public int RecoveryRemainTime()
  {
      // Time to full is the rest of the current step plus one full step for each further missing
      // MOVE.
      int resultSec = NumMoveRecoveryRemainSeconds;
      if( resultSec < 0 )
      {
          resultSec = 0;
      }

      // 回復残り時間(秒)
      int val = m_MaxMove - NumMove;
      // Example: 17 of 20 with 120 s into the step gives 180 + 300 × 2 = 780 s. At or above max
      // both parts are 0; with one MOVE missing, only the current remainder counts.
      if( val > 1 ){
          resultSec += NUMMOVE_RECOVERY_SECONDS * (val - 1);
      }

      return resultSec;
  }

  /// <summary>
  /// 自然回復を含めた、 最大まで回復するのに必要な残り時間を 分:秒 にして返す
  /// </summary>
  public string RecoveryRemainTimeToString(){
      // Same minute:second formatting as the single-step string. Hours fold into minutes, so 6000
      // s (1 h 40 m) prints as "100:00".
      System.TimeSpan span = new System.TimeSpan( 0, 0, RecoveryRemainTime() );

      int min = span.Minutes;
      if( span.Hours > 0 )
      {
          min += (span.Hours * 60);
      }
      return string.Format( "{0:D2}:{1:D2}", min, span.Seconds );
  }

  /// <summary>
  /// 最後にMOVEを更新した時間を直接設定する
  /// </summary>
  public void RecoveryRemainTimeDirectSet( string timeStr )
  {
      // Applies the given last-update time only while below max; at max the countdown stays
      // cleared. The MOVE count should already be current, because NumMoveIsOverMax decides the
      // branch.
      if( NumMoveIsOverMax() )
      {
          // MAXの時はreset
          m_NumMoveUpdateAt = "0";
      }
      else
      {
          // 文字列から変換する
          System.DateTime res = System.DateTime.Parse( timeStr );
          // Parsing and reformatting stores the time in the device's current culture format, which
          // is the form the other readers parse.
          m_NumMoveUpdateAt = res.ToString();
      }
      // プッシュ通知設定
      if (App.SingletonMonoBehaviour<PushNotificationController>.Instance != null)
      {
          // 最大まで回復するのに必要な残り時間をプッシュ通知に登録する
          // 一旦削除
          App.SingletonMonoBehaviour<PushNotificationController>.Instance.ClearMessage(PushNotificationController.Category.DiceRecovery);
          // Any earlier DiceRecovery notification is cleared first. A new one is scheduled only
          // while a countdown runs, so a full MOVE count leaves none pending.
          if (this.m_NumMoveUpdateAt != "0")
          {
              // タイトルメッセージ作成
              string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 800002);
              // 本文メッセージ作成
              string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2101001);
              // 残り時間取得
              System.DateTime now = System.DateTime.Now.AddSeconds(RecoveryRemainTime());
              // The fire time adds RecoveryRemainTime to the device clock System.DateTime.Now, not
              // to InGameDateTime.
              App.SingletonMonoBehaviour<PushNotificationController>.Instance.SchedulingMessage(PushNotificationController.Category.DiceRecovery, now, title, text);
          }
      }
  }

  /// <summary>
  /// ダストシャッフルを実行した時間
  /// </summary>
  public void DistinationShuffleTimeDirectSet(string timeStr = "")
  {
      // The empty-string default stamps the current in-game time; any other string is parsed and
      // reformatted.
      if (timeStr == "")
      {
          // 文字列未指定の時は現在時刻
          System.DateTime res = InGameDateTime.Instance.now;
          m_ShuffleExecuteAt = res.ToString();
      } 
      else
      {
          System.DateTime res = System.DateTime.Parse(timeStr);
          m_ShuffleExecuteAt = res.ToString();
      }
  }

  /// <summary>
  /// ダストシャッフルの間隔(秒)
  /// </summary>
  public static int SHUFFLE_INTERVAL_SECONDS
  {
      // 4 × 60 × 60 = 14,400 seconds.
      get { return 4 * 60 * 60; } // 4時間
  }

  /// <summary>
  /// ダストシャッフル回復に必要なダイヤ
  /// </summary>
  public static int SHUFFLE_PLAY_GEMS
  {
      get { return 5; }
  }

  /// <summary>
  /// ダストシャッフルが可能になるまでの残り秒数
  /// </summary>
  public int NumDistinationShuffleRemainSeconds
  {
      get
      {
          // Never having run counts as a full 14,400 s wait, not zero.
          if (m_ShuffleExecuteAt == "0")
          {
              // ダストシャッフルを実行した時間が初期状態
              return SHUFFLE_INTERVAL_SECONDS;
          }

          System.DateTime now = InGameDateTime.Instance.now;
          System.DateTime time = System.DateTime.Parse(m_ShuffleExecuteAt);

          // Clamped to 0..14,400: one hour after the last run gives 10,800.
          TimeSpan sub = now - time;

          // 時刻の差分
          return (int)Mathf.Clamp((float)(SHUFFLE_INTERVAL_SECONDS - sub.TotalSeconds), 0, SHUFFLE_INTERVAL_SECONDS);
      }
  }

  /// <summary>
  /// ダストシャッフル回復までの残り時間を Hour:Minute で表す
  /// </summary>
  public string ShuffleRemainTimeToString()
  {
    int dtime = NumDistinationShuffleRemainSeconds;
    // マイナスにはしない
    if(dtime < 0)
    {
      dtime = 0;
    }
      // Adding 59 rounds up to the next whole minute, since only hours and minutes are printed.
      // 10,801 s becomes 10,860 s and shows "03:01"; 10,800 s shows "03:00"; 0 shows "00:00".
      System.TimeSpan span = new System.TimeSpan(0, 0, dtime + 59);/*秒単位を消す*/

      return string.Format("{0:D2}:{1:D2}", span.Hours, span.Minutes);
  }

  /// <summary>
  /// ダストシャッフルの回復時間をリセット
  /// </summary>
  public void DistinationShuffleTimeReset()
  {
      // Restarts the cooldown from the current in-game time through the empty-string default.
      DistinationShuffleTimeDirectSet();
  }

  /// <summary>
  /// 装備をセットで返す
  /// </summary>
  /// <param name="setNo">セットNO</param>
  public int[] AvatarWearGet(int setNo){
    // setNo indexes m_Wears directly, so it must be 0 to 2.
    return m_Wears[setNo].PartsList;
  }

  /// <summary>
  /// 装備をセットする
  /// </summary>
  /// <param name="setNo">セットNO</param>
  public void AvatarWearSet(int setNo, int[] setIDs)
  {
    // Replaces the set's part list and recomputes that set's bonus at once, which
    // AvatarWearInitialSet does not do.
    m_Wears[setNo].PartsList = setIDs;
    m_Wears[setNo].BonusCalculate();
  }

  /// <summary>
  /// デフォルト装備をセットで返す
  /// </summary>
  public int[] AvatarWearDefaultGet(){
    return m_DefaultWears.PartsList;
  }

  /// <summary>
  /// デフォルト装備をセットする
  /// </summary>
  public void AvatarWearDefaultSet(int[] setIDs)
  {
    // Same replace-then-recompute pattern, applied to the default set.
    m_DefaultWears.PartsList = setIDs;
    m_DefaultWears.BonusCalculate();
  }

  /// <summary>
  /// 初期状態の装備をセットする
  /// </summary>
  public void AvatarWearInitialSet(int[] setIDs)
  {
    // Gives the default set and all three selectable sets the same part list. No bonus is
    // recomputed here; AvatarWearBonusCalculate recomputes them.
    m_DefaultWears.PartsList = setIDs;
    for(int i=0; i<m_Wears.Length; i++)
    {
      m_Wears[i].PartsList = setIDs;
    }
  }

  /// <summary>
  /// 装備をセット番号で切り替える
  /// </summary>
  /// <param name="setNo">セットNO</param>
  public void AvatarWearChange(int setNo)
  {
    // The selection is stored even when no player object is found, so later bonus lookups use the
    // new set.
    m_SelectedWear = setNo;
    GameObject player = GameObjectUtil.FindGameObjectWithTag( "Player", "MyPlayer" );
    if(player != null)
    {
      // 着せ替え
      PlayerPiece piece = player.GetComponent<PlayerPiece>();
      int[] setParts = m_Wears[setNo].PartsList;
      // Compares the target set with the parts currently worn, slot by slot. setParts needs at
      // least as many entries as nowSetParts, and at least ten for the constructor below.
      int[] nowSetParts = piece.cordeSelector.nowSetparts;
      // 変更するアバターを探す
      for (int i = 0; i < nowSetParts.Length; i++)
      {
          // Empty slots (0) are not counted as a clothing change.
          if (setParts[i] == 0)
              continue;
          // Each changed slot reports its new part ID to MissionManager separately, so changing
          // three parts adds three cloth counts.
          if (setParts[i] != nowSetParts[i])
          {
              // 衣装が変わった
              if (App.SingletonMonoBehaviour<MissionManager>.Instance != null)
              {
                  App.SingletonMonoBehaviour<MissionManager>.Instance.AddCount_Cloth(setParts[i]);
              }
          }
      }
      // Applies all ten slots to the avatar in one call.
      piece.cordeSelector.CustomSelector(new AvatarCordeSelector.AvatarCustomParam(setParts[0], setParts[1], setParts[2], setParts[3], setParts[4], setParts[5], setParts[6], setParts[7], setParts[8], setParts[9]));
    }
  }

	/// <summary>
 	/// アバター装備ボーナスを再計算する
	/// </summary>
	public void AvatarWearBonusCalculate()
  {
    // Recomputes the default set and each of the selectable sets.
    m_DefaultWears.BonusCalculate();
    for(int i=0; i<m_Wears.Length; i++)
    {
      m_Wears[i].BonusCalculate();
    }
  }

  /// <summary>
  /// アバター装備のボーナスを取得する
  /// </summary>
  /// <param name="setNo">セットNO</param>
  public int[] AvatarWearNormalBonusGet(int setNo){
    // Returns the set's PartsList, the same value AvatarWearGet returns.
    return m_Wears[setNo].PartsList;
  }

  /// <summary>
  /// アバター装備のボーナスを取得する
  /// </summary>
  /// <param name="setNo">セットNO</param>
  /// <param name="target">対象ボーナス内容</param>
  public float AvatarWearBonusValue(int setNo, AvatarDefs.TargetParameter target)
  {
    // Reads the per-target total held in the set's totalBonusPer.
    return m_Wears[setNo].totalBonusPer.GetCollectValue(target);
  }

  /// <summary>
  /// アバター装備のハート効率ボーナスを取得する
  /// </summary>
  public float AvatarWearBonus_DecoHarvest
  {
    // Bonus of the currently selected set; AvatarWearBonus_DecoHarvestCorrectValue multiplies by
    // it.
    get { return AvatarWearBonusValue(m_SelectedWear, AvatarDefs.TargetParameter.DecoHarvest); }
  }

  /// <summary>
  /// 収穫ボーナス時の補正値計算
  /// </summary>
  /// <param name="baseHarvest">元の回収数</param>
  public int AvatarWearBonus_DecoHarvestCorrectValue(int baseHarvest,int HarvestId)
  {
    if (baseHarvest == 0) return 0;// 0になるとボーナスがなくても1が返るので
    int correct = 0;

    // There are two paths. Away from the player's own map (GameSceneController present and
    // IsNowMyMap false), the count is divided by 10 and rounded up with no outfit bonus.
    // Otherwise, including when no GameSceneController exists, the outfit and event bonuses apply.
    if (GameSceneController.Instance != null && GameSceneController.Instance.IsNowMyMap == false)
    {
      float corretDist = baseHarvest;
      // Ceiling of baseHarvest / 10: 25 gives 2 + 1 = 3, and 30 gives 3.
      correct = (int)(corretDist / 10) + ((corretDist % 10 > 0) ? 1 : 0);// 自分のステージ以外では10.0f刻みで処理する  

    }
    else
    {
      // Working in hundredths lets the float multiplier apply before rounding up to whole items.
      float corret = baseHarvest * 100f;// 100倍して計算する
      // Only harvest ID 100001 gets the outfit multiplier; other IDs keep baseHarvest × 100.
      if(HarvestId == 100001)
      {
        corret *= AvatarWearBonus_DecoHarvest;
      }

    // Turns hundredths back into items, rounding up: base 7 with a multiplier of 1.15 gives 805,
    // so 8 + 1 = 9.
    correct = (int)(corret / 100) + ((corret % 100 > 0) ? 1 : 0);//個数で計算するため１個未満は切り上げる

    // Flat event bonuses from the selected set's parts are added after rounding. A null array
    // returns the rounded value unchanged.
    MasterData.MasterCordeData[] dataArray = m_Wears[m_SelectedWear].GetEventBonusCorde();
    // エラーではない処理です
    if (dataArray == null)
      {
        return correct;
      }
      for (int i = 0; i < dataArray.Length; ++i)
      {
      MasterData.MasterCordeEventBonusData eventBonusData = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterCordeEventBonusData(dataArray[i].EventBonusId);
      if (eventBonusData != null)
      {
        // CrystalGet and EventPointGet are handled the same way: when the bonus targets this
        // HarvestId, the part's EventBonusParam is added, e.g. 9 + 2 = 11. Other bonus types and
        // parts with no master entry add nothing.
        switch (eventBonusData.BonusType)
        {
          case AvatarDefs.EventBonusType.CrystalGet:
            
            if (eventBonusData.TargetId == HarvestId)
            {
              correct += dataArray[i].EventBonusParam;
            }
            break;
          case AvatarDefs.EventBonusType.EventPointGet:
            
            if (eventBonusData.TargetId == HarvestId)
            {
              correct += dataArray[i].EventBonusParam;
            }
            break;
          default:
            break;
        }
      }
    }
    }
 
    return correct;
  }

  /// <summary>
  /// アバター装備のボーナス文言IDを取得する
  /// </summary>
  /// <param name="setNo">セットNO</param>
  /// <param name="target">対象ボーナス内容</param>
  public int AvatarWearNormalBonusTextId(int setNo, AvatarDefs.NormalBonusParameter target)
  {
    // Indexes normalBonusTextId by the enum value, so the set's array must cover every
    // NormalBonusParameter used.
    return m_Wears[setNo].normalBonusTextId[(int)target];
  }
  // ------------------------------------------------------------
  /// <summary>
  /// 誕生日を登録しているか返す
  /// </summary>
  // ------------------------------------------------------------
  public bool IsRegistedUserBirth()
  {
    // Both year and month must be positive; the dummy data's 0 values count as not registered.
    if(m_BirthYear > 0 && m_BirthMonth > 0){
      return true;
    }
    else{
      return false;
    }
  }


  //サウンド系

  public void SetUserDataSeSetting( bool setting )
  {
      m_IsSeEnable = setting;
  }

  public bool GetUserDataSeSetting()
  {
      return m_IsSeEnable;
  }
  public void SetUserDataBgmSetting( bool setting )
  {
      m_IsBgmEnable = setting;
  }

  public bool GetUserDataBgmSetting()
  {
      return m_IsBgmEnable;
  }

  /// <summary>
  /// サーバー通知を設定
  /// </summary>
  public void SetUserDataPushDiceFullSetting(bool setting)
  {
    m_IsPushDiceFullEnable = setting;
  }

  /// <summary>
  /// サーバー通知を取得
  /// </summary>
  public bool GetUserDataPushDiceFullSetting()
  {
    return m_IsPushDiceFullEnable;
  }

  /// <summary>
  /// サーバー通知を設定
  /// </summary>
  public void SetUserDataPushMultiNoticeSetting(bool setting)
  {
    m_IsPushMultiNoticeEnable = setting;
  }

  /// <summary>
  /// サーバー通知を取得
  /// </summary>
  public bool GetUserDataPushMultiNoticeSetting()
  {
    return m_IsPushMultiNoticeEnable;
  }

  ///////////////////////////
  // ログインボーナス取得処理
  ///////////////////////////
  public IEnumerator GerLoginBonusFlow()
  {
    // During an active tutorial the flow clears m_IsNowLogin and exits, so a later call also skips
    // the login steps.
    if((App.SingletonMonoBehaviour<TutorialManager>.Instance != null) && (true == App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial())){
      m_IsNowLogin = false;
      yield break;
    }

    // m_IsNowLogin keeps the flow from running twice and is cleared at the end.
    if(!m_IsNowLogin){
      yield break;
    }

    // Remembers whether a bonus was pending at the start and passes it to
    // OnCompleteLoginBonusFlow.
    bool orgLoginBonus = m_IsLoginBonus;
    // Repeats the get, display and check steps for as long as m_IsLoginBonus is true. The success
    // branch of GetLoginBonusData sets it false.
    while (m_IsLoginBonus)
    {
      // ログインボーナスを取得.
      yield return GetLoginBonusData();

      // ログインボーナスを開く.
      yield return LoginBonusDisplayFlow();

      // ログインボーナス確認終了を伝え、次のボーナスあるかを確認する.
      yield return CheckLoginBonusData();

      yield return null;
    } // !LoginBonus

    // お得ボーナスお知らせ
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsNoticeOtokuBonusFlag == true && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsAlreadyReadOtokuBonusFlag == false)
    {
      // The notice shows only once, because OpenOtokuBonusNotice's close callback sets
      // m_IsAlreadyReadOtokuBonusFlag.
      yield return OpenOtokuBonusNotice(false);
    }

    // ログインボーナスリセットフラグがたっていたら、ミッション状態リセット
    if( m_IsResetDailyMission ){
      // m_IsResetDailyMission is set by GetLoginBonusData when the bonus ID is 0; here it triggers
      // the daily mission restart.
      yield return App.SingletonMonoBehaviour<UserDataManager>.Instance.Mission.RestartDailyMissionDataFlow();
    }

    // Both flags are cleared before the follow-up checks, so running the flow again later exits at
    // the m_IsNowLogin test.
    m_IsLoginBonus = false;
    m_IsNowLogin = false;

    // 終了処理
    yield return OnCompleteLoginBonusFlow(orgLoginBonus, () =>
    {
      // バックグラウンド消去
      GameMenuController.Instance.CloseBackground();
    });
  }

  /// <summary>
  /// ログインボーナス取得処理
  /// </summary>
  public IEnumerator GetLoginBonusData()
  {
    // 何も無かったらなにもしない
    if(m_LoginBonusInfo == null || m_LoginBonusInfo.login_bonus_id < 0)
    {
      // Null info or a negative ID stops here and leaves m_IsLoginBonus unchanged.
      yield break;
    }

    // 0は最終日終了時
    if(m_LoginBonusInfo != null && m_LoginBonusInfo.login_bonus_id == 0)
    {
      // ID 0 still sends the request below, but first it raises the daily mission reset flag and
      // asks UserDataManager to save.
      m_IsResetDailyMission = true;
      App.SingletonMonoBehaviour<UserDataManager>.Instance.SaveData();
    }

    int handle = NetworkManager.Instance.Request(new NetworkRequestLoginBonusGet(m_LoginBonusInfo.login_bonus_id));

    // A handle of 0 means no request was queued; the coroutine then yields once and ends.
    if(handle != 0)
    {
      while( NetworkManager.Instance.RequestIsDone(handle) == false )
      {
        yield return null;
      }

      // リクエスト取得.
      NetworkRequestLoginBonusGet res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLoginBonusGet;
      Debug.Log("LoginBonusGet Result:" + res.response.result_code);

      if( res.response.result_code == 0 ){
        Debug.Log("LoginBonusGet SUCCESS");

        // ログインボーナス情報更新
        m_IsLoginBonus     = false;
        // On success the claim response is copied into the m_Get* fields that the display methods
        // read, and m_IsLoginBonus is cleared to end the loop in GerLoginBonusFlow. On an error
        // nothing is changed.
        m_GetLoginBonusContents = res.response.login_bonus_contents;
        m_GetLoginBonusInfo = res.response.login_bonus_info;
        m_GetFriendBonus = res.response.friend_bonus; // フレンドボーナス情報
        m_LoginBonusLastDay = res.response.is_last_date;

      } else {
        Debug.Log("LoginBonusGet ERROR");
      }
    }

    yield return null;
  }

  /// <summary>
  /// ログインボーナス確認処理
  /// </summary>
  public IEnumerator CheckLoginBonusData()
  {
    // Asks the server for the next bonus state. This method copies nothing on success.
    int handle = NetworkManager.Instance.Request(new NetworkRequestLoginBonusCheck());

    if (handle != 0)
    {
      while (NetworkManager.Instance.RequestIsDone(handle) == false)
      {
        yield return null;
      }

      // リクエスト取得.
      NetworkRequestLoginBonusCheck res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLoginBonusCheck;
      Debug.Log("LoginBonusCheck Result:" + res.response.result_code);

      if (res.response.result_code == 0)
      {
        Debug.Log("LoginBonusCheck SUCCESS");      
      }
      else
      {
        Debug.Log("LoginBonusCheck ERROR");
        // On failure the check data is dropped, so the next GetLoginBonusData and
        // LoginBonusDisplayFlow find null info and skip.
        m_LoginBonusInfo = null;
        m_LoginBonusContents = null;
        m_LoginBonusPickups = null;
      }
    }

    yield return null;
  }

  /// <summary>
  /// ログインボーナス取得後の表示処理
  /// </summary>
  public IEnumerator LoginBonusDisplayFlow()
  {
    // ログインボーナス
    
    if (m_LoginBonusInfo != null && m_LoginBonusContents != null && m_LoginBonusContents.Length > 0)
    {
      // ログインボーナス演出
      // 通常、イベントボーナス 判定
      MasterData.MasterLoginBonusColorData colorData = (m_GetLoginBonusInfo != null) ? App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterLoginBonusColorData(m_GetLoginBonusInfo.color_id) : null;
      // A sheet counts as normal if there is no claim info, its type is 0 or its colour id has no master entry.
      bool isNormalBonus = (m_GetLoginBonusInfo == null || m_GetLoginBonusInfo.sheet_type == 0 || colorData == null);

      // Event sheets use their own dialog and carry the color_id from the claim response.
      if (isNormalBonus == true)
      {
        yield return OpenLoginBonus();
      }
      else
      {
        yield return OpenEventLoginBonus();
      }
      // Only one display runs per call, checked in this order: sheet contents, then the ID-0 case,
      // then pickups.
      yield break;
    }

    // ID 0 with no sheet contents shows the friend bonus results through OpenOtherBonus.
    if (m_LoginBonusInfo != null && m_LoginBonusInfo.login_bonus_id == 0)
    {
      // 最終日完了演出
      yield return OpenOtherBonus();
      yield break;
    }

    // ログインボーナスピックアップ演出
    if (m_LoginBonusPickups != null && m_LoginBonusPickups.Length > 0)
    {
      yield return OpenLoginBonusPickup();
    }

    yield return null;
  }

  /// <summary>
  /// ログインボーナス表示(イベント)
  /// </summary>
  public IEnumerator OpenEventLoginBonus()
  {
    // 何も無かったらなにもしない
    if (m_LoginBonusInfo == null || m_LoginBonusInfo.login_bonus_id <= 0)
    {
      yield break;
    }

    bool waiting = true;

    #region パラメータ作成
    // The day number comes from the first non-null claimed content; it stays 1 if none is found.
    int loginDayNum = 1;
    for (int i = 0; i < m_GetLoginBonusContents.Length; i++)
    {
      if (m_GetLoginBonusContents[i] != null)
      {
        loginDayNum = m_GetLoginBonusContents[i].login_day;
        break;
      }
    }

    EventLoginBonusWindow.OpenParameter customParam = new EventLoginBonusWindow.OpenParameter();
    customParam.BonusInfo = m_LoginBonusInfo;
    customParam.Contents = m_LoginBonusContents;
    customParam.IsLastDate = m_LoginBonusLastDay;
    customParam.LoginDayNum = loginDayNum;
    // m_GetLoginBonusInfo is non-null when this is reached through LoginBonusDisplayFlow, because
    // a null value selects the normal sheet instead.
    customParam.ColorId = m_GetLoginBonusInfo.color_id;
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
    #endregion

    // コールバック
    // サーバーから戻ってきた情報から持っている新しい表示状態フラグを元にもってる表示を行うかを伝える。
    MenuDialogManager.OnDialogClose endCallback = (arg) =>
    {
      // The close argument is read as LoginBonusWindow.CloseParameter. Anything else, or
      // OpenNewSheet false, ends the wait at once.
      LoginBonusWindow.CloseParameter closeParam = arg as LoginBonusWindow.CloseParameter;
      if (closeParam == null || closeParam.OpenNewSheet == false)
      {
        waiting = false;
        return;
      }
      // シートが新しいと判断したら表示する
      System.Action callback = () =>
      {
        waiting = false;
      };
      // Otherwise waiting stays true until the new-sheet window closes, so both dialogs finish
      // before the flow moves on.
      OpenNewEventLoginBonusWindow(callback);
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.EventLoginBonus, endCallback, openParam, false);

    // Polled once per frame until a close callback clears the flag.
    while (waiting == true)
    {
      yield return null;
    }
  }

  /// <summary>
  /// ログインボーナス表示(通常)
  /// </summary>
  public IEnumerator OpenLoginBonus()
  {
    // 何も無かったらなにもしない
    if ((m_LoginBonusInfo == null) || (m_LoginBonusInfo.login_bonus_id <= 0) || (m_GetLoginBonusContents == null))
    {
      yield break;
    }

    // day情報 とりだし (ただ何も考えず 配列0番を見ます)
    int loginDayNum = 1;
    // Same first-non-null day lookup as the event sheet.
    for (int i = 0; i < m_GetLoginBonusContents.Length; i++)
    {
      if (m_GetLoginBonusContents[i] != null)
      {
        loginDayNum = m_GetLoginBonusContents[i].login_day;
        break;
      }
    }

    bool waiting = true;

    #region パラメータ作成
    LoginBonusWindow.OpenParameter customParam = new LoginBonusWindow.OpenParameter();
    customParam.BonusInfo = m_LoginBonusInfo;
    customParam.Contents = m_LoginBonusContents;
    customParam.IsLastDate = m_LoginBonusLastDay;
    customParam.LoginDayNum = loginDayNum;
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
    #endregion

    // コールバック
    // サーバーから戻ってきた情報から持っている新しい表示状態フラグを元にもってる表示を行うかを伝える。
    MenuDialogManager.OnDialogClose endCallback = (arg) =>
    {
      LoginBonusWindow.CloseParameter closeParam = arg as LoginBonusWindow.CloseParameter;
      if (closeParam == null || closeParam.OpenNewSheet == false)
      {
        waiting = false;
        return;
      }
      // シートが新しいと判断したら表示する
      System.Action callback = () =>
      {
        waiting = false;
      };
      OpenNewLoginBonusWindow(callback);
    };

    // Same wait-for-close pattern, using the normal sheet dialog and its new-sheet follow-up.
    MenuDialogManager.Instance.OpenDialog(MenuDialogId.LoginBonus, endCallback, openParam, false);

    while (waiting == true)
    {
      yield return null;
    }
  }

  /// <summary>
  /// フレンドボーナス表示
  /// </summary>
  public IEnumerator OpenOtherBonus()
  {
    // エラーチェック
    if ((m_GetFriendBonus == null))
    {
      yield break;
    }

    // Starts as "nothing received" and keeps that value only if none of the contact, good or
    // harvest counts is positive.
    bool isNone = true;
    bool haveContactBonus = false;
    bool haveHarvestBonus = false;
    // ボーナス情報
    if (m_GetFriendBonus != null)
    {
      // friend_point and delete_flag do not count here. They appear only in the contact dialog,
      // which needs a positive contact or good count, so with only friend_point set the "nothing"
      // dialog shows instead.
      haveContactBonus = (0 < m_GetFriendBonus.contact_count) || (0 < m_GetFriendBonus.good_count);
      haveHarvestBonus = (0 < m_GetFriendBonus.harvest_friend_count);

      isNone = !haveContactBonus && !haveHarvestBonus;
    }

    // 受け取ったものが無かったとき、「なにもありませんでした」を表示
    if (isNone)
    {
      // Up to three dialogs follow in order, each waited on before the next: the nothing dialog,
      // the contact dialog, then the harvest dialog.
      bool waiting = true;

      MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
      customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
      string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2001001);
      string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2001002);

      DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
      MenuDialogManager.OnDialogClose callback = delegate(object arg)
      {
        waiting = false;
      };

      MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, openParam, false);

      while (waiting == true)
      {
        yield return null;
      }
    }

    // フレンドボーナス無しなら何も出さない
    if (haveContactBonus)
    {
      bool waiting = true;

      MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
      customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
      string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2002001);

      // フレンドボーナス
      //（挨拶ボーナス、ごきげんボーナス、メッセージボーナス、フレンド解除された人あり、の組み合わせ）
      string message = "";
      // The message is built by appending one formatted text for each positive value, in a fixed
      // order.
      if (0 < m_GetFriendBonus.contact_count)
      {
        string pContactText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2002002);
        message += string.Format(pContactText, m_GetFriendBonus.contact_count);
      }
      if (0 < m_GetFriendBonus.good_count)
      {
        string pContactText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2002005);
        message += string.Format(pContactText, m_GetFriendBonus.good_count);
      }
      if (0 < m_GetFriendBonus.friend_point)
      {
        string pContactText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2002006);
        string name = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100061);
        message += string.Format(pContactText, name, m_GetFriendBonus.friend_point);
      }
      if (0 < m_GetFriendBonus.delete_flag)
      {
        string pContactText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2002007);
        message += pContactText;
      }

      DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
      MenuDialogManager.OnDialogClose callback = delegate(object arg)
      {
        waiting = false;
      };

      MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, openParam, false);

      while (waiting == true)
      {
        yield return null;
      }
  }

    // 収穫フレンドボーナス
    if (haveHarvestBonus )
    {
      bool waiting = true;

      MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
      customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
      string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2003001);
      string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2003002);

      string message = "";
      // Harvest message: the friend count line, then one line each for coins and apples when
      // positive, then a newline.
      message += string.Format(text, m_GetFriendBonus.harvest_friend_count);

      string itemText = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 2003003);
      string nameCoin  = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100001);
      string nameApple = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 100002);
      if (0 < m_GetFriendBonus.kitty_coins_num)
      {
        message += string.Format(itemText, nameCoin, m_GetFriendBonus.kitty_coins_num);
      }
      if (0 < m_GetFriendBonus.apples_num)
      {
        message += string.Format(itemText, nameApple, m_GetFriendBonus.apples_num);
      }
      message += "\n";


      DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
      MenuDialogManager.OnDialogClose callback = delegate(object arg)
      {
        waiting = false;
      };

      MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, openParam, false);

      while (waiting == true)
      {
        yield return null;
      }
    }

    yield return null;
  }

  /// <summary>
  /// ログインボーナス表示(ピックアップ)
  /// </summary>
  public IEnumerator OpenLoginBonusPickup()
  {
    // 何も無かったらなにもしない
    if(m_LoginBonusPickups == null || m_LoginBonusPickups.Length <= 0 )
    {
      yield break;
    }

    // 追加されたピックアップをサーバーに送る用
    List<int> loginBonusIds = new List<int>();
    // ついでに既読もサーバーに送る
    List<int> neverReadIds = new List<int>();

    // 複数ピックアップのときは連続して表示する
    for(int i=0; i<m_LoginBonusPickups.Length; i++)
    {
      // Null entries are skipped and not reported to the server.
      if(m_LoginBonusPickups[i] != null)
      {
        bool waiting = true;

        LoginBonusPickupWindow.OpenParameter customParam = new LoginBonusPickupWindow.OpenParameter();
        customParam.LoginBonusPickup = m_LoginBonusPickups[i];

        DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter( string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter );

        // コールバック（一番最後に既読のリスト入り）
        MenuDialogManager.OnDialogClose endCallback = (arg) =>
        {
          LoginBonusPickupWindow.CloseParameter closeParam = arg as LoginBonusPickupWindow.CloseParameter;
          // A "never read" close adds the pickup's ID to neverReadIds. The loop is paused while
          // the dialog is open, so i still points at the entry being shown.
          if (closeParam == null || closeParam.NeverRead == false)
          {
            waiting = false;
            return;
          }

          //　次回表示させないに変更した場合はリストに登録する
          neverReadIds.Add(m_LoginBonusPickups[i].login_bonus_id);

          waiting = false;
        };

        MenuDialogManager.Instance.OpenDialog(MenuDialogId.LoginBonusPickupBanner, endCallback, openParam, false);

        // After each dialog closes, the shown pickup's ID goes into loginBonusIds whether or not
        // it was marked never read.
        while(waiting == true){
          yield return null;
        }

        // 表示したバナーを登録
        loginBonusIds.Add(m_LoginBonusPickups[i].login_bonus_id);
      }
    }

    // ピックアップ表示終了をサーバーに送信
    int handle = NetworkManager.Instance.Request(new NetworkRequestLoginBonusPickupView(loginBonusIds.ToArray(), neverReadIds.ToArray()));
    // Both lists are sent in one request after all dialogs; the result is only logged.
    if (handle != 0)
    {
      while (NetworkManager.Instance.RequestIsDone(handle) == false)
      {
        yield return null;
      }

      // リクエスト取得.
      NetworkRequestLoginBonusPickupView res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestLoginBonusPickupView;
      Debug.Log("LoginBonusPickupView Result:" + res.response.result_code);

      if (res.response.result_code == 0)
      {
        Debug.Log("LoginBonusPickupView SUCCESS");
      }
      else
      {
        Debug.Log("LoginBonusPickupView ERROR");
      }
    }
  }

  /// <summary>
  /// ログインボーナス取得完了処理
  /// </summary>
  public IEnumerator OnCompleteLoginBonusFlow(bool isLoginBonus, System.Action CloseBackground)
  {
    // 週間ランキング結果チェック
    yield return CheckWeekRankingFlow(CloseBackground);

    // Weekly ranking runs first, then ekiden; both may call CloseBackground.
    yield return CheckEkidenFlow(CloseBackground);

    // Re-enables the header that CheckWeekRankingFlow may have locked.
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
    header.SetInteractable(true);
  }

  //--------------
  //駅伝
  //--------------

  /// <summary>
  /// 駅伝チェックフロー
  /// </summary>
  /// <param name="CloseBackground"></param>
  /// <returns></returns>
  public IEnumerator CheckEkidenFlow(System.Action CloseBackground = null)
  {
    // Sends the not-seen flag ("0") to refresh ekiden data before checking it.
    yield return RefreshEkidenState(false);

    //駅伝のランキングが表示しているかどうか
    if (IsOpenEkidenRanking())
    {
      //初期表示をまだ見てないか？
      if (IsShowEkidenStory())
      {

        UnityEngine.Debug.Log("ShowEkidenStory");
        // On each branch CloseBackground runs once, when given, before anything else is shown.
        if (CloseBackground != null)
        {
          CloseBackground();
        }

        HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        // The header stays locked across the story and the top window, and is unlocked after both.
        header.SetInteractable(false);

        yield return ShowEkidenStory();
        yield return ShowEkidenTop();

        header.SetInteractable(true);
      }
      else
      {

        if (CloseBackground != null)
        {
          CloseBackground();
        }
      }
    }
    else
    {
      if (CloseBackground != null)
      {
        CloseBackground();
      }
    }
    // Runs on every path: it sets m_EventTeamIconDisp and refreshes the rank display.
    ShowEkidenIconUpdate();
    yield return null;
  }

  /// <summary>
  /// 環状線クリア後に駅伝開催してるかのチェック
  /// </summary>
  /// <returns>trueなら開催してるよ　falseなら開催してないよ</returns>
  public bool IsOpenEkidenInTruenEnd()
  {
    // More than two route entries counts as open.
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Board.EkidnRouteDatas.Length > 2)
    {
      return true;
    }
    //開いてない
    return false;
  }

  /// <summary>
  /// 駅伝情報更新
  /// </summary>
  /// <returns></returns>
  public IEnumerator RefreshEkidenState(bool sendSeen)
  {
    // "1" is sent by ShowEkidenStory once the story has been shown; "0" only refreshes. The
    // response is not read here.
    string send = "0";
    if (sendSeen)
    {
      send = "1";
    }
    // 駅伝情報を更新.
    int handle = NetworkManager.Instance.Request(new NetworkRequestEkidenDetailGet(send));
    if( handle != 0 )
    {
      // 通信中待ち.
      while (NetworkManager.Instance.RequestIsDone(handle) == false)
      {
        yield return null;
      }
    }
    // 初期状態化
    if (App.SingletonMonoBehaviour<EkidenCharacterController>.Instance != null)
    {
      // After every refresh the character controller is reinitialised, if it exists.
      App.SingletonMonoBehaviour<EkidenCharacterController>.Instance.Initialize();
    }
    
    yield return null;
  }

  /// <summary>
  /// 駅伝開催しているかチェック
  /// </summary>
  /// <returns></returns>
  public bool IsOpenEkidenRanking()
  {
    if (m_Ekiden != null)
    {
      //本日を含む　今日をすぎたならfalse
      DateTime EkidenDispEndDay;
      // An unparseable span_end counts as closed; otherwise the event stays open until now passes
      // span_end.
      if (!DateTime.TryParse(m_Ekiden.span_end, out EkidenDispEndDay)) return false;
      if (App.SingletonMonoBehaviour<InGameDateTime>.Instance.now > EkidenDispEndDay)  return false;
       return true;
    }
  return false;
  }

  /// <summary>
  /// 現在2幕の駅伝にいるかどうか判定
  /// </summary>
  /// <returns></returns>
  public bool IsRunningEkidenRanking()
  {
    if (m_Ekiden != null)
    {
      //本日を含む　今日をすぎたならfalse
      DateTime EkidenDispEndDay;
      if (!DateTime.TryParse(m_Ekiden.span_end, out EkidenDispEndDay)) return false;
      if (App.SingletonMonoBehaviour<InGameDateTime>.Instance.now > EkidenDispEndDay) return false;

      // Running means open and either not in an interval, or in an interval whose span_start has
      // passed. Example: open, is_interval true and now before span_start gives false.
      if (m_Ekiden.is_interval == false) return true;//幕間状態ではない

      DateTime EkidenDispStartDay;
      if (!DateTime.TryParse(m_Ekiden.span_start, out EkidenDispStartDay)) return false;
      if (App.SingletonMonoBehaviour<InGameDateTime>.Instance.now > EkidenDispStartDay) return true;
    }

    return false;
  }

  /// <summary>
  /// 表示するかどうか
  /// </summary>
  /// <returns>表示するなら true</returns>
  public bool IsShowEkidenStory()
  {
    if (m_Ekiden != null)
    {
      // まず開催状態かチェック
      if (!IsOpenEkidenRanking())
      {
        return false;
      }

      // 表示してない場合は表示.
      if (!m_Ekiden.story_view)
      {
        // story_view false means the story has not been seen yet, so it should be shown.
        return true;
      }
      // 表示済みの場合は表示しない
      else
      {
        UnityEngine.Debug.Log("Already show Top page.");
        return false;
      }
    }

    return false;
  }

  /// <summary>
  /// 駅伝ストーリー表示.
  /// </summary>
  public IEnumerator ShowEkidenStory()
  {
    // The order is fixed: the character message, then the team dialog, then the seen flag is sent.
    if (m_Ekiden == null)
    {
      yield break;
    }

    // メッセージを読んでもらう
    yield return App.SingletonMonoBehaviour<TalkCharacterManager>.Instance.PlayCharacterMessageContinuous( GetEkidenRankingMessageId() );

    //あなたのチームダイアログ
    yield return ShowYourTeamDialog();

    //既読状態にしておく
    yield return RefreshEkidenState(true);

    yield return null;
  }

  /// <summary>
  /// メッセージID取得
  /// </summary>
  /// <returns></returns>
  private int GetEkidenRankingMessageId()
  {
    // Master data for this ekiden supplies the running or the interval message ID; 0 is returned
    // when the event is not open. m_Ekiden must be non-null here.
    MasterData.MasterEkidenData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData(m_Ekiden.ekiden_id);

    if (IsOpenEkidenRanking())
    {
      //だいいちまくか、だいにまくか
      if (IsRunningEkidenRanking())
      {
        UnityEngine.Debug.Log("message id:" + data.RunningMessageId);
        return (data.RunningMessageId);
      }
      else
      {
        UnityEngine.Debug.Log("message id:" + data.IntervalMessageId);
        return (data.IntervalMessageId);
      }

    }
    return (0);
  }

  /// <summary>
  /// あなたのチームダイアログ
  /// </summary>
  /// <returns></returns>
  private IEnumerator ShowYourTeamDialog()
  {
    bool waiting = true;

    EkidenNotifyYourTeamWindow.OpenParameter customParam = new EkidenNotifyYourTeamWindow.OpenParameter();
    // The player's team character and the two team characters from master data go to the dialog;
    // the character's name is used as the dialog title.
    customParam.YourTeamCharacterId = m_Ekiden.teame_character;
    MasterData.MasterEkidenData data = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetMasterEkidenData(m_Ekiden.ekiden_id);
    customParam.TeamCharacterId1 = data.TeamCharacterId1;
    customParam.TeamCharacterId2 = data.TeamCharacterId2;

    string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3520007);
    string charName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.CharacterName, m_Ekiden.teame_character);
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(charName, string.Empty, null, customParam, TextAnchor.UpperCenter);

    // コールバック
    MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
    {
      waiting = false;
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.NotifyYourTeam, endCallback, openParam, true);

    while (waiting == true)
    {
      yield return null;
    }
    yield return null;
  }


  /// <summary>
  /// 駅伝カウント情報表示
  /// </summary>
  /// <returns></returns>
  public IEnumerator ShowEkidenTop()
  {
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();

    // Waits for the header's event window flow to finish.
    yield return header.LimitedEventNoticeCtrl.StartOpenEventWindowFlow();

    yield return null;
  }

  /// <summary>
  /// バナーを更新見状ランキング情報表示
  /// </summary>
  public void ShowEkidenIconUpdate()
  {
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();

    m_EventTeamIconDisp = true;
    header.LimitedEventNoticeCtrl.RankDisplaySetup();
  }

  /// <summary>
  /// 駅伝応援ポイント取得フロー
  /// </summary>
  /// <returns></returns>
  public IEnumerator GetEkidenCheerPointFlow()
  {
    // The request is sent only when IsEnableEkidenCheer allows it. The header is re-enabled at the
    // end on every path.
    if (IsEnableEkidenCheer())
    {
      //ボーナス入手
      if (m_Ekiden != null)
      {
        //ボーナス入手リクエスト送る。
        int handle = NetworkManager.Instance.Request(new NetworkRequestEkidenCheer(m_Ekiden.ekiden_id.ToString()));
        if (handle != 0)
        {
          // 通信中待ち.
          while (NetworkManager.Instance.RequestIsDone(handle) == false)
          {
            yield return null;
          }
          // 通信完了.
          NetworkRequestEkidenCheer res = NetworkManager.Instance.GetRequestObj(handle) as NetworkRequestEkidenCheer;
          if (res != null)
          {
            Debug.Log("Login Result:" + res.response.result_code);
          }

          if (res != null && res.response.result_code == 0)
          {
            // Only a zero result plays the presentation and records the claim time. That local
            // time then decides IsEnableEkidenCheer instead of the server flag.
            yield return ShowEkidenCheerPointWindow(res.response.point);

            //取得した時間を保存する
            m_GetEkidenCheerPointLast = InGameDateTime.Instance.now.ToString();

            UnityEngine.Debug.Log("decoparts point:" + res.response.point);

          }


        }

      }
    }
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
    header.SetInteractable(true);
    yield return null;
  }

  /// <summary>
  /// デコ応援可能かどうかの判定（前回応援から次の応援可能まで＋応援可能かどうかも見る）
  /// </summary>
  /// <returns></returns>
  public bool IsEnableEkidenCheer()
  {
    //駅伝情報チェック
    if (m_Ekiden == null)
    {
      return false;
    }

    // Before any recorded claim, the server's enabled_today_cheer decides.
    if (string.IsNullOrEmpty(m_GetEkidenCheerPointLast))
    {
      //応援を一度も受け取っていない時はサーバーの判定を取る
      if (m_Ekiden.enabled_today_cheer)
      {
        //応援して良い日
        return true;
      }

    }
    else
    {
      DateTime lastReceiveTime = System.DateTime.Parse(m_GetEkidenCheerPointLast);
      DateTime nextReceiveTime = GetNextCheerTime(lastReceiveTime);

      // After a claim, cheering reopens only when now is strictly past the next reset time from
      // GetNextCheerTime.
      if (nextReceiveTime < App.SingletonMonoBehaviour<InGameDateTime>.Instance.now)
      {
        return true;
      }
    }

    //応援できない
    return false;
  }

  /// <summary>
  /// 次の応援できる時間を返す
  /// </summary>
  /// <param name="lastTime">前回応援時間</param>
  /// <returns></returns>
  public static DateTime GetNextCheerTime(DateTime lastTime)
  {

    // Takes the time of day of the in-game border time and applies it to the date of the last
    // claim.
    DateTime NextDailyReset = InGameDateTime.Instance.GetBorderTime();
    //前回応援日の切り替え時刻
    DateTime tempDayLast = lastTime.Date + NextDailyReset.TimeOfDay;

    DateTime oldtime = tempDayLast;
    // A claim after that day's border moves the next time to the following day. With a 04:00
    // border, a 02:00 claim reopens at 04:00 the same day and a 10:00 claim at 04:00 the next day;
    // a claim exactly at 04:00 returns 04:00 itself.
    if (lastTime > oldtime)
    {
      oldtime = oldtime.AddDays(1);//次の日の同じ時間と比較するように一日進める
    }

    UnityEngine.Debug.Log("下次应援时间:" + oldtime.ToString("yyyy/MM/dd HH:mm:ss z"));
    UnityEngine.Debug.Log("现在时间:" + InGameDateTime.Instance.now.ToString("yyyy/MM/dd HH:mm:ss z"));
    return oldtime;
  }

  /// <summary>
  /// 獲得応援点を計算する
  /// </summary>
  /// <param name="WorldId">計算元ワールドID</param>
  public int CalcEkidenCheerPoint(int WorldId)
  {

    if (m_Ekiden == null) return 0;

    // Scores items through the selector passed to GetDecopartsPoint.
    int happyPoint = App.SingletonMonoBehaviour<UserDataManager>.Instance.Items.GetDecopartsPoint((item) =>
    {

      if (item.MasterData != null)
      {
        //world判定
        if (item.World != WorldId) return (0);

        // An item scores only if it has master data, is in WorldId and belongs to the team
        // character. It then scores its EkidenBonus, or 1 when that is 0.
        if (item.MasterData.CharacterID == m_Ekiden.teame_character)
        {
            if (item.MasterData.EkidenBonus != 0)
          {
             return (item.MasterData.EkidenBonus);
          }
            else
            {
                return (1);
            }
        }
      }
      return (0);

    }
     );

    return(happyPoint);
  }
  /// <summary>
  /// 応援受け取るための演出
  /// </summary>
  public IEnumerator ShowEkidenCheerPointWindow(int point)
  {
    // A fixed timeline of waits counted down with Time.deltaTime: 0.5 s camera move, 1.5 s telop,
    // 0.5 s effect, 0.5 s after removing the characters, and 0.5 s after the point display.
    float timer = 0.5f;
    // マイプレイヤー位置に移動
    GameObject player = GameObjectUtil.FindGameObjectWithTag("Player", "MyPlayer");
    GameCameraControllerUtil.GotoMyPlayer(0.5f);
    App.SingletonMonoBehaviour<GameCameraController>.Instance.ZoomToTarget(5f, 0.5f);//見つけたらカメラを寄る

    timer = 0.5f;
    while (timer > 0f)
    {
      timer -= Time.deltaTime;
      yield return null;
    }

    //応援テロップ
    TelopBehaviour telopCheer = App.SingletonMonoBehaviour<MenuSysManager>.Instance.GetTelopManager().CreateAndAnime(TelopId.CheerText, false, true);
    telopCheer.gameObject.transform.localPosition = new Vector3(0, 140, 0);

    SoundManager.Instance.JinglePlay("JNG_03");

    //テロップのキャラ
    float charaPosY = -2f;
    // The two character models are placed mirrored at x = ±5.5 under the dialog manager's object,
    // and are destroyed later in this coroutine.
    float charaPosX = 5.5f;
    GameObject modelResource = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC300002") as GameObject;
    GameObject telopCharaObject = UnityEngine.Object.Instantiate(modelResource);
    telopCharaObject.transform.SetParent(MenuDialogManager.Instance.gameObject.transform);
    telopCharaObject.name = "Telop300002";
    telopCharaObject.transform.localScale = new Vector3(0.4f, 0.4f, 1);
    telopCharaObject.transform.localPosition = new Vector3(charaPosX, charaPosY, 1);
    telopCharaObject.GetComponent<Animator>().SetTrigger("Joy");
    GameObject modelResource2 = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "GameAvatarBodyResource", "NPC300003") as GameObject;
    GameObject telopCharaObject2 = UnityEngine.Object.Instantiate(modelResource2);
    telopCharaObject2.transform.SetParent(MenuDialogManager.Instance.gameObject.transform);
    telopCharaObject2.name = "Telop300003";
    telopCharaObject2.transform.localScale = new Vector3(0.4f, 0.4f, 1);
    telopCharaObject2.transform.localPosition = new Vector3(-charaPosX, charaPosY, 1);
    telopCharaObject2.GetComponent<Animator>().SetTrigger("Joy");


    telopCheer.SetAnimationPlay();

    timer = 1.5f;
    while (timer > 0f)
    {
      timer -= Time.deltaTime;
      yield return null;
    }

    SoundManager.Instance.SePlay("SE_friend_meet", false);
    if (player != null)
    {
      PlayerPiece piece = player.GetComponent<PlayerPiece>();
      piece.ChangeAnimation(CharacterPieceBase.MotionType.Happy);
    }
    GameObject prefab = App.SingletonMonoBehaviour<ResourceManager>.Instance.GetResource(ResourceCategory.ObjectInGame, "EF_cheer") as GameObject;
    App.SingletonMonoBehaviour<EffectManager>.Instance.Create(prefab);

    timer = 0.5f;
    while (timer > 0f)
    {
      timer -= Time.deltaTime;
      yield return null;
    }

    UnityEngine.Object.Destroy(telopCharaObject2);
    UnityEngine.Object.Destroy(telopCharaObject);

    timer = 0.5f;
    while (timer > 0f)
    {
      timer -= Time.deltaTime;
      yield return null;
    }

    // May set m_EkidenCheerProduction; the loop below waits for its dialog to close.
    CreateGetPointDisplay(point);

    timer = 0.5f;
    while (timer > 0f)
    {
      timer -= Time.deltaTime;
      yield return null;
    }

    // The telop is destroyed before the wait for the point dialog.
    UnityEngine.Object.Destroy(telopCheer.gameObject);

    // If CreateGetPointDisplay returned early without opening a dialog, the flag is still false
    // and this loop ends at once.
    while (m_EkidenCheerProduction == true)
    {
      yield return null;
    }
    // ランキングポイント獲得表示を見てもらう
    {
      timer = 0.5f;
      while (timer > 0f)
      {
        timer -= Time.deltaTime;
        yield return null;
      }

      //ポイント獲得演出
      CreateGetEkidenPointWindow(point);

      // CreateGetEkidenPointWindow sets the flag before opening its dialog, so this loop waits for
      // that dialog.
      while (m_EkidenCheerProduction == true)
      {
        yield return null;
      }
    }

    // ヘッダーで＋表示をしてもらえるように更新を伝える
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();

    if (header != null)
    {
      header.LimitedEventNoticeCtrl.LimitedEventNoticeView();//ヘッダーで＋表示をしてもらえるように
      // Waits for the header's notice animation before the coroutine ends.
      while (header.LimitedEventNoticeCtrl.GetIsPlaying() == true) { yield return null; }
    }

    yield return null;
  }
  /// <summary>
  /// ポイント獲得表示
  /// </summary>
  /// <param name="getpoint"></param>
  public void CreateGetPointDisplay(int getpoint)
  {
    HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
    // The icon state is set even when the method returns early below.
    header.LimitedEventNoticeCtrl.SetIconState( true, true);

    // Reads the running state through UserDataManager's Profile rather than through this object.
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.IsRunningEkidenRanking() == false)
    {
      return;
    }

    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_Ekiden == null)
    {
      return;
    }
    // Set before the dialog opens and cleared in its close callback; ShowEkidenCheerPointWindow
    // polls it.
    m_EkidenCheerProduction = true;
    // パラメータ作成
    ItemGetDialog.OpenParameter customParam = new ItemGetDialog.OpenParameter();
    customParam.TargetPos2DCallback = GameCameraControllerUtil.GetPlayerScreenPosition;

    // マスターイベントになかったら一応表示する
    MasterData.MasterLimitedEventDetailData masterData = MasterDataManager.Instance.GetMasterLimitedEventDetailData(App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.GetNowEventDetailID());
    if(masterData == null)
    {
      // Falls back to detail ID 15 when the current event detail has no master entry.
      masterData = MasterDataManager.Instance.GetMasterLimitedEventDetailData(15);
    }

    customParam.ItemId = masterData.LimitedEventId;
    customParam.ItemValue = getpoint;
    customParam.IsMissionManagerNotice = true;
    customParam.DispHappyPointRateUp = false; // 幸せカウンターアップ中文字を表示しない
    customParam.IsEkidenPointGet = true;
    customParam.IsPositionChangeFlag = true;
    customParam.IsPosChangeY = 50f;

    // コールバック
    MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
    {
      m_EkidenCheerProduction = false;
      header.LimitedEventNoticeCtrl.RankDisplaySetup();
    };

    customParam.CharacterIcon = "Event_800004";
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);
    MenuDialogManager.Instance.OpenDialog(MenuDialogId.ItemGet, endCallback, openParam, false);
  }

  /// <summary>
  /// ポイント表示ウインドウ
  /// </summary>
  /// <param name="getpoint"></param>
  public void CreateGetEkidenPointWindow(int getpoint)
{
  MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
  customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Global, 103);
  string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3501001);
  string text = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3501002);
  string message = string.Format(text, getpoint);

  DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);
  // Set before OpenDialog and cleared in the close callback; ShowEkidenCheerPointWindow waits on
  // it.
  m_EkidenCheerProduction = true;
  MenuDialogManager.OnDialogClose callback = delegate(object arg)
  {
    m_EkidenCheerProduction = false;
  };
  MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, callback, openParam, true);
}

  /// <summary>
  /// 週間チェックフロー
  /// </summary>
  /// <param name="CloseBackground"></param>
  /// <returns></returns>
  public IEnumerator CheckWeekRankingFlow(System.Action CloseBackground = null)
  {

    // The result dialog shows only when the result flag is set and at least one rank is non-zero.
    // The header is locked here and left for OnCompleteLoginBonusFlow to unlock.
    if (IsCheckWeekRankingResult())
    {
      //結果をまだ見てないか？
      if (IsShowWeekRankingDialog())
      {

        UnityEngine.Debug.Log("ShowEkidenStory");
        if (CloseBackground != null)
        {
          CloseBackground();
        }

        HeaderController header = App.SingletonMonoBehaviour<MenuManager>.Instance.GetHeader<HeaderController>();
        header.SetInteractable(false);

        yield return ShowWeekRankingDialog();
      }
    }
    yield return null;
  }

  /// <summary>
  /// 週間ランキング結果があるか.
  /// </summary>
  /// <returns>あるなら true</returns>
  public bool IsCheckWeekRankingResult()
  {
    // Reads through UserDataManager's Profile, as do the rank checks below.
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_WeekRankingResultFlag)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// 週間表示するかどうか
  /// </summary>
  /// <returns>表示するなら true</returns>
  public bool IsShowWeekRankingDialog()
  {

    // どちらもランク外なら表示しない
    if (App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_WeekDeliveryRankingRank == 0 && App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_WeekGoalCountRankingRank == 0)
    {
      // A rank of 0 on both counts as no result to show.
      return false;
    }

    // それ以外は表示する
    return true;
  }

  /// <summary>
  /// 表示.
  /// </summary>
  /// <returns></returns>
  public IEnumerator ShowWeekRankingDialog()
  {

    yield return ShowWeekRankingResultDialog();
    yield return null;
  }

  /// <summary>
  /// 週間ランキング結果表示.
  /// </summary>
  /// <returns></returns>
  private IEnumerator ShowWeekRankingResultDialog()
  {
    bool waiting = true;

    // The delivery rank and the goal-count rank are passed as the two ranking numbers.
    WeekRankingNotifyResultWindow.OpenParameter customParam = new WeekRankingNotifyResultWindow.OpenParameter();
    customParam.DeliveryRankingNo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_WeekDeliveryRankingRank;
    customParam.DestinationRankingNo = App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_WeekGoalCountRankingRank;
    string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 3610001);
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, string.Empty, null, customParam, TextAnchor.UpperCenter);
    // コールバック
    MenuDialogManager.OnDialogClose endCallback = delegate (object arg)
    {
      waiting = false;
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.WeekRankingNotify, endCallback, openParam, true);

    while (waiting == true)
    {
      yield return null;
    }
    yield return null;
  }

  //--------------
  //駅伝　ここまで
  //--------------


  //ミッション関連
  // ------------------------------------------------------------
  /// <summary>
  /// キャラクターのミッションIDセット
  /// </summary>
  // ------------------------------------------------------------
  public void SetCommonCharacterMissionId( int missionId, int characterId )
  {
  // Maps thirteen character IDs onto indices 0 to 12; any other ID is ignored.
  switch(characterId){
      case 300001:
        m_NowCommonCharacterMissionIdByCharacter[0]=missionId;
        break;
      case 300002:
        m_NowCommonCharacterMissionIdByCharacter[1]=missionId;
        break;
      case 300003:
        m_NowCommonCharacterMissionIdByCharacter[2]=missionId;
        break;
      case 300011:
        m_NowCommonCharacterMissionIdByCharacter[3]=missionId;
        break;
      case 300012:
        m_NowCommonCharacterMissionIdByCharacter[4]=missionId;
        break;
      case 300013:
        m_NowCommonCharacterMissionIdByCharacter[5]=missionId;
        break;
      case 300014:
        m_NowCommonCharacterMissionIdByCharacter[6]=missionId;
        break;
      case 300015:
        m_NowCommonCharacterMissionIdByCharacter[7]=missionId;
        break;
      case 300016:
        m_NowCommonCharacterMissionIdByCharacter[8]=missionId;
        break;
      case 300017:
        m_NowCommonCharacterMissionIdByCharacter[9]=missionId;
        break;
      case 300018:
        m_NowCommonCharacterMissionIdByCharacter[10]=missionId;
        break;
      case 300019:
        m_NowCommonCharacterMissionIdByCharacter[11]=missionId;
        break;
      case 300020:
        m_NowCommonCharacterMissionIdByCharacter[12]=missionId;
        break;
  }
  }
  // ------------------------------------------------------------
  /// <summary>
  /// キャラクターのミッションIDゲット
  /// </summary>
  // ------------------------------------------------------------
  public int GetCommonCharacterMissionId( int characterId )
  {
      // Same mapping; IDs not listed return 0.
      switch(characterId){
      case 300001:
        return (m_NowCommonCharacterMissionIdByCharacter[0]);
      case 300002:
        return (m_NowCommonCharacterMissionIdByCharacter[1]);
      case 300003:
        return (m_NowCommonCharacterMissionIdByCharacter[2]);
      case 300011:
        return (m_NowCommonCharacterMissionIdByCharacter[3]);
      case 300012:
        return (m_NowCommonCharacterMissionIdByCharacter[4]);
      case 300013:
        return (m_NowCommonCharacterMissionIdByCharacter[5]);
      case 300014:
        return (m_NowCommonCharacterMissionIdByCharacter[6]);
      case 300015:
        return (m_NowCommonCharacterMissionIdByCharacter[7]);
      case 300016:
        return (m_NowCommonCharacterMissionIdByCharacter[8]);
      case 300017:
        return (m_NowCommonCharacterMissionIdByCharacter[9]);
      case 300018:
        return (m_NowCommonCharacterMissionIdByCharacter[10]);
      case 300019:
        return (m_NowCommonCharacterMissionIdByCharacter[11]);
      case 300020:
        return (m_NowCommonCharacterMissionIdByCharacter[12]);
      }
      return 0;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// 期間限定のミッションIDセット
  /// </summary>
  // ------------------------------------------------------------
  public void SetCommonLimitedMissionId(int missionId)
  {
    m_NowCommonLimitedMissionID = missionId;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// 期間限定のミッションIDゲット
  /// </summary>
  // ------------------------------------------------------------
  public int GetCommonLimitedMissionId()
  {
    return (m_NowCommonLimitedMissionID);
  }

  /// <summary>
  /// 新しいシートのログインボーナス表示
  /// </summary>
  private void OpenNewLoginBonusWindow(System.Action callback)
  {
    LoginBonusWindow.OpenParameter customParam = new LoginBonusWindow.OpenParameter();
    customParam.BonusInfo = m_LoginBonusInfo;
    customParam.Contents  = m_LoginBonusContents;
    // NewSheet true marks this as the follow-up sheet, opened with its background flag true,
    // unlike the first dialog.
    customParam.NewSheet = true;
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);

    // コールバック
    MenuDialogManager.OnDialogClose endCallback = (arg) =>
    {

      // Invokes the caller's callback on close, which ends the caller's wait.
      if (callback != null)
      {
        callback();
      }
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.LoginBonus, endCallback, openParam, true);
  }

  /// <summary>
  /// 新しいシートのイベントログインボーナス表示
  /// </summary>
  private void OpenNewEventLoginBonusWindow(System.Action callback)
  {
    EventLoginBonusWindow.OpenParameter customParam = new EventLoginBonusWindow.OpenParameter();
    customParam.BonusInfo = m_LoginBonusInfo;
    customParam.Contents = m_LoginBonusContents;
    customParam.NewSheet = true;
    // Needs m_GetLoginBonusInfo to be non-null, which holds when reached from OpenEventLoginBonus.
    customParam.ColorId = m_GetLoginBonusInfo.color_id;
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(string.Empty, string.Empty, null, customParam, TextAnchor.UpperCenter);

    // コールバック
    MenuDialogManager.OnDialogClose endCallback = (arg) =>
    {

      if (callback != null)
      {
        callback();
      }
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.EventLoginBonus, endCallback, openParam, true);
  }

  /// <summary>
  /// お知らせ表示
  /// </summary>
  public IEnumerator OpenNews(bool dispBackground)
  {
    // チュートリアル中は即戻っていいよ。
    if (App.SingletonMonoBehaviour<TutorialManager>.Instance!=null && (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()))
    {
      yield break;
    }

    // Opens the news dialog with no parameters and waits until it closes; during a tutorial it
    // returns at once.
    bool isPlaying = true;

    // コールバック
    MenuDialogManager.OnDialogClose callback = (arg) =>
    {
      isPlaying = false;
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.News, callback, null, dispBackground);

    while (isPlaying == true)
    {
      yield return null;
    }
  }

  /// <summary>
  /// お得ボーナスお知らせ
  /// </summary>
  public IEnumerator OpenOtokuBonusNotice(bool dispBackground)
  {
    // チュートリアル中は即戻っていいよ。
    if (App.SingletonMonoBehaviour<TutorialManager>.Instance != null && (App.SingletonMonoBehaviour<TutorialManager>.Instance.IsNowEnableTutorial()))
    {
      yield break;
    }

    bool isPlaying = true;

    // システムダイアログ作成
    MenuDialogDecide.OpenParameter customParam = new MenuDialogDecide.OpenParameter();
    customParam.ButtonName = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1407003);
    string title = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1407001);
    string message = App.SingletonMonoBehaviour<MasterDataManager>.Instance.GetText(MasterDataManager.TextCategory.Home, 1407002);
    DialogParameter.OpenParameter openParam = new DialogParameter.OpenParameter(title, message, null, customParam, TextAnchor.UpperCenter);

    // コールバック
    MenuDialogManager.OnDialogClose endCallback = (arg) =>
    {
      // Any close marks the notice as read; only an Ok result then opens the diamond shop.
      isPlaying = false;

      App.SingletonMonoBehaviour<UserDataManager>.Instance.Profile.m_IsAlreadyReadOtokuBonusFlag = true;

      DialogParameter.CloseParameter closeParam = arg as DialogParameter.CloseParameter;
      if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Ok)
      {
        return;
      }
      GameMenuController.Instance.OpenGameMoneyShopWindow(ShopTopWindow.ShopSelect.Diamond);
    };

    MenuDialogManager.Instance.OpenDialog(MenuDialogId.SysDialogStart, endCallback, openParam, dispBackground);

    while (isPlaying == true)
    {
      yield return null;
    }

    yield return null;
  }
  
  // ------------------------------------------------------------
  /// <summary>
  /// 期間限定イベントいま動いているか
  /// </summary>
  // ------------------------------------------------------------
  public bool GetIsNowLimitedEventOpen()
  {
    return m_IsNowLimitedEventOpen;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// 期間限定イベントいま動いているかを保存する
  /// </summary>
  // ------------------------------------------------------------
  public void SetIsNowLimitedEventOpen( bool state )
  {
    m_IsNowLimitedEventOpen = state;
  }

  /// <summary>
  /// 管理ステータスを初期化
  /// </summary>
  public void NotificationStatusClear()
  {
    // Clears exactly nine entries, matching the array's initial size.
    for(int i=0; i<9; i++){
      m_NotificationFlag[i] = 0;
    }
  }

  /// <summary>
  /// 該当メニューに通知が届いてるかどうか
  /// </summary>
  public bool IsNotificationStatus(MenuDefs.GlobalMenuType type)
  {
    // GlobalMenuType indexes the array, and any positive count means a notification is pending.
    return m_NotificationFlag[(int)type] > 0;
  }
  /// <summary>
  /// 初回情報をまだ表示していないか
  /// </summary>
  /// <param name="type"></param>
  /// <returns></returns>
  public bool IsFirstInfoStatus(MenuDefs.FirstInfoType type)
  {
    // enum拡張に対応して配列要素数を拡張する
    if((int)type >= m_FirstInfoFlag.Length){
      // If a loaded array is shorter than the enum needs, it is rebuilt with 14 entries: old
      // values are copied and the rest set to false.
      bool[] temp = m_FirstInfoFlag.Clone() as bool[];
      // 要素を作り直し
      m_FirstInfoFlag = new bool[14];
      for(int i=0; i<m_FirstInfoFlag.Length; i++){
        // 要素足りないときはfalseを突っ込む
        if(i >= temp.Length){
          m_FirstInfoFlag[i] = false;
        }else{
          m_FirstInfoFlag[i] = temp[i];
        }
      }
    }
    // Returns true while the flag is false, that is, while the info has not been shown.
    return !m_FirstInfoFlag[(int)type];
  }

  // ------------------------------------------------------------
  /// <summary>
  /// ローテーション用バナー情報を”常時保有リスト”にセットする
  /// </summary>
  // ------------------------------------------------------------
  public void SetupRotationBannerList( List<NWBannerGet.BannerInfo> bannerList)
  {
    // Copies the entries into the private list, so later changes to the passed list do not affect
    // it.
    m_RotationBannerSavedList.Clear();
    m_RotationBannerSavedList.AddRange(bannerList);
  }

  // ------------------------------------------------------------
  /// <summary>
  /// ローテーション用バナー保存情報のリストから、該当するindexのバナー情報のポインタを取得する
  /// </summary>
  // ------------------------------------------------------------
  public NWBannerGet.BannerInfo GetRotationBannerInfo(int index)
  {
    // An index at or beyond Count returns null.
    if (index >= m_RotationBannerSavedList.Count)
    {
      return null;
    }

    return m_RotationBannerSavedList[index];
  }


  // ------------------------------------------------------------
  /// <summary>
  /// ローテーション用バナー保存情報のリストを取得する
  /// </summary>
  // ------------------------------------------------------------
  public List<NWBannerGet.BannerInfo> GetRotationBannerList()
  {
    // An empty list is returned as null, so callers must check for null rather than for Count.
    if (m_RotationBannerSavedList == null || m_RotationBannerSavedList.Count <= 0)
    {
      return null;
    }

    return m_RotationBannerSavedList;
  }

  #region マルチ関連のやり取り用値
  // ------------------------------------------------------------
  /// <summary>
  /// NowMultiのデータ作成
  /// </summary>
  // ------------------------------------------------------------
  public void SetNowCheckPointNumber( int number )
  {
    m_NowCheckPointOpenNumber = number;
  }

  // ------------------------------------------------------------
  /// <summary>
  /// NowMultiのデータ取得
  /// </summary>
  // ------------------------------------------------------------
  public int GetNowCheckPointNumber()
  {
      return m_NowCheckPointOpenNumber;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// NowMultiのデータ作成
  /// </summary>
  // ------------------------------------------------------------
  public void SetNowCheckPointLaps( int lap )
  {
      m_NowCheckPointLaps = lap;
  }
  // ------------------------------------------------------------
  /// <summary>
  /// NowMultiのデータ取得
  /// </summary>
  // ------------------------------------------------------------
  public int GetNowCheckPointLaps()
  {
      return m_NowCheckPointLaps;
  }
  /// <summary>
  /// マルチ合計値セット
  /// </summary>
  public void SetNowCheckPointDelivery(int id,int solo,int all)
  {
      //出現箇所が一つの為、手入力
      id = 0;
      // The passed id is overwritten with 0, so the dictionary holds at most one entry.
      if (m_CheckPointDeliveryInfo.ContainsKey(id))
      {
          //更新
          m_CheckPointDeliveryInfo[id].Solo = solo;
          m_CheckPointDeliveryInfo[id].All = all;
      }
      else
      {
          //追加
          m_CheckPointDeliveryInfo.Add(id, new CPDeliveryData(id,all,solo));
      }
  }
  /// <summary>
  /// 増減をセット
  /// </summary>
  /// <param name="id"></param>
  /// <param name="additional"></param>
  public void AddNowCheckPointDelivery(int id, int additional)
  {
      //出現個所が一つなので手入力
      id = 0;
      // Adds the same change to the solo and overall totals and floors each at 0: solo 3 and all
      // 10 with -5 give 0 and 5.
      if (m_CheckPointDeliveryInfo.ContainsKey(id))
      {
          //更新
         m_CheckPointDeliveryInfo[id].Solo += additional;
         m_CheckPointDeliveryInfo[id].All += additional;
         if(m_CheckPointDeliveryInfo[id].Solo < 0)
         {
             m_CheckPointDeliveryInfo[id].Solo = 0;
         }
         if(m_CheckPointDeliveryInfo[id].All < 0)
         {
             m_CheckPointDeliveryInfo[id].All = 0;
         }
      }
      else
      {
          //追加
          //マイナスはダメ
          if(additional < 0)additional = 0;
          // A new entry starts both totals at the change, floored at 0.
          m_CheckPointDeliveryInfo.Add(id, new CPDeliveryData(id, additional, additional));
      }
  }
  /// <summary>
  /// 進捗取得
  /// </summary>
  /// <param name="id"></param>
  /// <param name="solo"></param>
  /// <param name="all"></param>
  /// <returns></returns>
  public bool GetNowCheckPointDelivery(int id, out int solo, out int all)
  {
      if (m_CheckPointDeliveryInfo.Count > 0)
      {
          // The id argument is ignored and the single entry's totals are returned.
          CPDeliveryData data = m_CheckPointDeliveryInfo.First().Value;
          solo = data.Solo;
          all = data.All;
          return true;
      }
      else
      {
          solo = all = 0;
          return false;
      }

  }
  #endregion

  public void SetIsRanking(bool ranking)
  {
      m_OpenRanking = ranking;
  }
  public bool GetIsRanking()
  {
      return m_OpenRanking;
  }

  public void SetNowEventRank(int rank)
  {
      m_NowEventRanking = rank;
  }
  public int GetNowEventRank()
  {
      return (m_NowEventRanking);
  }

  public void SetEventTeamIcon(string teamText)
  {
      m_EventTeamIconName = teamText;
  }
  public string GetEventTeamIcon()
  {
      return (m_EventTeamIconName);
  }

  public void SetTeamIconActive(bool active)
  {
      m_EventTeamIconDisp = active;
  }

  public bool GetTeamIconActive()
  {
      return(m_EventTeamIconDisp);
  }
  public void SetNowEventDetailID(int id)
  {
      m_NowEventDetailID = id;
  }

  public int GetNowEventDetailID()
  {
      return (m_NowEventDetailID);
  }

  /// <summary>
  /// IDが既に追加済みかどうか
  /// </summary>
  /// <param name="worldId"></param>
  public bool IsSelectableWorld(int worldId)
  {
      if (m_SelectableWorld.Contains(worldId))
      {
          return true;
      }
      else
      {
          return false;
      }
  }
  public bool IsSelectableOtherWorld()
  {
      // True when any selectable world differs from m_PlayWorld.
      int[] worlds = m_SelectableWorld.ToArray();
      int[] otherWorlds = worlds.Where(item => item != m_PlayWorld).ToArray();
      if (otherWorlds.Length > 0) return true;

      return false;
  }

  /// <summary>
  /// 移動可能ワールドID
  /// </summary>
  /// <param name="worldId"></param>
  public void AddSelectableWorld(int worldId)
  {
      //既に存在しているかどうか
      if (m_SelectableWorld.Contains(worldId) == true)
      {
          //存在しているので無視
          return;
      }
      //移動可能に追加
      m_SelectableWorld.Add(worldId);
  }
  /// <summary>
  /// 移動可能ワールドIDをセット
  /// </summary>
  /// <param name="worldIds"></param>
  public void SetSelectableWorlds(int[] worldIds)
  {
      // Replaces the whole list; duplicates in worldIds collapse through AddSelectableWorld.
      m_SelectableWorld.Clear();
      for (int i = 0; i < worldIds.Length; i++)
      {
          AddSelectableWorld(worldIds[i]);
      }
  }
}
