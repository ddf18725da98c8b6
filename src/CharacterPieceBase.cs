using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 盤上の駒の基底クラス.
/// A piece stands on one grid square (Position) and walks a route square by square; the
/// subclass decides what happens along the way and must call OnMoveEnd when its move is over.
/// </summary>
public abstract class CharacterPieceBase : MonoBehaviour
{
	/// <summary>
	/// 駒の種類.
	/// </summary>
	public enum Type
	{
		MyPlayer,
		Friend,
		Lilizabeth,
		MapCharacter,
		EkidenCharacter,
	}

	/// <summary>
	/// モーションの種類. Master data (MasterCharacterMessageData) stores these as numbers, so
	/// new values go at the end.
	/// </summary>
	public enum MotionType
	{
		Idle = 0,
		Walk,
		Happy,
		Sad,
		Down,
		Up,
		HappyLoop,
		Corde01,
		Corde02,
		Corde03,
		DemoTalk1,
		DemoTalk2,
		DemoCry,
		DemoJoy,
		DemoWorry,
		DemoTerrible,
		DemoOops,
		DemoIdle,
		DemoHappy,
		DemoLaugh,
		DemoSad,
		DemoTut,
		DemoRegret,
		DemoPrease,
		DemoIdle2,
		DemoPicture,
		Laugh,
		FriendCross,
	}

	// 移動速度(ワールド単位/秒)
	[SerializeField]
	protected float m_MoveSpeed = 4.0f;

	// 体の高さの半分(カメラの注視点用)
	[SerializeField]
	private float m_HalfHeight = 0.5f;

	private Type m_CharacterType = Type.MyPlayer;

	private App.Vector2i m_Position = new App.Vector2i(0, 0);

	/// <summary>
	/// 移動終了時に呼ばれる(駒, 強制停止したか).
	/// </summary>
	public System.Action<CharacterPieceBase, bool> OnMoveEnd;

	/// <summary>
	/// 駒の種類.
	/// </summary>
	public Type CharacterType
	{
		get { return m_CharacterType; }
		protected set { m_CharacterType = value; }
	}

	/// <summary>
	/// 現在いるマス.
	/// </summary>
	public App.Vector2i Position
	{
		get { return m_Position; }
		set { m_Position = value; }
	}

	public float HalfHeight
	{
		get { return m_HalfHeight; }
	}

	/// <summary>
	/// 初期化(初期位置のマス, 見た目のプレハブ, 駒ごとの番号).
	/// </summary>
	public abstract void Initialize(GridPanel panel, UnityEngine.Object prefab, int priority);

	/// <summary>
	/// 経路を歩く.
	/// </summary>
	protected abstract IEnumerator PlayMoving(List<App.Vector2i> route, bool isForceStop);

	/// <summary>
	/// 向きの設定.
	/// </summary>
	protected abstract void DirectionSet(Vector2 direction);

	/// <summary>
	/// モーションの設定.
	/// </summary>
	protected abstract void MotionSet(MotionType motion);

	/// <summary>
	/// 外からモーションを変える.
	/// </summary>
	public void ChangeAnimation(MotionType motion)
	{
		MotionSet(motion);
	}

	/// <summary>
	/// 外から向きを変える.
	/// </summary>
	public void ChangeDirection(Vector2 direction)
	{
		DirectionSet(direction);
	}

	/// <summary>
	/// 今いるマス.
	/// </summary>
	public GridPanel GetGridPanel()
	{
		return FieldMapController.Instance.GetGrid(Position.x, Position.y);
	}

	/// <summary>
	/// 経路に沿った移動を開始する.
	/// </summary>
	public void GoToRoute(List<App.Vector2i> route, bool isForceStop = false)
	{
		StartCoroutine(PlayMoving(route, isForceStop));
	}

	/// <summary>
	/// 隣のマスへ1歩移動する. The piece faces and walks toward the square at speed world units per
	/// second, one step each frame; Position becomes the target once it arrives. Depth follows the
	/// screen height (z = y * 5) plus depthOffset.
	/// </summary>
	protected IEnumerator MovePosition(App.Vector2i target, float speed, float depthOffset = 0.0f)
	{
		Vector3 start = transform.localPosition;
		Vector3 goal = FieldMapController.Instance.GetWorldPosition(target.x, target.y);
		goal.z = goal.y * 5.0f + depthOffset;

		DirectionSet(goal - start);
		MotionSet(MotionType.Walk);

		float duration = Vector2.Distance(start, goal) / speed;
		float time = 0.0f;
		while (time < duration)
		{
			time += Time.deltaTime;
			transform.localPosition = Vector3.Lerp(start, goal, time / duration);
			yield return null;
		}

		transform.localPosition = goal;
		Position = target;
	}
}
