/*
 * Declares handler interfaces for destination changes. Each extends IEventSystemHandler, so
 * ExecuteEvents can deliver the call to any component on a target object that implements it.
 */
using UnityEngine.EventSystems;

// 目的地の変化を知らせるイベント.

/// <summary>
/// 目的地が次の都市に替わった.
/// </summary>
public interface IRenewDistinationEvent : IEventSystemHandler
{
	/// <summary>
	/// Takes the city being replaced first, then its replacement.
	/// </summary>
	void OnRenewDistination(int removecity, int newCity);
}

/// <summary>
/// 共闘目的地が設定された.
/// </summary>
public interface ISetMultiDistinationEvent : IEventSystemHandler
{
	void OnSetMultiDistination();
}

/// <summary>
/// 共闘目的地が削除された.
/// </summary>
public interface IDeleteMultiDistinationEvent : IEventSystemHandler
{
	void OnDeleteMultiDistination();
}

/// <summary>
/// フレンドが共闘目的地に着いた.
/// </summary>
public interface IFriendArrivedMultiDistination : IEventSystemHandler
{
	void OnFriendArrivedMultiDist(CharacterPieceBase piece, App.Vector2i pos);
}
