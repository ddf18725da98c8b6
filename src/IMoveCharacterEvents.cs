using UnityEngine.EventSystems;

// ターンごとに盤上の駒へ送る移動イベント.

/// <summary>
/// フレンドの移動開始.
/// </summary>
public interface IMoveFriendEvent : IEventSystemHandler
{
	void OnFriendMove();
}

/// <summary>
/// プレイヤーの移動が終わった(フレンドへ).
/// </summary>
public interface IMoveEndFriendEvent : IEventSystemHandler
{
	void OnFriendMoveEnd();
}

/// <summary>
/// NPCの移動開始.
/// </summary>
public interface IMoveNPCEvent : IEventSystemHandler
{
	void OnNPCMove();
}

/// <summary>
/// マップキャラクターの移動開始.
/// </summary>
public interface IMoveMapCharacterEvent : IEventSystemHandler
{
	void OnMapCharacterMove();
}

/// <summary>
/// 駅伝キャラクターの移動開始.
/// </summary>
public interface IMoveEkidenCharacterEvent : IEventSystemHandler
{
	void OnEkidenCharacterMove();
}
