using System.Collections.Generic;
using UnityEngine.EventSystems;

// すごろくパートへ送るイベント. Sent with ExecuteEvents to the object that implements them.

/// <summary>
/// サイコロ操作の要求.
/// </summary>
public interface ISugorokuDiceRequestHandler : IEventSystemHandler
{
	void OnRoll();
	void OnShot();
	void OnCancel();
	void OnDestroyDice();
	void OnDrawOff();
	void OnDrawOn();
}

/// <summary>
/// サイコロが振られた.
/// </summary>
public interface ISugorokuDiceEventShot : IEventSystemHandler
{
	void OnShot();
}

/// <summary>
/// サイコロの目が決まった.
/// </summary>
public interface ISugorokuDiceEventDecide : IEventSystemHandler
{
	void OnDecide(List<int> values);
}

/// <summary>
/// 移動先のマスが選ばれた.
/// </summary>
public interface ISugorokuSelectGridHandler : IEventSystemHandler
{
	void OnSelectGrid(GridPanel panel, float tapInterval);
}

/// <summary>
/// マスがタップされた.
/// </summary>
public interface ISugorokuTapGridHandler : IEventSystemHandler
{
	void OnTapGrid(GridPanelButton panelButton, float tapInterval);
}

/// <summary>
/// チュートリアルで指定マス以外を消す.
/// </summary>
public interface ISugorokuLightOffGridForTutorial : IEventSystemHandler
{
	void OnLightOffGridForTutorial(App.Vector2i pos);
}

/// <summary>
/// 目的地シャッフル.
/// </summary>
public interface ISugorokuDistinationShuffle : IEventSystemHandler
{
	void OnDistinationShuffle();
}

/// <summary>
/// ターン終了.
/// </summary>
public interface ISugorokuPartTurnEnd : IEventSystemHandler
{
	void OnTurnEnd();
}

/// <summary>
/// エリア開放.
/// </summary>
public interface ISugorokuAreaOpenEvent : IEventSystemHandler
{
	void OnAreaOpen(int areaLevel, int[] newDist);
}

/// <summary>
/// ワールド変更.
/// </summary>
public interface ISugorokuWorldChangeEvent : IEventSystemHandler
{
	void OnWorldChange(int worldId);
}

/// <summary>
/// ボードアイテム使用.
/// </summary>
public interface ISugorokuSelectUseItemEvent : IEventSystemHandler
{
	void OnUseItem(MasterData.MasterBoardItemData itemData);
}

/// <summary>
/// ワープアイテム使用.
/// </summary>
public interface ISugorokuSelectUseWarpItemEvent : IEventSystemHandler
{
	void OnUseWarpItem(SelectCityData selectCityData);
}
