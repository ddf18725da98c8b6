/*
 * Drives the decoration part of the game scene as a per-frame coroutine state machine.
 * ExecuteUpdater hides the dice once, then advances the state on each frame with NextState.
 * Because LayoutEnd loops back to Wait, End is reached only through SetState, and from then on
 * ExecuteSugorokuPart is called on every frame.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class GameDecoPartController : App.SingletonMonoBehaviour<GameDecoPartController>, IGameSceneTask {

	public enum State {
		Ready,
		Wait,

		LayoutStart,
		LayoutWait,
		LayoutEnd,

		End
	}

	private State m_State;

	////////////////////////////////////////////////////////
	// public functions
	////////////////////////////////////////////////////////

	public GameDecoPartController() {
	}

	protected override void OnAwake() {
		base.OnAwake();
	}

	public void Initialize() {
		m_State = State.Ready;
	}

	/// <summary>
	/// Hides the dice only if a BoardItemManager exists, then moves to Wait.
	/// </summary>
	private void Ready() {
		if (App.SingletonMonoBehaviour<BoardItemManager>.Instance != null)
			App.SingletonMonoBehaviour<BoardItemManager>.Instance.HideDice();

		m_State = State.Wait;
	}

	public IEnumerator ExecuteUpdater() {
		Ready();
		yield return null;

		while (true) {
			switch (m_State) {
			case State.Ready:
				NextState();
				break;

			case State.Wait:
				NextState();
				break;

			case State.LayoutStart:
				NextState();
				break;

			case State.LayoutWait:
				NextState();
				break;

			case State.LayoutEnd:
				NextState();
				break;

			case State.End:
				App.SingletonMonoBehaviour<GameSceneController>.Instance.ExecuteSugorokuPart();
				break;
			}

			yield return null;
		}
	}

	////////////////////////////////////////////////////////
	// event receivers
	////////////////////////////////////////////////////////

	public void SetState(State state) {
		m_State = state;
	}

	/// <summary>
	/// Wraps LayoutEnd back to Wait. State + 1 relies on the order in which the enum is declared.
	/// </summary>
	public void NextState() {
		if (m_State == State.LayoutEnd)
			SetState(State.Wait);
		else
			SetState(m_State + 1);
	}

	/// <summary>
	/// The deco cursor is reset whatever the result. A missing or non-Yes result then returns, and
	/// a Yes does nothing further.
	/// </summary>
	public void OnDialogClose(object result) {
		DialogParameter.CloseParameter closeParam = result as DialogParameter.CloseParameter;
		// カーソルを平時に戻す や
		App.SingletonMonoBehaviour<FieldMapController>.Instance.DeactivateDecoCursol();

		if (closeParam == null || closeParam.Result != DialogParameter.ResultType.Yes) {
			return;
		}
	}

}
