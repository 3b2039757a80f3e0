/*
 * Fires the active weapon of a WeaponSwitch while the Shoot flag is held, spacing shots by the
 * weapon's period and spending ammo from the parent Inventory. Each shot kicks two recoil springs,
 * which offset this transform every frame.
 */
using UnityEngine;

public class WeaponShooter : MonoBehaviour
{
	public float multiplier = 1.0f;

	private Spring recoilPositionSpring = new Spring();
	private Spring recoilRotationSpring = new Spring();
	private bool shoot;
	private float nextShot;
	private WeaponSwitch weaponSwitch;
	private Inventory inventory;

	public bool canShoot
	{
		get {
			return Time.time >= nextShot;
		}
	}

	private void Start()
	{
		recoilPositionSpring.percent = 0.1f;
		recoilRotationSpring.percent = 0.1f;
		weaponSwitch = this.GetComponentInChildrenOrParent<WeaponSwitch>();
		inventory = GetComponentInParent<Inventory>();
	}

	private void Update()
	{
		// Nothing runs at zero time scale, so recoil and firing both freeze while paused.
		if (Mathf.Approximately(Time.timeScale, 0.0f))
		{
			return;
		}

		var weapon = weaponSwitch.weapon;
		recoilPositionSpring.period = weapon.recoilPositionPeriod;
		recoilRotationSpring.period = weapon.recoilRotationPeriod;

		recoilPositionSpring.Update(Time.deltaTime);
		recoilRotationSpring.Update(Time.deltaTime);

		transform.localPosition = recoilPositionSpring.position;
		transform.localRotation = Quaternion.Euler(recoilRotationSpring.position);

		if (shoot && !weaponSwitch.isSwitching)
		{
			if (Time.time >= nextShot)
			{
				if (inventory.ammo[weapon.ammo] >= weapon.ammoPerShot)
				{
					inventory.ammo[weapon.ammo] -= weapon.ammoPerShot;
					// With period 1.0, a shot at time 3.2 sets nextShot to 4.2.
					nextShot = Time.time + weapon.period;
					recoilPositionSpring.velocity = weapon.recoilPositionVelocity;
					recoilRotationSpring.velocity = weapon.recoilRotationVelocity;
					weapon.Shoot(multiplier);

					// Switches weapon as soon as the ammo left cannot pay for another shot.
					if (inventory.ammo[weapon.ammo] < weapon.ammoPerShot)
					{
						weaponSwitch.SwitchToBest();
					}
				}
			}
		}
	}

	public void Shoot(bool shoot)
	{
		this.shoot = shoot;
	}
}
