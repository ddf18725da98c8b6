/*
 * Classifies board cell types and rotates link directions through extension methods, and declares
 * the serializable row classes for map grids, missions, levels, roulettes, shop items and text.
 * MasterMapGridData reads other tables on demand through the MasterDataManager and UserDataManager
 * singletons and falls back to 0 or null when a manager is absent or the lookup finds nothing.
 * MasterMissionData keeps its unlock window as strings and converts them to DateTime on every
 * read. MasterShopItemsData can be built from a network lineup entry, which casts numeric codes to
 * enums and pads the crystal list to four slots.
 */
namespace MasterData
{
    /// <summary>
    /// 盤面上のマスデータ取得拡張メソッド
    /// </summary>
    public static class GridTypeExtensions
    {
        /// <summary>
        /// True only for Sea, Ground, Coastline and Object; every other GridType, including the
        /// route and event types, gives false.
        /// </summary>
        public static bool IsField(this GridType _enum)
        {
            bool ret = false;

            switch (_enum)
            {
            case GridType.Sea:
            case GridType.Ground:
            case GridType.Coastline:
            case GridType.Object:
                ret = true;
                break;
            }

            return ret;
        }

        /// <summary>
        /// True only for Line and BranchLine; IsBranchRoute picks out the second of these, so any
        /// branch route also counts as a route.
        /// </summary>
        public static bool IsRoute(this GridType _enum)
        {
            bool ret = false;

            switch (_enum)
            {
            case GridType.Line:
            case GridType.BranchLine:
                ret = true;
                break;
            }

            return ret;
        }

        /// <summary>
        /// True only for BranchLine, which IsRoute also accepts, so the two never disagree.
        /// </summary>
        public static bool IsBranchRoute(this GridType _enum)
        {
            bool ret = false;

            switch (_enum)
            {
            case GridType.BranchLine:
                ret = true;
                break;
            }

            return ret;
        }

        /// <summary>
        /// True only for the eight listed types such as Station, Lucky and CheckPoint; route and
        /// field types return false at the first check, and Ads or any unlisted type falls through
        /// to false.
        /// </summary>
        public static bool IsEventGrid(this GridType _enum)
        {
            if (_enum.IsRoute() || _enum.IsField())
            {
                return false;
            }

            bool ret = false;

            switch (_enum)
            {
            case GridType.Station:
            case GridType.Red:
            case GridType.Blue:
            case GridType.Lucky:
            case GridType.Itemshop:
            case GridType.Magenta:
            case GridType.Petit:
            case GridType.CheckPoint:
                ret = true;
                break;
            }

            return ret;
        }

