/// <summary>
/// リソースのカテゴリ. ResourceManager keeps one asset-bundle list per value below Unknown (Unknown
/// is the count and stays last); Unknown is looked up in the NONE slot.
/// </summary>
public enum ResourceCategory
{
	NONE,
	MasterData,
	MasterDataInMenu,
	MasterDataInGame,
	ObjectInGame,
	SoundData,
	Unknown,
}
