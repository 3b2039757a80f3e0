// Stand-in for the Unity engine: axis-aligned box colliders, character controllers and raycasts.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}

	public struct LayerMask
	{
		public static int GetMask(params string[] layerNames)
		{
			return layerNames.Aggregate(0, (mask, name) => mask | 1 << NameToLayer(name));
		}

		public static int NameToLayer(string layerName)
		{
			return layerName == "Player A" ? 8 : layerName == "Player B" ? 9 : 0;
		}
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	/// <summary>
	/// A box around the object's position, not turned with it.
	/// </summary>
	public abstract class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		internal abstract Vector3 extents { get; }

		internal Vector3 min
		{
			get { return transform.TransformPoint(center) - extents; }
		}

		internal Vector3 max
		{
			get { return transform.TransformPoint(center) + extents; }
		}

		internal static IEnumerable<Collider> all
		{
			get { return Object.FindObjectsOfType<Collider>().Where(c => c.enabled); }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override Vector3 extents
		{
			get { return size / 2.0f; }
		}
	}

	public class CharacterController : Collider
	{
		public float height = 2.0f;
		public float radius = 0.5f;
		public bool detectCollisions = true;

		public bool isGrounded { get; private set; }

		internal override Vector3 extents
		{
			get { return new Vector3(radius, height / 2.0f, radius); }
		}

		/// <summary>
		/// Moves along y, then x, then z, stopping at each solid box that it did not already
		/// overlap; a trigger that it starts to overlap gets OnTriggerEnter.
		/// </summary>
		public void Move(Vector3 motion)
		{
			var before = all.Where(c => c != this && Overlaps(c, 0, 0.0f)).ToList();
			var solids = all.Where(c => c != this && !c.isTrigger && !before.Contains(c) && (!(c is CharacterController) || ((CharacterController)c).detectCollisions)).ToList();
			isGrounded = false;
			foreach (var axis in new[] { 1, 0, 2 })
			{
				var step = motion[axis];
				foreach (var solid in solids.Where(s => Overlaps(s, axis, step)))
				{
					step = step > 0.0f ? solid.min[axis] - max[axis] : solid.max[axis] - min[axis];
					isGrounded |= axis == 1 && motion.y < 0.0f;
				}
				var position = transform.position;
				position[axis] += step;
				transform.position = position;
			}
			foreach (var trigger in all.Where(c => c.isTrigger && !before.Contains(c) && Overlaps(c, 0, 0.0f)).ToList())
			{
				foreach (var behaviour in trigger.gameObject.components.OfType<MonoBehaviour>().Where(b => b.live).ToList())
				{
					Engine.Send(behaviour, "OnTriggerEnter", this);
				}
			}
		}

		private bool Overlaps(Collider other, int axis, float shift)
		{
			Vector3 min = this.min, max = this.max;
			min[axis] += shift;
			max[axis] += shift;
			for (int i = 0; i < 3; i++)
			{
				if (min[i] >= other.max[i] - 0.0001f || max[i] <= other.min[i] + 0.0001f)
				{
					return false;
				}
			}
			return true;
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Every box the ray enters within maxDistance; as in Unity, one the ray starts inside is
		/// missed.
		/// </summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit>();
			foreach (var collider in Collider.all)
			{
				if ((layerMask & 1 << collider.gameObject.layer) == 0 || collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
				{
					continue;
				}
				Vector3 min = collider.min, max = collider.max;
				float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					if (direction[i] == 0.0f)
					{
						exit = origin[i] < min[i] || origin[i] > max[i] ? -1.0f : exit;
						continue;
					}
					float a = (min[i] - origin[i]) / direction[i], b = (max[i] - origin[i]) / direction[i];
					enter = Mathf.Max(enter, Mathf.Min(a, b));
					exit = Mathf.Min(exit, Mathf.Max(a, b));
				}
				if (enter > 0.0f && enter <= exit && enter <= maxDistance)
				{
					hits.Add(new RaycastHit { point = origin + direction * enter, distance = enter, collider = collider });
				}
			}
			return hits.ToArray();
		}
	}
}