        /// <summary>
        /// Ads is not in the event list, so IsEventGrid returns false for it.
        /// </summary>
        public static bool IsAds(this GridType _enum)
        {
            if (_enum == GridType.Ads)
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// リンク方向データ取得拡張メソッド
    /// </summary>
    public static class LinkDirectionExtensions
    {
        /// <summary>
        /// 反対方向を取得
        /// </summary>
        /// <param name="_enum">基準となる方向</param>
        /// <returns></returns>
        public static LinkDirection ToReverse(this LinkDirection _enum)
        {
            // Treats directions as the values 0 to 3 arranged in a cycle; adding 2 modulo 4 moves
            // half way round, so 0 maps to 2 and 3 maps to 1.
            int value = (int)_enum;
            value = (value + 2) % 4;
            return (LinkDirection)value;
        }

        /// <summary>
        /// 左隣の方向を取得
        /// </summary>
        /// <param name="_enum">基準となる方向</param>
        /// <returns></returns>
        public static LinkDirection ToCrossLeft(this LinkDirection _enum)
        {
            int value = (int)_enum;
            int max = 4;
            // Adding max - 1 instead of subtracting 1 keeps the value non-negative before the
            // modulo: 0 becomes (0 + 3) % 4 = 3 rather than -1.
            value = (value + max - 1) % max;
            return (LinkDirection)value;
        }

        /// <summary>
        /// 右隣の方向を取得
        /// </summary>
        /// <param name="_enum">基準となる方向</param>
        /// <returns></returns>
        public static LinkDirection ToCrossRight(this LinkDirection _enum)
        {
            int value = (int)_enum;
            int max = 4;
            // Steps the other way round the cycle, wrapping 3 to 0, so ToCrossRight undoes
            // ToCrossLeft.
            value = (value + 1) % max;
            return (LinkDirection)value;
        }
    }

    /// <summary>
    /// マスリンクデータ格納用クラス
    /// </summary>
    [System.Serializable]
    public class MasterMapGridLinkData
    {
        /// <summary>
        /// Records which kind of cell a link points to and its index in a data array.
        /// </summary>
        public MasterMapGridLinkData(GridType _type, int _index)
        {
            this.Type = _type;
            this.Index = _index;
        }

        /// <summary>
        /// 盤面種別
        /// </summary>
        public GridType Type;

        /// <summary>
        /// データ配列Index
        /// </summary>
        public int Index;
    }

    /// <summary>
    /// マスデータ格納用クラス
    /// </summary>
    [System.Serializable]
    public class MasterMapGridData
    {
        /// <summary>
        /// Sets only the type and position; other fields keep their defaults, and Links starts as
        /// four null entries.
        /// </summary>
        public MasterMapGridData(GridType _type, int _x, int _y)
        {
            this.type = _type;
            this.pos.x = _x;
            this.pos.y = _y;
        }

        /// <summary>
        /// Returns the Price of the rank row matching FieldRank, or 0 when the master data manager
        /// does not exist yet or has no row for that rank.
        /// </summary>
        public int GetFieldPrice()
        {
            if (MasterDataManager.Instance != null)
            {
                MasterFieldRankData fieldRankData = MasterDataManager.Instance.GetFieldRankData(this.FieldRank);
                if (fieldRankData != null)
                {
                    return fieldRankData.Price;
                }
            }

            return 0;
        }

        /// <summary>
        /// Only Station cells have a city, and for them eventParamId is passed as the city id; any
        /// other type, or a missing manager, gives null.
        /// </summary>
        private MasterCityData GetCityData()
        {
            if (this.type != GridType.Station)
            {
                return null;
            }

            if (MasterDataManager.Instance == null)
            {
                return null;
            }

            return MasterDataManager.Instance.GetMasterCityData(this.eventParamId);
        }

        /// <summary>
        /// Only event grids, as decided by IsEventGrid, look up user progress; route, field and Ads
        /// cells return null, as does a call made before the user data manager exists. Otherwise
        /// the result is whatever FindRouteData returns for routeId.
        /// </summary>
        public UserBoardRouteData GetUserRouteData()
        {
            if (this.type.IsEventGrid() == false)
            {
                return null;
            }

            if (UserDataManager.Instance == null)
            {
                return null;
            }

			UserBoardRouteData routeData = UserDataManager.Instance.Board.FindRouteData(this.routeId);

            return routeData;
        }

        /// <summary>
        /// マスデータ
        /// </summary>
        public GridType type;

        /// <summary>
        /// ルートデータID
        /// </summary>
        public int routeId;

        /// <summary>
        /// エリアを区別するためのID
        /// </summary>
        public int eventParamId;

        /// <summary>
        /// エリアを区別するための値
        /// </summary>
        public int eventParamValue;

        /// <summary>
        /// 分岐の種別
        /// </summary>
        public CrossType crossType;

        // 開拓ランク
        public int FieldRank;

        /// <summary>
        /// 地域リージョン
        /// </summary>
        public AreaDefs.Region Region;

        /// <summary>
        /// マスリンク
        /// </summary>
        public MasterMapGridLinkData[] Links = new MasterMapGridLinkData[4];

        /// <summary>
        /// XY
        /// </summary>
        public App.Vector2i pos;

        /// <summary>
        /// 海路かどうか
        /// </summary>
        public bool IsSea;

        /// <summary>
        /// 店ボード移動のパラメータ
        /// </summary>
        public string parameter;
    }

    /// <summary>
    /// 解放条件格納用クラス
    /// </summary>
    [System.Serializable]
    public class UnlockData
    {
        /// <summary>
        /// 解放条件の種類
        /// </summary>
        public MissionDefs.UnlockType Type;

        /// <summary>
        /// 解放条件のテーブルマスターID
        /// </summary>
        public int TableId;

        /// <summary>
        /// 解放条件の値
        /// </summary>
        public int Value;
    }

    /// <summary>
    /// 報酬データ格納用クラス
    /// </summary>
    [System.Serializable]
    public class RewardData
    {
        /// <summary>
        /// 報酬の種類
        /// </summary>
        public GameDefs.RewardItemType Type;

        /// <summary>
        /// 報酬のテーブルID
        /// </summary>
        public int TableId;

        /// <summary>
        /// 報酬の値
        /// </summary>
        public int Value;
    }

    /// <summary>
    /// お仕事のマスデータ
    /// </summary>
    [System.Serializable]
    public class MasterMissionData
    {
        /// <summary>
        /// Sizes the three arrays from the MissionDefs constants; their elements start null because
        /// UnlockData and RewardData are classes.
        /// </summary>
        public MasterMissionData()
        {
            this.UnlockDataList = new UnlockData[MissionDefs.UnlockListNum];
            this.RewardOpenList = new RewardData[MissionDefs.RewardOpenListNum];
            this.RewardHideList = new RewardData[MissionDefs.RewardHideListNum];
        }

        /// <summary>
        /// Parses tick as an invariant-culture number of days and shifts the local Unix-epoch
        /// DateTime built below by (days - 25569) days, converted to seconds; tick "25570" yields
        /// one day after that epoch. A null or empty tick uses 0, giving a moment 25569 days before
        /// the epoch, and a non-numeric tick makes double.Parse throw FormatException.
        /// </summary>
        System.DateTime ConvDateTime(string tick)
        {
            double dtos = 0;

            if (string.IsNullOrEmpty(tick) == false)
            {
                dtos = double.Parse(tick, System.Globalization.CultureInfo.InvariantCulture);
            }

            System.DateTime dt = new System.DateTime(1970, 1, 1, 0, 0, 0,
                                                     System.DateTimeKind.Local);
            // double型のシリアル値から経過日数の時間を引いて変換
            dt = dt.AddSeconds((dtos - 25569) * 24 * 60 * 60);

            return dt;
        }

        /// <summary>
        /// 開放条件マスターID
        /// </summary>
        public int Id;

        /// <summary>
        /// カテゴリー
        /// </summary>
        public MissionDefs.Category Category;

        /// <summary>
        /// サブカテゴリー
        /// </summary>
        public MissionDefs.SubCategory SubCategory;

        /// <summary>
        /// 重要度
        /// </summary>
        public MissionDefs.Importance Importance;

        /// <summary>
        /// 発行するストーリーのID
        /// </summary>
        public int StoryId;

        /// <summary>
        /// 終了で進行するストーリーのID
        /// </summary>
        public int EndStoryId;

        /// <summary>
        /// キャラクターマスターテーブルへの参照ID
        /// </summary>
        public int CaractorId;

        /// <summary>
        /// お仕事条件対象のカテゴリマスターテーブルの種別
        /// </summary>
        public MissionDefs.TargetKind TargetKind;

        /// <summary>
        /// お仕事条件対象の格納テーブル
        /// </summary>
        public MissionDefs.ItemType TargetType;

        /// <summary>
        /// お仕事条件対象のテーブル参照ID 【TargetKind = 9の場合：はい】
        /// </summary>
        public int TargetTableId;

        /// <summary>
        /// 受けるお仕事が条件 【TargetKind = 9の場合：いいえ】
        /// </summary>
        public int TargetValue;

        /// <summary>
        /// お仕事条件の対象となる都市のワールドID
        /// </summary>
        public int TargetWorld;

        /// <summary>
        /// 毎日発生するお仕事かどうか
        /// </summary>
        public bool DailyMission;

        /// <summary>
        /// 解禁条件 解禁するレベルの最低値
        /// </summary>
        public int UnlockLevelMin;

        /// <summary>
        /// 解禁条件 解禁するレベルの最大値
        /// </summary>
        public int UnlockLevelMax;

        /// <summary>
        /// UnlockStartTime and UnlockEndTime reparse their strings through ConvDateTime on every
        /// read rather than storing a DateTime, and throw if a string is not numeric.
        /// </summary>
        public bool UnlockTimeUsed;
        public string UnlockTimeStart;
        public System.DateTime UnlockStartTime { get { return ConvDateTime(UnlockTimeStart); } }
        public string UnlockTimeFinish;
        public System.DateTime UnlockEndTime { get { return ConvDateTime(UnlockTimeFinish); } }

        /// <summary>
        /// 解禁条件
        /// </summary>
        public UnlockData[] UnlockDataList;

        /// <summary>
        /// 報酬 受けた経験値
        /// </summary>
        public int RewardExp;

        /// <summary>
        /// 報酬 ビジュアルキャラクターのマスターID
        /// </summary>
        public int AppearCharacter;

        /// <summary>
        /// 報酬 キャラの出現場所
        /// </summary>
        public int AppearCityID;

        /// <summary>
        /// 報酬
        /// </summary>
        public RewardData[] RewardOpenList;

        /// <summary>
        /// 報酬（秘匿）
        /// </summary>
        public RewardData[] RewardHideList;

        /// <summary>
        /// 出題間隔の種別
        /// </summary>
        public int SpanKind;

        /// <summary>
        /// 出題間隔 数値
        /// </summary>
        public int SpanNum;

        /// <summary>
        /// 出題間隔 判定の方法
        /// </summary>
        public MissionDefs.SpanMethodDefine SpanMethod;
    }

    /// <summary>
    /// プレイヤーレベルのマスデータ
    /// </summary>
    [System.Serializable]
    public class MasterPlayerLevelData
    {
        /// <summary>
        /// レベル
        /// </summary>
        public int Level = 1;

        /// <summary>
        /// 獲得経験値
        /// </summary>
        public int Exp;

        /// <summary>
        /// 最大体力
        /// </summary>
        public int Stamina;

        /// <summary>
        /// 所持可能なお仕事の数
        /// </summary>
        public int MissionMax;
    }

    /// <summary>
    /// ルーレットのマスデータ
    /// </summary>
    [System.Serializable]
    public class MasterRouletteData
    {
        /// <summary>
        /// ルーレット種類のマスターID
        /// </summary>
        public int Id;

        /// <summary>
        /// レア引きが当たる確率
        /// </summary>
        public float Rate;

        /// <summary>
        /// リールデータ
        /// </summary>
        public ReelElemData[] ReelElemList;

        /// <summary>
        /// One reel slot: Type tells which reward kind the Value counts.
        /// </summary>
        [System.Serializable]
        public class ReelElemData
        {
            /// <summary>
            /// インデックス
            /// </summary>
            public int Index;

            /// <summary>
            /// 報酬の数値
            /// </summary>
            public int Value;

            /// <summary>
            /// 種類
            /// </summary>
            public RouletteElemType Type;
        }

        /// <summary>
        /// Declared inside MasterRouletteData, so other code refers to it as
        /// MasterRouletteData.RouletteElemType.
        /// </summary>
        public enum RouletteElemType
        {
            Gold,       // ゴールド
            Apple,      // リンゴ
        }
    }

    /// <summary>
    /// ルーレットからもらえる女王のマスデータ
    /// </summary>
    [System.Serializable]
    public class MasterRouletteLilizabethData
    {
        public int Id;              // リリザベスID
        public int BoardItemId;     // ボードアイテムID
        public string TextureName;  // アイコンテクスチャ名
        public int ActiveRankMin;   // 出現ランク最小
        public int ActiveRankMax;   // 出現ランク最大
        public int ActiveEvent;     // 出現したグリッド
    }

    /// <summary>
    /// ショップにあるアイテムを格納するクラス
    /// </summary>
    [System.Serializable]
    public class MasterShopItemsData
    {
        /// <summary>
        /// Leaves NeedElemList null, unlike the lineup constructor, which always allocates four
        /// slots.
        /// </summary>
        public MasterShopItemsData() { }

        /// <summary>
        /// Converts a server lineup entry by casting its numeric codes straight to the enums, where
        /// an unknown code keeps its numeric value, then copies crystal needs into exactly four
        /// slots. With two listed crystals, slots 0 and 1 get their ids and counts while slots 2
        /// and 3 stay at Id 0 and Value 0; crystals past the fourth are dropped.
        /// </summary>
        public MasterShopItemsData(NWShopLineup.LineupInfo info)
        {
            this.Id = info.shop_item_id;
            this.Category = (CategoryType)info.category;
            this.PayType = (MenuDefs.PaymentType)info.pay_type;
            this.PayValue = info.pay_value;
            this.HaveExtraPrice = info.have_extra_price;
            this.PayTypeEx = (MenuDefs.PaymentType)info.pay_type_ex;
            this.PayValueEx = info.pay_value_ex;
            NeedElemList = new NeedElem[4];
            for(int i = 0; i < 4; ++i)
            {
                NeedElemList[i] = new NeedElem();
                // Every slot is created before this check, so a short list leaves zeroed entries
                // rather than nulls.
                if(i >= info.need_crystal_list.Length)
                {
                    continue;
                }
                NeedElemList[i].Id = info.need_crystal_list[i].crystal_id;
                NeedElemList[i].Value = info.need_crystal_list[i].crystal_num;
            }
        }

        /// <summary>
        /// アイテムの種類
        /// </summary>
        public enum CategoryType
        {
            Building,    // 建物
            Crystal,     // クリスタル
            BoardItem,   // チェスターアイテム
        }

        public int Id;                      // ID
        public CategoryType Category;       // カテゴリ
        public MenuDefs.PaymentType PayType; // 値段の種類
        public int PayValue;                // 値段
        public int HaveExtraPrice;          // 追加価格もつか
        public MenuDefs.PaymentType PayTypeEx; // 追加値段の種類
        public int PayValueEx;              // 追加値段
        public NeedElem[] NeedElemList;     // 交換材料リスト

        /// <summary>
        /// One exchange material, a crystal id and the count required; slots not filled from the
        /// lineup keep Id 0 and Value 0.
        /// </summary>
        [System.Serializable]
        public class NeedElem
        {
            public NeedElem()
            {
                Id = 0;
                Value = 0;
            }

            public int Id;          // 素材ID
            public int Value;       // 値
        }
    }

    /// <summary>
    /// 建物ショップ内にあるリストデータ
    /// </summary>
    [System.Serializable]
    public class MasterShopListData
    {
        public int Id;
        public MenuDefs.ShopType ShopType;
        public bool IsActive;
    }

    /// <summary>
    /// Id and display string pair; MasterTextDataEntry wraps a list of these.
    /// </summary>
    [System.Serializable]
    public class MasterTextData
    {
        public int Id;
        public string Text;
    }
}
