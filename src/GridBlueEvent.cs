using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドブルーイベントクラス.
/// The blue slot's reel and hit come from the server, as on the red tile, since the coins won must
/// be on the server's record when the turn end hands the coins back: only the slot it opens differs.
/// </summary>
public class GridBlueEvent : GridRedEvent
{
	protected override MenuDialogId SlotDialogId { get { return MenuDialogId.BlueSlot; } }
}
