/*
 * Test honor entry whose id, name, description and reward ids all equal the given id; its category
 * is drawn from 0 to 5.
 */
using MasterData;

public class HonorItemData
{
	public MasterHonorData MasterData;

	public HonorItemData(int id, int status)
	{
		MasterData = new MasterHonorData();
		MasterData.Id = id;
		MasterData.NameId = id;
		MasterData.DescriptionId = id;
		MasterData.RewardId = id;
		MasterData.Status = status;
		//乱数でどのタブにでも出る
		MasterData.Category = UnityEngine.Random.Range(0, 6);
	}
}
