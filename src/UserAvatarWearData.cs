/*
 * Holds the master id of one equipped avatar item.
 */
using UnityEngine;

[System.Serializable]
public class UserAvatarWearData
{
	public int MasterId;							// 所持アイテムのマスターデータID
}
