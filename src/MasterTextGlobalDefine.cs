/// <summary>
/// These are the IDs of shared UI text entries in master data.
/// </summary>
public class MasterTextGlobalDefine
{
	/// <summary>
	/// The IDs are grouped by range. 1 to 11 are symbols and toggles, 101 to 107 are dialog
	/// buttons, 1000xx are icons, 8000xx are app info, and 9000xx are support mail.
	/// </summary>
	public enum ID {
		Brackets = 1, //!!<[かっこ(前)]
		Parentheses = 2, //!!<[かっこ(後)]
		Plus = 3, //!!<[プラス]
		RightArrow = 4, //!!<[右矢印]
		Separator = 5, //!!<[中黒]
		Slash = 6, //!!<[スラッシュ]
		Percent = 7, //!!<[%]
		Multiply = 8, //!!<[乗算記号]
		Attenston = 9, //!!<[注意書き数字(※数字)]
		//!!<[======= UI ========]
		//!!<[決定ボタンなど汎用UIで使用する文字列]
		On = 10, //!!<[ON]
		/// <summary>
		/// On and Off stay at 10 and 11, below the 101-based button range.
		/// </summary>
		Off = 11, //!!<[OFF]
		Yes = 101, //!!<[はい]
		No = 102, //!!<[いいえ]
		Ok = 103, //!!<[OK]
		Cancel = 104, //!!<[Cancel]
		Close = 105, //!!<[とじる]
		Back = 106, //!!<[もどる]
		Next = 107, //!!<[つぎへ]
		//!!<[汎用]
		//!!<[アイコン定義]
		IconKityCoin = 100001, //!!<[キティーコインアイコン]
		/// <summary>
		/// Each icon ID is separate from the matching resource ID used elsewhere. The gaps between
		/// them are deliberate.
		/// </summary>
		IconApple = 100002, //!!<[リンゴアイコン]
		IconDiamond = 100003, //!!<[ダイアモンド(キラキラ)アイコン]
		IconRecoveryTicket = 100004, //!!<[回復チケットアイコン]
		IconDice = 100011, //!!<[サイコロアイコン]
		GachaTicket = 100051, //!!<[ガチャチケットアイコン]
		GachaPoint = 100061, //!!<[ガチャポイントアイコン]
		//!!<[Alert]
		//!!<[Support]
		Copyright = 800001, //!!<[コピーライト]
		AppTitle = 800002, //!!<[AppTitle]
		AppSubTitle = 800003, //!!<[AppSubTitle]
		SupportMailTitle = 900001, //!!<[サポートメール件名]
		SupportMailBody = 900002, //!!<[[買い]お問い合わせ内容です。 ]
		/// <summary>
		/// This entry is a format string with placeholders 0 to 10, so the caller must supply
		/// eleven arguments in order.
		/// </summary>
		SupportUserInfo = 900003, //!!<[[買い] (ユーザーＩＤ:{0}{1}OS:{2}{3}パーソナライズ　ID:{4}{5}アプリバージョン:{6}{7}サポートコードs_I:{8}{9}端末:{10})]
		SupportMailFooter = 900004, //!!<[[買い] カスタマーサポート　〇月〇日（〇曜日)応答（ 〇時〇分）  ]
		SupportMailAdress = 900005, //!!<[サポートメールアドレス]
	};
}
