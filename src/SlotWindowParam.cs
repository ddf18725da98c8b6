/*
 * Arguments for SlotWindow: ReelInfo and HitKey, or a master SlotId.
 */
using MasterData;

public class SlotWindowParam
{
	public int SlotId = 1;

	public int HitKey = -1;

	public MasterRouletteData ReelInfo;
}
