using System.Linq;
using UnityEngine;

/// <summary>
/// Flies straight ahead and hits the first thing in its way but its owner; damages and pushes
/// every other player within radius of the impact.
/// </summary>
public class Projectile : MonoBehaviour
{
	public Health owner;
	public int damage;
	public float knockback;
	public float radius;
	public float speed = 20.0f;
	public float lifetime = 10.0f;
	/// <summary>
	/// Seconds the object stays after the impact, so the explosion can play.
	/// </summary>
	public float destroyDelay = 2.0f;
	private bool exploded;

	private void Start()
	{
		Destroy(gameObject, lifetime);
	}

	private void Update()
	{
		if (exploded)
		{
			return;
		}

		var step = speed * Time.deltaTime;
		var hit = Physics
			.RaycastAll(transform.position, transform.forward, step, LayerMask.GetMask(
				"Default",
				"Player A",
				"Player B"), QueryTriggerInteraction.Ignore)
			.Where(h => h.collider.GetComponent<Health>() != owner)
			.OrderBy(h => h.distance)
			.FirstOrDefault();

		if (hit.collider)
		{
			transform.position = hit.point;
			exploded = true;
			Hit();
		}
		else
		{
			transform.position += transform.forward * step;
		}
	}

	protected virtual void Hit()
	{
		var hitAny = false;
		foreach (var health in FindObjectsOfType<Health>())
		{
			var offset = health.transform.position - transform.position;
			if (health == owner || offset.magnitude > radius)
			{
				continue;
			}

			health.Damage(damage, owner);
			health.GetComponent<PlayerController>().velocity += offset.normalized * knockback;
			hitAny = true;
		}

		if (hitAny)
		{
			owner.GetComponentInChildren<HitIndicator>().ShowHit();
		}
		Destroy(gameObject, destroyDelay);
	}
}
