namespace MasterData
{
    /// <summary>
    /// 盤面のマス種別.
    /// Field squares come first, then road squares, then event squares; Station to CheckPoint must
    /// stay contiguous (GridPanelButton loops over that range), and an event type's name is the
    /// middle of its event class name ("Grid" + type + "Event").
    /// </summary>
    public enum GridType
    {
        Invalid = 0,    // マス無し(リンク無しもこの値)

        // 地形
        Sea,            // 海
        Ground,         // 陸地(デコを置ける)
        Coastline,      // 海岸
        Object,         // 障害物(開発すると陸地扱い)

        // 道
        Line,           // 本路
        BranchLine,     // 分岐

        // イベント
        Station,        // 駅
        Red,            // 赤
        Blue,           // 青
        Lucky,          // ラッキー
        Itemshop,       // ショップ
        Magenta,        // 足し算(イベント終了)
        Petit,          // プチ
        CheckPoint,     // チェックポイント

        RecycleC,       // リサイクルショップ
        MapChange,      // マップ移動
        Ads,            // 広告モニター
    }

    /// <summary>
    /// 道の繋がり方. One bit per LinkDirection (1 &lt;&lt; (int)direction), so a square's value is
    /// the OR of the directions it links to.
    /// </summary>
    public enum CrossType
    {
        Up = 1,
        Right = 2,
        UpRight = 3,
        Down = 4,
        UpDown = 5,
        DownRight = 6,
        UpDownRight = 7,
        Left = 8,
        UpLeft = 9,
        LeftRight = 10,
        UpRightLeft = 11,
        DownLeft = 12,
        UpDownLeft = 13,
        DownRightLeft = 14,
        All = 15,
    }

    /// <summary>
    /// マスのリンク方向. Clockwise, numbered 0 to 3, as LinkDirectionExtensions requires; the value
    /// indexes MasterMapGridData.Links.
    /// </summary>
    public enum LinkDirection
    {
        Up = 0,
        Right = 1,
        Down = 2,
        Left = 3,
    }
}
