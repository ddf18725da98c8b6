// Stand-in for Unity's UnityEngine.EventSystems: event data, handler interfaces, ExecuteEvents, EventTrigger; no pointer is read.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnRectTransformDimensionsChange() { }
		protected virtual void OnBeforeTransformParentChanged() { }
		protected virtual void OnTransformParentChanged() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		public int pixelDragThreshold = 10;
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped, whereas Unity's event data keeps it and reads
		/// currentInputModule and selectedObject from it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public enum FramePressState { Pressed, Released, PressedAndReleased, NotChanged }

		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerEnter;
		public int pointerId;
		public Vector2 position;
		public Vector2 delta;
		public InputButton button;
	}

	public interface IEventSystemHandler { }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IInitializePotentialDragHandler : IEventSystemHandler { void OnInitializePotentialDrag(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

	public static class ExecuteEvents
	{
		public delegate void EventFunction<T1>(T1 handler, BaseEventData eventData);

		public static T ValidateEventData<T>(BaseEventData data) where T : class
		{
			if ((data as T) == null) throw new ArgumentException(String.Format("Invalid type: {0} passed to event expecting {1}", data.GetType(), typeof(T)));
			return data as T;
		}

		// Calls functor on every active and enabled component of target that implements T; true if there was one.
		public static bool Execute<T>(GameObject target, BaseEventData eventData, EventFunction<T> functor) where T : IEventSystemHandler
		{
			if (target == null) return false;
			bool handled = false;
			foreach (var c in target.GetComponents<Component>())
			{
				if (!(c is T)) continue;
				var b = c as Behaviour;
				if (b != null && !b.isActiveAndEnabled) continue;
				// A handler that throws stops the loop and the exception reaches the caller,
				// whereas Unity's ExecuteEvents logs it and goes on to the next handler.
				functor((T)(object)c, eventData);
				handled = true;
			}
			return handled;
		}

	}

	public enum EventTriggerType
	{
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
		Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
	}

	// Each handler call invokes the callbacks of the entries registered for that event type.
	public class EventTrigger : MonoBehaviour, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler,
		IPointerClickHandler, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, ISubmitHandler
	{
		[Serializable]
		public class TriggerEvent : UnityEvent<BaseEventData> { }

		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}

		[SerializeField]
		private List<Entry> m_Delegates;

		public List<Entry> triggers
		{
			get { if (m_Delegates == null) m_Delegates = new List<Entry>(); return m_Delegates; }
			set { m_Delegates = value; }
		}

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers.ToArray())
				if (entry.eventID == id && entry.callback != null) entry.callback.Invoke(eventData);
		}

		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnInitializePotentialDrag(PointerEventData eventData) { Execute(EventTriggerType.InitializePotentialDrag, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { Execute(EventTriggerType.Submit, eventData); }
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		protected EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }
		public virtual void UpdateModule() { }
		public abstract void Process();
	}

	// No pointer is read: the mouse state always reports the left button unchanged.
	public abstract class PointerInputModule : BaseInputModule
	{
		public class MouseButtonEventData
		{
			public PointerEventData.FramePressState buttonState = PointerEventData.FramePressState.NotChanged;
			public PointerEventData buttonData;
		}

		protected class ButtonState
		{
			public PointerEventData.InputButton button;
			public MouseButtonEventData eventData;
		}

		protected class MouseState
		{
			private readonly List<ButtonState> m_TrackedButtons = new List<ButtonState>();

			public ButtonState GetButtonState(PointerEventData.InputButton button)
			{
				var state = m_TrackedButtons.Find(b => b.button == button);
				if (state == null)
				{
					state = new ButtonState { button = button, eventData = new MouseButtonEventData() };
					m_TrackedButtons.Add(state);
				}
				return state;
			}
		}

		private MouseState m_MouseState;

		/// <summary>
		/// The button data is built once and the same objects come back on every call, with
		/// position and delta left at zero and no pointerEnter, whereas Unity refills them from
		/// input and a raycast on each call.
		/// </summary>
		protected virtual MouseState GetMousePointerEventData(int id)
		{
			if (m_MouseState == null)
			{
				m_MouseState = new MouseState();
				foreach (PointerEventData.InputButton b in Enum.GetValues(typeof(PointerEventData.InputButton)))
					m_MouseState.GetButtonState(b).eventData.buttonData = new PointerEventData(eventSystem) { button = b };
			}
			return m_MouseState;
		}
	}

	public class StandaloneInputModule : PointerInputModule
	{
		/// <summary>
		/// Does nothing on each call, so no pointer, drag or submit events are ever sent, whereas
		/// Unity's module sends them here from the input it reads.
		/// </summary>
		public override void Process() { }
	}

	public abstract class BaseRaycaster : UIBehaviour { }
}
