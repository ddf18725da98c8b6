/// <summary>
/// These are board item IDs that match the master data keys. The numeric values are stored data, so
/// existing entries must never be renumbered.
/// </summary>
public class MasterBoarditemsDefine
{
	/// <summary>
	/// The IDs are grouped by hundreds. 1000xx are basic items, 1001xx are character and lucky
	/// effects, 1002xx are exchange and development items, and 1010xx are the overseas warps. The
	/// gaps between groups are deliberate.
	/// </summary>
	public enum ID {
		/// <summary>
		/// The fixed-face dice items run from 100011 to 100016, so the face equals the ID minus
		/// 100010. For example, 100014 - 100010 gives face 4.
		/// </summary>
		BOARDITEM_DICE_1 = 100011, //!!<[サイコロの出目を1にする]
		BOARDITEM_DICE_2 = 100012, //!!<[サイコロの出目を2にする]
		BOARDITEM_DICE_3 = 100013, //!!<[サイコロの出目を3にする]
		BOARDITEM_DICE_4 = 100014, //!!<[サイコロの出目を4にする]
		BOARDITEM_DICE_5 = 100015, //!!<[サイコロの出目を5にする]
		BOARDITEM_DICE_6 = 100016, //!!<[サイコロの出目を6にする]
		BOARDITEM_DICE_1_3 = 100017, //!!<[サイコロの出目を1から3にする]
		BOARDITEM_DICE_4_6 = 100018, //!!<[サイコロの出目を4から6にする]
		BOARDITEM_DICE_REPLAY = 100019, //!!<[遊び場で遊ぶ]
		BOARDITEM_DICE_DOUBLE = 100020, //!!<[2個のサイコロを1つにして3倍にする]
		BOARDITEM_BLOCK_RED = 100021, //!!<[泊まり(赤色の画像)]
		BOARDITEM_EFFECT_BLUE = 100022, //!!<[効果印(青色の画像)]
		BOARDITEM_BLOCK_LILIZABETH = 100023, //!!<[ブロック(パティスリーリリィベスの画像)]
		BOARDITEM_DICE_ADD_1 = 100024, //!!<[サイコロの出目に1を足す]
		BOARDITEM_DICE_ADD_2 = 100025, //!!<[サイコロの出目に2を足す]
		/// <summary>
		/// The random-warp IDs (100026 to 100033) and the chosen-warp IDs (100034 to 100041) list
		/// the regions in the same order. Each chosen warp is therefore its random warp plus 8,
		/// e.g. Kanto 100028 + 8 = 100036.
		/// </summary>
		BOARDITEM_WARP_RANDOM_HOKKAIDO = 100026, //!!<[北海道にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_TOHOKU = 100027, //!!<[東北にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_KANTO = 100028, //!!<[関東にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_CHUBU = 100029, //!!<[中部にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_KINKI = 100030, //!!<[近畿下にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_CHUGOKU = 100031, //!!<[中国にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_SHIKOKU = 100032, //!!<[四国にワープ(ランダム)]
		BOARDITEM_WARP_RANDOM_KYUSYU = 100033, //!!<[九州にワープ(ランダム)]
		BOARDITEM_WARP_HOKKAIDO = 100034, //!!<[北海道へワープ]
		BOARDITEM_WARP_TOHOKU = 100035, //!!<[東北へワープ]
		BOARDITEM_WARP_KANTO = 100036, //!!<[関東へワープ]
		BOARDITEM_WARP_CHUBU = 100037, //!!<[中部へワープ]
		BOARDITEM_WARP_KINKI = 100038, //!!<[近畿へワープ]
		BOARDITEM_WARP_CHUGOKU = 100039, //!!<[中国へワープ]
		BOARDITEM_WARP_SHIKOKU = 100040, //!!<[四国へワープ]
		BOARDITEM_WARP_KYUSYU = 100041, //!!<[九州へワープ]
		/// <summary>
		/// The IDs jump from 100041 to 100052 here. Values 100042 to 100051 are not defined in this
		/// enum.
		/// </summary>
		BOARDITEM_RESOURCE_AUTOHARVEST = 100052, //!!<[すべて収穫]
		BOARDITEM_RESOURCE_FULLRIPEN = 100053, //!!<[成長加速]
		BOARDITEM_RESOURCE_FULLRIPEN_CANDY = 100054, //!!<[キャンディー畑の成長加速]
		BOARDITEM_RESOURCE_FULLRIPEN_RAINBOW = 100055, //!!<[メルヘンガーデンの畑の成長加速]
		BOARDITEM_RESOURCE_FULLRIPEN_BALOON = 100056, //!!<[ベイビー公園の畑の成長加速]
		BOARDITEM_RESOURCE_FULLRIPEN_MARYLANDFLOWER = 100057, //!!<[青空平原の畑の成長加速]
		BOARDITEM_LILIZABETH_COIN_DOWN = 100100, //!!<[カフェリリィベス(コインDOWN)]
		BOARDITEM_LILIZABETH_DICE_1_3 = 100101, //!!<[パティスリーリリィベス(ダイス1~3になる)]
		BOARDITEM_LILIZABETH_ADD_RED = 100102, //!!<[パティスリーリリィベス(泊まりマスが増える(赤))]
		BOARDITEM_LILIZABETH_BLOCK_BLUE = 100103, //!!<[リリィベスハウス(効果印マスが増える(青))]
		BOARDITEM_LILIZABETH_BLOCK_SHOP = 100104, //!!<[RiliyRiliy(アイテム屋のマスが増える)]
		BOARDITEM_LILIZABETH_INFLATION_DECO = 100105, //!!<[カフェリリィベス(デコパーツインフレ)]
		BOARDITEM_LILIZABETH_BLOCK_ROOT = 100106, //!!<[ショボーン(ルートの選択肢増える)]
		BOARDITEM_LUCKY_BARGAIN = 100107, //!!<[開拓共通(10ターンの間、ボードの商品が半額)]
		BOARDITEM_LUCKY_REWARD_UP = 100108, //!!<[開拓共通(獲得できるコイン数、リンゴ数が1.5倍に)]
		BOARDITEM_LUCKY_JUST_STOP = 100109, //!!<[開拓共通(大当たり!すぐに泊まり効果が発生する)]
		BOARDITEM_LILIZABETH_APPLE_DOWN = 100110, //!!<[カフェリリィベス(リンゴ収穫可能)]
		BOARDITEM_LILIZABETH_HARVEST_LOST = 100111, //!!<[ハッピーリゾート(すべて収穫が失敗、おかわりできない)]
		BOARDITEM_LILIZABETH_GOAL_HIDDEN = 100112, //!!<[パティスリーリリィベス(ゴールが見えにくくなる(14枚))]
		BOARDITEM_LILIZABETH_ITEM_DISABLED = 100113, //!!<[RiliyRiliy(すべてのテナントが在庫切れ)]
		BOARDITEM_LILIZABETH_BLOCK_PETIT = 100114, //!!<[ショボーン(スターパティシセリー横浜ベイサイドに立ち寄る選択肢を作る)]
		BOARDITEM_LILIZABETH_CHOICES_HALF = 100115, //!!<[バウムロール(ターン数が倍になる)]
		BOARDITEM_LUCKY_ADD_BOARDITEM = 100116, //!!<[ラッキーイベント(ボードアイテムを1~2個獲得)]
		BOARDITEM_LUCKY_ADD_COIN = 100117, //!!<[ラッキーイベント(コインを獲得)]
		BOARDITEM_LUCKY_ADD_APPLE = 100118, //!!<[ラッキーイベント(リンゴを獲得)]
		BOARDITEM_LUCKY_ADD_CRYSTAL = 100119, //!!<[ラッキーイベント(水晶を1~2個獲得)]
		BOARDITEM_LUCKY_ADD_DICE = 100120, //!!<[ラッキーイベント(さいころ↓を獲得、貯蔵数が満タンの場合はボードを可能な限り勧める)]
		BOARDITEM_LUCKY_MOVE_NEAR_CITY = 100121, //!!<[ラッキーイベント(最寄の街に移動する)]
		BOARDITEM_LUCKY_MOVE_NIAR_SHOP = 100122, //!!<[ラッキーイベント(マシュマロングランドに移動する)]
		BOARDITEM_LUCKY_RETURN_LILIZABETH = 100123, //!!<[ラッキーイベント(リリィベスハウスに移動して、泊まり効果が発生する)]
		BOARDITEM_LUCKY_IMMEDIATELY_HARVEST = 100124, //!!<[ラッキーイベント(収穫時間が即時経過する)]
		BOARDITEM_LUCKY_RECOVERY_PETIT = 100125, //!!<[ラッキーイベント(リンゴの下に落ちているリンゴに1個回復する、リンゴが6個の場合はボードに戻る)]
		BOARDITEM_LUCKY_MOVE_10 = 100126, //!!<[ラッキーイベント(10マス分移動する、移動先がボードに戻る効果が発生した場合は半分の距離になる)]
		BOARDITEM_EXCHANGE_DICE = 100201, //!!<[交換所(さいころ(5)貯蔵+1)]
		BOARDITEM_EXCHANGE_WARP = 100202, //!!<[交換所(地域へ移動)]
		BOARDITEM_EXCHANGE_WARP_RANDOM = 100203, //!!<[交換所(地域ランダム移動)]
		BOARDITEM_DECO_REMOVE_AREA = 100204, //!!<[ジュエルガーデン(畑リセット)]
		BOARDITEM_DEVELOP_SICKLE = 100205, //!!<[草刈り]
		BOARDITEM_DEVELOP_SCOOP = 100206, //!!<[土整地]
		/// <summary>
		/// The random overseas warps (101001 to 101005) and the chosen overseas warps (101006 to
		/// 101010) share one region order, offset by 5.
		/// </summary>
		BOARDITEM_WARP_RANDOM_SHANDONG = 101001, //!!<[山東のマスへ移動する(ランダム)]
		BOARDITEM_WARP_RANDOM_JIANGSU = 101002, //!!<[江蘇のマスに移動する(ランダム)]
		BOARDITEM_WARP_RANDOM_SHANGHAI = 101003, //!!<[上海のマスに移動する(ランダム)]
		BOARDITEM_WARP_RANDOM_ZHEJIANG = 101004, //!!<[浙江のマスに移動する(ランダム)]
		BOARDITEM_WARP_RANDOM_FUJIAN = 101005, //!!<[福建のマスに移動する(ランダム)]
		BOARDITEM_WARP_SHANDONG = 101006, //!!<[山東のマスへ移動する(任意)]
		BOARDITEM_WARP_JIANGSU = 101007, //!!<[江蘇のマスに移動する(任意)]
		BOARDITEM_WARP_SHANGHAI = 101008, //!!<[上海のマスに移動する(任意)]
		BOARDITEM_WARP_ZHEJIANG = 101009, //!!<[浙江のマスに移動する(任意)]
		BOARDITEM_WARP_FUJIAN = 101010, //!!<[福建のマスに移動する(任意)]
		/// <summary>
		/// Names BoardItemManager uses for four of the Lilizabeth items above (its IsAddRedPanelItem,
		/// IsLoadClosedItem and IsHideGoalItem test the same numbers).
		/// </summary>
		BOARDITEM_ICE_MAKER = BOARDITEM_LILIZABETH_ADD_RED, //!!<[プチ赤]
		BOARDITEM_DEAD_END = BOARDITEM_LILIZABETH_BLOCK_ROOT, //!!<[道ふさぎ]
		BOARDITEM_MAGIC_CLOCK = BOARDITEM_LILIZABETH_GOAL_HIDDEN, //!!<[頭からゴール]
		BOARDITEM_HOOK = BOARDITEM_LILIZABETH_BLOCK_PETIT, //!!<[プチマゼンタ]
	};
}
