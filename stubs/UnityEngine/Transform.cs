// Stand-in for the Unity engine: the transform hierarchy and the rects of the UI.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Setting parent keeps the local values.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		internal readonly List<Transform> children = new List<Transform>();
		private Transform parentValue;

		public Transform parent
		{
			get { return parentValue; }
			set
			{
				parentValue?.children.Remove(this);
				parentValue = value;
				value?.children.Add(this);
				Engine.Refresh(gameObject);
			}
		}

		/// <summary>
		/// A RectTransform under a plain Transform is the root of a canvas in screen units.
		/// </summary>
		private Transform space
		{
			get { return this is RectTransform && !(parentValue is RectTransform) ? null : parentValue; }
		}

		public Vector3 position
		{
			get { return space != null ? space.TransformPoint(localPosition) : localPosition; }
			set { localPosition = space != null ? space.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return space != null ? space.rotation * localRotation : localRotation; }
			set { localRotation = space != null ? Quaternion.Inverse(space.rotation) * value : value; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToList().GetEnumerator();
		}

		public Transform Find(string path)
		{
			var found = this;
			foreach (var part in path.Split('/'))
			{
				found = found?.children.FirstOrDefault(c => c.name == part);
			}
			return found;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			point = localPosition + localRotation * Vector3.Scale(localScale, point);
			return space != null ? space.TransformPoint(point) : point;
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			var local = Quaternion.Inverse(localRotation) * ((space != null ? space.InverseTransformPoint(point) : point) - localPosition);
			return new Vector3(local.x / localScale.x, local.y / localScale.y, local.z / localScale.z);
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}
	}

	/// <summary>
	/// Without anchors: anchoredPosition is the local x and y, and the rect lies around the centre.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			get { return new Rect(-sizeDelta.x / 2.0f, -sizeDelta.y / 2.0f, sizeDelta.x, sizeDelta.y); }
		}
	}

	/// <summary>
	/// Screen points are the canvas's own units, so no camera is needed.
	/// </summary>
	public static class RectTransformUtility
	{
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			localPoint = rect.InverseTransformPoint(screenPoint);
			return true;
		}

		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			return rect.rect.Contains(rect.InverseTransformPoint(screenPoint));
		}
	}
}
