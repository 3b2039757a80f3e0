/*
 * A floating on-screen joystick. A press inside the rect shows it with its base under the finger.
 * Dragging that pointer moves the stick and reports a scaled axis through onAxisChanged. Release
 * reports zero and lets LateUpdate fade it out. The visible flag and the stored pointerId let only
 * one press control it at a time.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class Joystick : UIBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
	[System.Serializable]
	public class AxisChangedEvent : UnityEngine.Events.UnityEvent<Vector2>
	{
		// empty
	}

	public RectTransform baseGraphic;
	public RectTransform stickGraphic;
	/// <summary>
	/// Maximum stick offset in local units; also the divisor that scales the output to unit length.
	/// </summary>
	public float radius;
	public float deadZone;
	public float fadePeriod;
	public AxisChangedEvent onAxisChanged;

	private int pointerId = -1;
	private Vector2 origin;
	private Vector2 axis;
	private bool visible;
	private RectTransform rectTransform;
	private CanvasGroup canvasGroup;

	protected override void Start()
	{
		base.Start();

		rectTransform = transform as RectTransform;
		canvasGroup = GetComponent<CanvasGroup>();
		canvasGroup.alpha = 0.0f;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		visible = false;
		onAxisChanged.Invoke(Vector2.zero);
		canvasGroup.alpha = 0.0f;
	}

	private void LateUpdate ()
	{
		if (!visible)
		{
			// Alpha drops by unscaledDeltaTime / fadePeriod per frame, so a full fade takes
			// fadePeriod seconds even when the game is paused.
			canvasGroup.alpha = Mathf.Max(
				canvasGroup.alpha - Time.unscaledDeltaTime / fadePeriod, 0.0f);
		}
	}

	private void UpdateGraphics()
	{
		baseGraphic.localPosition = origin;
		stickGraphic.localPosition = origin + axis;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (visible)
		{
			return;
		}
		if (!RectTransformUtility.RectangleContainsScreenPoint(rectTransform,
			eventData.position, eventData.pressEventCamera))
		{
			return;
		}

		pointerId = eventData.pointerId;
		visible = true;
		canvasGroup.alpha = 1.0f;

		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,
			eventData.position, eventData.pressEventCamera, out origin);
		axis = Vector2.zero;
		UpdateGraphics();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		if (pointerId != eventData.pointerId)
		{
			return;
		}

		visible = false;
		onAxisChanged.Invoke(Vector2.zero);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (pointerId != eventData.pointerId)
		{
			return;
		}

		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,
			eventData.position, eventData.pressEventCamera, out axis);

		axis -= origin;
		// Example: with radius 100 and deadZone 10, a drag offset of (120, 160) clamps to (60, 80)
		// and reports (0.6, 0.8), while an offset of (6, 8) has magnitude 10 and reports zero.
		axis = Vector2.ClampMagnitude(axis, radius);
		UpdateGraphics();

		Vector2 output = axis / radius;
		if (axis.magnitude <= deadZone)
		{
			output = Vector2.zero;
		}
		onAxisChanged.Invoke(output);
	}
}
