/*
 * On impact, runs the base hit logic, then stops the child particle system (its children included)
 * and the audio, and activates the explosion object.
 */
using UnityEngine;

public class RocketProjectile : Projectile
{
	public GameObject explosion;

	protected override void Hit()
	{
		base.Hit();

		var rocket = GetComponentInChildren<ParticleSystem>();
		rocket.Stop(true);

		var audio = GetComponentInChildren<VirtualAudioSource>();
		audio.Stop();
		
		explosion.SetActive(true);
	}
}
