// Stand-in for the Unity engine: the UI parts, the pointer events and UnityEvent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
	}

	public class UnityEvent : UnityEventBase
	{
		private UnityAction calls;

		public void AddListener(UnityAction call)
		{
			calls += call;
		}

		public void Invoke()
		{
			calls?.Invoke();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		private UnityAction<T0> calls;

		public void AddListener(UnityAction<T0> call)
		{
			calls += call;
		}

		public void Invoke(T0 arg0)
		{
			calls?.Invoke(arg0);
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Start()
		{
		}

		protected virtual void OnDisable()
		{
		}
	}

	public class BaseEventData
	{
	}

	public class PointerEventData : BaseEventData
	{
		public int pointerId;
		public Vector2 position;
		public Vector2 delta;
		public Camera pressEventCamera;
		public bool dragging;
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IBeginDragHandler : IEventSystemHandler
	{
		void OnBeginDrag(PointerEventData eventData);
	}

	public interface IDragHandler : IEventSystemHandler
	{
		void OnDrag(PointerEventData eventData);
	}

	public interface IEndDragHandler : IEventSystemHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}

	public enum EventTriggerType
	{
		PointerDown,
		PointerUp,
		PointerClick,
		BeginDrag,
		Drag,
		EndDrag
	}

	/// <summary>
	/// Passes each pointer event to the entries that name it.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public class TriggerEvent : UnityEvent<BaseEventData>
		{
		}

		public class Entry
		{
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		private void Execute(EventTriggerType id, BaseEventData eventData)
		{
			foreach (var entry in triggers.Where(e => e.eventID == id).ToList())
			{
				entry.callback.Invoke(eventData);
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			Execute(EventTriggerType.PointerDown, eventData);
		}

		public void OnPointerUp(PointerEventData eventData)
		{
			Execute(EventTriggerType.PointerUp, eventData);
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			Execute(EventTriggerType.PointerClick, eventData);
		}

		public void OnBeginDrag(PointerEventData eventData)
		{
			Execute(EventTriggerType.BeginDrag, eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			Execute(EventTriggerType.Drag, eventData);
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			Execute(EventTriggerType.EndDrag, eventData);
		}
	}
}

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color color;
		public Vector2 uv0;

		public static readonly UIVertex simpleVert = new UIVertex { color = Color.white };
	}

	public class VertexHelper
	{
		internal readonly List<UIVertex> vertices = new List<UIVertex>();

		public void Clear()
		{
			vertices.Clear();
		}

		public void AddUIVertexQuad(UIVertex[] verts)
		{
			vertices.AddRange(verts);
		}
	}

	public interface ICanvasRaycastFilter
	{
		bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
	}

	public interface ILayoutGroup
	{
		void SetLayoutHorizontal();

		void SetLayoutVertical();
	}

	/// <summary>
	/// The canvas draws every live Graphic each frame and keeps the vertices it made.
	/// </summary>
	public abstract class Graphic : UIBehaviour
	{
		protected static readonly Texture s_WhiteTexture = new Texture();
		public Color color = Color.white;

		public UIVertex[] vertices { get; private set; }

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual Texture mainTexture
		{
			get { return s_WhiteTexture; }
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
			var rect = rectTransform.rect;
			// Unity's Graphic sets uv0 to the corners (0,0), (0,1), (1,1), (1,0); this stub leaves
			// every uv0 at zero. The corner order is the same.
			var quad = new[] { UIVertex.simpleVert, UIVertex.simpleVert, UIVertex.simpleVert, UIVertex.simpleVert };
			for (int i = 0; i < 4; i++)
			{
				quad[i].color = color;
				quad[i].position = new Vector2(i < 2 ? rect.x : rect.x + rect.width, i % 3 == 0 ? rect.y : rect.y + rect.height);
			}
			vh.Clear();
			vh.AddUIVertexQuad(quad);
		}

		internal void Draw()
		{
			var vh = new VertexHelper();
			OnPopulateMesh(vh);
			vertices = vh.vertices.ToArray();
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
	}

	public class Text : MaskableGraphic
	{
		public string text = "";
	}

	public class Mask : UIBehaviour
	{
	}

	public abstract class LayoutGroup : UIBehaviour, ILayoutGroup
	{
		public abstract void SetLayoutHorizontal();

		public abstract void SetLayoutVertical();
	}

	public class Button : UIBehaviour, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			// Unity's Button invokes only for the left button and only while active and
			// interactable; this stub invokes on every click.
			onClick.Invoke();
		}
	}

	/// <summary>
	/// Takes the value from where the finger is along its width.
	/// </summary>
	public class Slider : UIBehaviour, IPointerDownHandler, IDragHandler
	{
		public class SliderEvent : UnityEvent<float>
		{
		}

		public float minValue, maxValue = 1.0f;
		public SliderEvent onValueChanged = new SliderEvent();
		private float current;

		public float value
		{
			get { return current; }
			set
			{
				value = Mathf.Clamp(value, minValue, maxValue);
				if (value != current)
				{
					current = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void OnPointerDown(PointerEventData eventData)
		{
			OnDrag(eventData);
		}

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 point;
			var rect = transform as RectTransform;
			// Unity's Slider maps the point across its handle or fill area using the event's
			// pressEventCamera and honours interactable and wholeNumbers. This stub uses its own
			// rect, passes no camera and makes none of those checks.
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, null, out point);
			value = minValue + (maxValue - minValue) * Mathf.Clamp01(point.x / rect.rect.width + 0.5f);
		}
	}

	/// <summary>
	/// A drag moves the content by the finger's move; there is no inertia, so velocity stays as set.
	/// </summary>
	public class ScrollRect : UIBehaviour, IDragHandler
	{
		public RectTransform content;
		public Vector2 velocity;

		public void OnDrag(PointerEventData eventData)
		{
			Vector2 now, before;
			var rect = transform as RectTransform;
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position, null, out now);
			RectTransformUtility.ScreenPointToLocalPointInRectangle(rect, eventData.position - eventData.delta, null, out before);
			// Unity's ScrollRect, with its default Elastic movement, pulls the content back inside
			// the viewport; here the content moves without any bound.
			content.anchoredPosition += now - before;
		}
	}
}
