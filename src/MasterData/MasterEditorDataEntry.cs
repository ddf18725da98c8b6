namespace MasterData
{
    /// <summary>
    /// チュートリアルのマスデータ
    /// </summary>
    [System.Serializable]
    public class MasterTutorialData
    {
        public int Id;                      // ID
        public int MessageDataID;           // 本文テーブル(テーブルデータID) メッセージの本文
        public TutorialDefs.PlayType PlayType;  // 再生タイプ 可変
        public TutorialDefs.TutorialType TutorialType;  // 途中断をさせるかどうか
        public int NextMasterID;            // 次の実行ID
        public bool IsSavePoint;            // セーブポイントにするか
        public int ServerPlayNumber;        // サーバへ送るチュートリアル再生番号
        public int PlayNumber;              // ユーザーデータ内のやることリスト参照番号
        public TutorialDefs.TimingType Timing; // 実行タイミング
        /// <summary>
        /// Fixed dice roll value that this tutorial step uses.
        /// </summary>
        public int DiceRollValue;           // ダイスの出目固定
        public float DelayTime;             // 遅延時間
        public TutorialDefs.Option Option;  // オプション
    }

    /// <summary>
    /// チュートリアルを前へ進めるタップ操作説明用テーブル
    /// </summary>
    [System.Serializable]
    public class MasterTutorialTapData
    {
        public int Id;                  // ID
        public int FilterId;            // フィルターID
        public string TargetCameraName; // 対象UI・オブジェクトのCameraの名前
        public string TargetObjectName; // UI・オブジェクト名
        public int TargetGridX;         // キャラ移動先
        public int TargetGridY;         // キャラ移動先
        public bool DispOnMap;          // 丸を出すかどうか

        public TutorialDefs.TapIconType TapIconType;    // 表示するマーカーの種類
        public TutorialDefs.TapTiming EndTiming;        // 終了条件
        public TutorialDefs.TapAreaSize TapAreaSize;    // タップするエリアのサイズ
    }

    /// <summary>
    /// ランダムネーム（姓、名、真名）格納クラス
    /// </summary>
    [System.Serializable]
    public class MasterUserNameData
    {
        /// <summary>
        /// 開放名のID
        /// </summary>
        public int Id;

        /// <summary>
        /// 苗字
        /// </summary>
        public string FirstName;

        /// <summary>
        /// 名前
        /// </summary>
        public string SecondName;

        /// <summary>
        /// 名前
        /// </summary>
        public string ThridName;
    }

    [System.Serializable]
    public class MasterWorldData
    {
        /// <summary>
        /// ワールドデータのID
        /// </summary>
        public int Id;

        /// <summary>
        /// ソート用の数値
        /// </summary>
        public int SortId;

        /// <summary>
        /// ワールド名
        /// </summary>
        public int NameId;

        /// <summary>
        /// 指定できるマスの状態を格納するファイル
        /// </summary>
        public string GridFileName;

        // 地形ファイル
        public string TerrainFileName;

        /// <summary>
        /// 地方の数
        /// </summary>
        public int RegionNum;

        /// <summary>
        /// 初期位置
        /// </summary>
        public int DefaultPos;

        /// <summary>
        /// リリザベス出現判定の許可
        /// </summary>
        public bool IsEnableLilizabeth;

        /// <summary>
        /// 複数ゴール報酬判定の許可
        /// </summary>
        public bool IsEnableMultiGoal;

        /// <summary>
        /// ワープチケットを使えるかどうか
        /// </summary>
        public bool IsEnableWarpTicket;

        /// <summary>
        /// 開放時間
        /// </summary>
        public string OpenTime;

        /// <summary>
        /// 解放終了時間
        /// </summary>
        public string CloseTime;

        /// <summary>
        /// 選択できるかどうか
        /// </summary>
        public bool CanSelect;
    }
}
