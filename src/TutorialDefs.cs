/// <summary>
/// チュートリアル用定数
/// </summary>
public class TutorialDefs
{
    /// <summary>
    /// チュートリアル開始時のタイミングサンプル
    /// </summary>
    public enum TimingType
    {
        Non,                // 何もなし
        TurnStart,          // チュートリアル開始時
        BeforeShotDice,     // サイコロを振る直前
        SelectGrid,         // マスが選択された時
        EndArrived,         // マス移動が終わった時
        OpenMissionWindow,  // お仕事画面が開かれた時
        CloseMissionWindow, // お仕事画面が閉じられた時
        OpenCityWindow,     // 都市画面が開かれた時
        CloseCityWindow,    // 都市画面が閉じられた時
        ChangeDecoPhase,    // デコレーションフェーズになった時
        ChangeBoardPhase,   // ボードフェーズになった時
        AddHappyPoint,      // 幸せの種を購入した場合
        DecideDice,         // サイコロの目が確定した時
        AfterBuyDeco,       // デコ建物と取引をした時(幾ら使ったかも）
        VerifyBuy,          // 購入時の確認ウィンドウが開かれた時
        CloseExpUpWindow,   // レベルUP画面が閉じられた時
        OpenDecoList,       // 建物ショップが開かれた時
        SelectDeco,         // 建物を選択した時
        BuildDeco,          // 実際に建物を配置した時
        EndTurn,            // 指定したターン数経過した時
        LilizabethCheck,    // リリザベスが出現する判定をする時
        LilizabethAppear,   // リリザベスが入って来る時
        LilizabethReturn,   // リリザベスが立ち去る時
        UseItem,            // ボードアイテムを使用した時
        OpenItemList,       // ボードアイテムのリストが開かれた時
        CloseItemList,      // ボードアイテムのリストが閉じられた時
        OpenRewardWindow,   // ゴール報酬ウィンドウが開かれた時（リリザベス使用時のみ対象）
        OnPetitGrid,        // プチチャレンジマス
        OnBlueGrid,         // 青マス
        OnBlueRouletteWindow, // 青マスのルーレットが開かれた時
    }

    /// <summary>
    /// 終了条件
    /// </summary>
    public enum TapTiming
    {
        /// <summary>
        /// Set to -1 so that a missing master value can be told apart from Non (0).
        /// </summary>
        NotWorked = -1,     // マスタで設定なしの時

        Non,                // 終了タイミング未設定
        ShotDice,           // サイコロを振ったら終了
        SelectGrid,         // 指定マスをタップしたら終了
        SelectShopItem,     // 指定のアイテムがタップされたら終了
        TapMissionWindow,   // お仕事アイコンをタップしたら終了
        TapCityGrid,        // 指定都市をタップした時
        TapVerifyBuy,       // 購入確認
        ChangeToDecoPhase,  // デコフェーズに遷移した
        ChangeToBoardPhase, // ボードフェーズに遷移した
        TapOpenDecoList,    // デコレーション開始
        OpenItemList,       // アイテムボードを開く
        TapLayoutBuild,     // ドラッグ作業完了
        TapClearMission,    // お仕事を達成したら終了
        TapGlobalMenu,      // 共通メニュー
        TapGachaMenu,       // うわさ話窓
        TapGachaPlayTicket1,// 1枚使用ボタン
        TapGachaPlayTicketYes,// はい
        TapReportWindow,    // 神様報告書
        TapReportWindowOk,  // おっけ
        TapDecoItemFirst,   // 店アイテム一番目
        TapBoardItemFirst,  // ボードアイテム一番目
        TapBoardItemUseYes, // ボードアイテムの使用確認ウィンドウの「はい」を選択時
        TapMissionListen,   // 依頼画面の聞き込みを押されたら終了
        TapBlueRouletteStop,// ルーレットが止まったら終了
        DoAnything,         // どのタップでも終了
    }

    /// <summary>
    /// メッセージを表示するタイミング
    /// </summary>
    public enum PlayType
    {
        Message,        // メッセージを表示しタップ待ち
        Filter,         // フィルタをかけ、指定の場所だけを触れる状態にする
        FirstCheck,     // 特定条件で分岐
        Lilizabeth,     // リリザベス再生
        Dummy,          // ダミー
        Dialog = Message,
    }

    /// <summary>
    /// 使える操作
    /// </summary>
    public enum Option
    {
        /// <summary>
        /// Only Non has an explicit value, so the others follow from 1 in the order listed and must
        /// not be reordered.
        /// </summary>
        Non = 0,
        CloseCityWindow,    //都市ウィンドウを閉じさせる
        CloseMissionWindow, //依頼ウィンドウを閉じさせる
        OffCharacter,       //キャラクターを消す
        CloseGachaWindow,   //噂話を閉じさせる
        OpenDecoListWindow, //建物ショップを開ける
    }

    /// <summary>
    /// 終了条件の時に表示するマーカーの表示位置
    /// </summary>
    public enum TapIconPosType
    {
        Message,    // メッセージウィンドウ方向
        DiceRoll,   // サイコロを振る出っ張り方向
    }

    /// <summary>
    /// 終了条件の時に表示するマーカー種別
    /// </summary>
    public enum TapIconType
    {
        FingerUp,
        FingerLeft,
        FingerDown,
        FingerRight
    }

    /// <summary>
    /// チュートリアルの終了時に使用する定数
    /// </summary>
    public const int TutorialEndNo = 1000;

    /// <summary>
    /// チュートリアルを押させる領域のサイズ定義
    /// </summary>
    public enum TapAreaSize
    {
        None,
        Normal,     // 通常
        Header,     // ヘッダー付き
        Footer,     // フッター付き
        Central,    // 中央メッセージウィンドウ（中央寄せ）
        Reward,     // 報酬ウィンドウ
    }

    /// <summary>
    /// チュートリアル用の説明の表示場所定義
    /// </summary>
    public enum TutorialType
    {
        FirstPlay,  // 最初のチュートリアル
        MidPlay,     // 途中のチュートリアル
    }
}
