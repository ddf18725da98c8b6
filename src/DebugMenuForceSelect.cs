/// <summary>
/// DebugMenu の強制設定画面: the event ids a debug run forces (Lilizabeth event, lucky card, lucky
/// card inside a Lilizabeth event), kept in the fields DebugMenu exposes.
/// </summary>
public partial class DebugMenu
{
	private void ForceSelectSetting()
	{
		Clear();

		TextPrint(1, 0, "強制設定");

		TextPrint(2, 2, "Lilizabeth");
		TextInput(11, 2, 7, m_LilizabethEventId.ToString(), s => { m_LilizabethEventId = int.Parse(s); });

		TextPrint(2, 3, "LuckyCard");
		TextInput(11, 3, 7, m_LuckyCardEventId.ToString(), s => { m_LuckyCardEventId = int.Parse(s); });

		TextPrint(2, 4, "LuckyCard(Lilizabeth)");
		TextInput(11, 4, 7, m_LuckyCardInLilizabethEventId.ToString(), s => { m_LuckyCardInLilizabethEventId = int.Parse(s); });

		TextLinkPrint(2, -2, "返回", () => { TopMenuSetting(); });
	}
}
