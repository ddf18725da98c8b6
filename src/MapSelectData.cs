/*
 * Carries one world's id, sort order and click callback for a map-selection cell; a null world
 * leaves both numbers at zero and no callback.
 */
using UnityEngine;
using System;

public class MapSelectData
{
	public int WorldID = 0;
	public int SortID = 0;
	public Action<object> ClickAction = null;

	public MapSelectData (MasterData.MasterWorldData data, Action<object> action)
	{
		WorldID = 0;
		SortID = 0;
		ClickAction = null;
		if (data == null) {
			return;
		}

		WorldID = data.Id;
		SortID = data.SortId;
		ClickAction = action;
	}
}
