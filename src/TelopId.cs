/// <summary>
/// テロップID. TelopManager indexes its prefab list by this value (TelopManager.DestoryAll goes
/// through 0 to 14).
/// </summary>
public enum TelopId
{
	TargetCityChange,		// 目的地変更
	MultiTargetOccured,		// マルチ目的地発生
	MissionOccured,			// お仕事発生
	CheerText,				// 応援
}
