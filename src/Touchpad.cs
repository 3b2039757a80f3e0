/*
 * Turns drags on a rect into movement deltas in the rect's local space, and taps into
 * onFingerTapEvent. Each pointer's first OnDrag after its drag begins is dropped through the
 * ignore set, so that delta is never reported.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(RectTransform))]
public class Touchpad : UIBehaviour, IBeginDragHandler, IDragHandler, IPointerClickHandler
{
	[System.Serializable]
	public class FingerMovedEvent : UnityEngine.Events.UnityEvent<Vector2>
	{
		// empty
	}

	public FingerMovedEvent onFingerMovedEvent;
	public UnityEngine.Events.UnityEvent onFingerTapEvent;

	private HashSet<int> ignore = new HashSet<int>();
	private RectTransform rectTransform;

	protected override void Start()
	{
		base.Start();
		rectTransform = transform as RectTransform;
	}

	/// <summary>
	/// Takes BaseEventData so it can be hooked to generic event callbacks; data that is not pointer
	/// data casts to null.
	/// </summary>
	public void BeginDrag(BaseEventData eventData)
	{
		var pointerEventData = eventData as PointerEventData;
		OnBeginDrag(pointerEventData);
	}

	public void Drag(BaseEventData eventData)
	{
		var pointerEventData = eventData as PointerEventData;
		OnDrag(pointerEventData);
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		ignore.Add(eventData.pointerId);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (ignore.Contains(eventData.pointerId))
		{
			ignore.Remove(eventData.pointerId);
			return;
		}

		Vector2 previousPoint = Vector2.zero;
		Vector2 currentPoint = Vector2.zero;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,
			eventData.position, eventData.pressEventCamera, out currentPoint);

		// Converting both the current point and the point one delta earlier keeps the reported
		// movement in local units rather than pixels.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform,
			eventData.position - eventData.delta, eventData.pressEventCamera,
			out previousPoint);

		onFingerMovedEvent.Invoke(currentPoint - previousPoint);
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if (!eventData.dragging)
		{
			onFingerTapEvent.Invoke();
		}
	}
}
