/*
 * Snaps a ScrollRect's content so that one child sits at the content origin. Start records each
 * child's snap position, and Update keeps target on the nearest active child. While no drag is
 * active and scroll speed is under stopSpeed, Update eases the content onto that target. As an
 * ILayoutGroup it reruns the content's LayoutGroup, then recomputes snap positions and shifts the
 * content so the target keeps its place. SetTarget jumps straight to an index and pins it until
 * the next drag begins.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollSnap : UIBehaviour, IBeginDragHandler, IEndDragHandler, ILayoutGroup
{
	[System.Serializable]
	public class IndexChangedEvent : UnityEngine.Events.UnityEvent<int>
	{
		// empty
	}

	public bool snapHorizontal = true;
	public bool snapVertical;
	public float smooth = 10.0f;
	public float stopSpeed = 100.0f;

	[SerializeField]
	private int target;
	public IndexChangedEvent onIndexChanged;
	public IndexChangedEvent onDragEnded;

	private ScrollRect scrollRect;
	private LayoutGroup layoutGroup;
	private Vector3[] snapPositions;
	/// <summary>
	/// Set by SetTarget so Update stops replacing target with the nearest child; cleared when a
	/// drag begins.
	/// </summary>
	private bool force;
	private bool dragging;

	protected override void Start()
	{
		base.Start();

		scrollRect = GetComponent<ScrollRect>();
		layoutGroup = scrollRect.content.GetComponent<LayoutGroup>();

		// Sized once from the child count here, so children added later get no snap position.
		snapPositions = new Vector3[scrollRect.content.childCount];
		RefreshPositions();
	}

	private void Update()
	{
		if (!force)
		{
			RefreshTarget();
		}

		if (!dragging)
		{
			if (scrollRect.velocity.magnitude < stopSpeed)
			{
				scrollRect.velocity = Vector2.zero;

				var targetPosition = GetTargetPosition(target);
				// Each frame moves unscaledDeltaTime * smooth of the remaining gap, about a sixth
				// at 60 fps with smooth 10; the 2-unit check then ends the approach.
				scrollRect.content.localPosition = Vector3.Lerp(
					scrollRect.content.localPosition, targetPosition,
					Time.unscaledDeltaTime * smooth);

				if (Vector3.Distance(scrollRect.content.localPosition, targetPosition) < 2.0f)
				{
					scrollRect.content.localPosition = targetPosition;
				}
			}
		}
	}

	protected override void OnDisable()
	{
		base.OnDisable();
		dragging = false;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		dragging = true;
		force = false;
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		dragging = false;
		onDragEnded.Invoke(target);
	}

	public void SetLayoutHorizontal()
	{
		if (layoutGroup == null)
		{
			return;
		}

		layoutGroup.SetLayoutHorizontal();
		if (snapPositions != null)
		{
			RefreshPositions();
		}
	}

	public void SetLayoutVertical()
	{
		if (layoutGroup == null)
		{
			return;
		}

		layoutGroup.SetLayoutVertical();
		if (snapPositions != null)
		{
			RefreshPositions();
		}
	}

	public void SetTarget(int index)
	{
		target = index;
		force = true;

		if (scrollRect)
		{
			var targetPosition = GetTargetPosition(target);
			scrollRect.content.localPosition = targetPosition;
		}
	}

	private void RefreshPositions()
	{
		// for the case SetLayoutHorizontal or SetLayoutVertical changes the content layouting
		var targetPosition = GetTargetPosition(target);

		for (int i = 0; i < snapPositions.Length; i++)
		{
			// Negating the child's position gives the content offset that places that child at the
			// content's origin.
			snapPositions[i] = -scrollRect.content.GetChild(i).localPosition;
		}

		// translate content to fix it's new position
		var newTargetPosition = GetTargetPosition(target);
		var delta = newTargetPosition - targetPosition;
		scrollRect.content.localPosition += delta;
	}

	private void RefreshTarget()
	{
		var position = scrollRect.content.localPosition;
		var distance = float.PositiveInfinity;
		var lastTarget = target;

		for (int i = 0; i < snapPositions.Length; i++)
		{
			if (! scrollRect.content.GetChild(i).gameObject.activeSelf)
			{
				continue;
			}
			var d = Vector3.Distance(position, snapPositions[i]);
			if (distance > d)
			{
				distance = d;
				target = i;
			}
		}

		if (lastTarget != target)
		{
			onIndexChanged.Invoke(target);
		}
	}

	private Vector3 GetTargetPosition(int index)
	{
		var position = snapPositions[index];
		var currentPosition = scrollRect.content.localPosition;

		// Axes that do not snap keep the content's current coordinate, so they are never moved.
		if (!snapHorizontal)
		{
			position.x = currentPosition.x;
		}
		if (!snapVertical)
		{
			position.y = currentPosition.y;
		}
		return position;
	}
}
