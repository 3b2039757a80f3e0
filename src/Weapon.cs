/*
 * Fires one shot of a weapon, either as a hitscan ray or by spawning a Projectile, then plays its
 * sound. Damage and knockback scale by the multiplier given to Shoot, and a multiplier above 1
 * also plays the triple sound. Both paths aim along direction and credit hits to the Health found
 * on or above the weapon at Start.
 */
using System.Linq;
using UnityEngine;

public class Weapon : MonoBehaviour
{
	public enum Type
	{
		Instant,
		Projectile
	}

	public enum Model
	{
		Blaster,
		RocketLauncher,
		Railgun
	}

	public enum Ammo
	{
		Rocket,
		Slug
	}

	private const float SHOOT_RANGE = 1024.0f;

	public float period = 1.0f;
	public int damage = 100;
	public int ammoPerShot = 1;
	public Transform muzzle, target;
	public VirtualAudioSource shot, triple;
	public AudioClip clip;
	public float knockback;
	public float recoilPositionPeriod = 0.5f;
	public float recoilRotationPeriod = 0.5f;
	public float radius;
	public Model model;
	public Ammo ammo;
	public Type type;
	public Projectile projectile;
	public Trail trail;
	public Vector3 recoilPositionVelocity;
	public Vector3 recoilRotationVelocity;

	private Health owner;

	private void Start()
	{
		owner = GetComponentInParent<Health>();
	}

	public void Shoot(float multiplier)
	{
		switch (type)
		{
		case Type.Instant:
			ShootInstant(multiplier);
			break;
		case Type.Projectile:
			ShootProjectile(multiplier);
			break;
		}

		shot.clip = clip;
		shot.Play();

		if (multiplier > 1.0f)
		{
			triple.Play();
		}
	}

	public Vector3 direction
	{
		get
		{
			// Aims from the muzzle at a point SHOOT_RANGE ahead of target, so the shot converges
			// on what target faces.
			return (target.position + target.forward * SHOOT_RANGE - muzzle.position).normalized;
		}
	}

	private void ShootInstant(float multiplier)
	{
		// RaycastAll returns hits in no set order, so they are sorted nearest first.
		var hits = Physics
			.RaycastAll(muzzle.position, direction, SHOOT_RANGE, LayerMask.GetMask(
				"Default",
				"Player A",
				"Player B"), QueryTriggerInteraction.Ignore)
			.OrderBy(h => h.distance)
			.ToArray();

		var endPoint = transform.position + direction * SHOOT_RANGE;
		for (int i = 0; i < hits.Length; i++)
		{
			var hit = hits[i];
			endPoint = hit.point;
			var health = hit.collider.GetComponent<Health>();
			// The ray passes through each hit carrying a Health other than the owner's, and stops
			// at the first hit without one or on the owner, where the trail ends. Damage floors,
			// so 33 times 1.5 deals 49.
			if (health && health != owner)
			{
				health.Damage(Mathf.FloorToInt(damage * multiplier), owner);
				health.GetComponent<PlayerController>().velocity +=
					direction * knockback * multiplier;
				owner.GetComponentInChildren<HitIndicator>().ShowHit();
			}
			else
			{
				break;
			}
		}
		var trail = Instantiate(this.trail, muzzle.position,
			Quaternion.FromToRotation(Vector3.forward, direction));
		trail.hit = endPoint;
	}

	private void ShootProjectile(float multiplier)
	{
		var projectile = Instantiate(this.projectile, muzzle.position,
			Quaternion.LookRotation(direction, Vector3.up));
		projectile.owner = owner;
		projectile.damage = Mathf.FloorToInt(damage * multiplier);
		projectile.knockback = knockback * multiplier;
		projectile.radius = radius;
	}
}
