// Stand-in for Unity UI (uGUI): Text (the screen stand-in prints its changes), Image, Button, Slider,
// CanvasGroup, VerticalLayoutGroup/RectOffset, UnityEvent, and the EventSystems pointer interfaces.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		float a = 1f;
		public float alpha { get { return a; } set { a = value < 0 ? 0 : value > 1 ? 1 : value; } }
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public class RectOffset
	{
		public int left { get; set; }
		public int right { get; set; }
		public int top { get; set; }
		public int bottom { get; set; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal abstract UnityEventBase CloneRemapped(Dictionary<Object, Object> map);
	}

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (var c in calls.ToArray()) c(); }
		internal override UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
		{
			var e = (UnityEvent)MemberwiseClone();
			e.calls = calls.ConvertAll(c => (UnityAction)Cloner.RemapDelegate(c, map));
			return e;
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public virtual Color color { get; set; } = Color.white;
	}

	public sealed class Text : Graphic
	{
		string value = "";
		// The screen stand-in: a new value on an active object prints one line "Name: value".
		public string text
		{
			get { return value; }
			set
			{
				if (this.value == value) return;
				// A null is stored and read back as null here, while Unity's Text stores an empty
				// string instead.
				this.value = value;
				if (gameObject.activeInHierarchy) Engine.Print(name + ": " + (value ?? "").Replace("\r", "").Replace('\n', ' '));
			}
		}
	}

	public sealed class Image : Graphic
	{
		float fill = 1f;
		public Sprite sprite { get; set; }
		public float fillAmount { get { return fill; } set { fill = value < 0 ? 0 : value > 1 ? 1 : value; } }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public sealed class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

		// Clicks reach onClick only on an active, enabled, interactable button (a CanvasGroup above
		// can switch interaction off).
		public void OnPointerClick(PointerEventData eventData)
		{
			// eventData is not read, so a click with any pointer button counts here, while Unity's
			// Button answers only the left one.
			if (!isActiveAndEnabled || !interactable) return;
			foreach (var g in GetComponentsInParent<CanvasGroup>()) if (!g.interactable) return;
			onClick.Invoke();
		}
		T[] GetComponentsInParent<T>()
		{
			var list = new List<T>();
			for (Transform t = transform; t != null; t = t.parent) list.AddRange(t.gameObject.GetComponents<T>());
			return list.ToArray();
		}
	}

	public sealed class Slider : Selectable
	{
		float v;
		public float value { get { return v; } set { v = value < 0 ? 0 : value > 1 ? 1 : value; } }
	}

	public sealed class VerticalLayoutGroup : Behaviour
	{
		public RectOffset padding { get; set; } = new RectOffset();
	}
}

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	public class PointerEventData
	{
		public GameObject pointerDrag { get; set; }
	}
}
