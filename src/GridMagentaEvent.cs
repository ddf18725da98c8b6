/*
 * Plain magenta tile: each of its pass, touch, trap and NPC handlers only waits one frame and does
 * nothing else, so passing or touching it triggers no effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// グリッドマゼンタイベントクラス.
/// </summary>
public class GridMagentaEvent : GridEvent
{
	public GridMagentaEvent()
	{ }

	public override void Initialize(MasterData.MasterMapGridData gridData)
	{
		base.Initialize(gridData);
	}

	/// <summary>
	/// マス通過時の処理.
	/// </summary>
	public override IEnumerator Execute()
	{
		yield return null;
	}

	/// <summary>
	/// マスタッチ時の処理.
	/// </summary>
	public override IEnumerator ExecuteTouch(bool isNowStop, float tapInterval)
	{
		yield return null;
	}

	public override IEnumerator ExecuteTrap()
	{
		yield return null;
	}

	public override IEnumerator ExecuteNPC(CharacterPieceBase charcterPiece)
	{
		yield return null;
	}
}
