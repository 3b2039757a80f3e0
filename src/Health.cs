using UnityEngine;

/// <summary>
/// A player's health and frags; a player at 0 health or less is dead until respawned.
/// </summary>
public class Health : MonoBehaviour
{
	public int maxHealth = 100;
	public int health;
	public int frags;

	private void Awake()
	{
		health = maxHealth;
	}

	/// <summary>
	/// The attacker gains a frag for the kill, unless it is this player.
	/// </summary>
	public void Damage(int amount, Health attacker)
	{
		if (health <= 0)
		{
			return;
		}

		health -= amount;
		GetComponentInChildren<HUD>().ShowDamage();

		if (health <= 0)
		{
			// A held trigger would keep firing, as its release no longer reaches the hidden HUD.
			GetComponentInChildren<WeaponShooter>().Shoot(false);
			if (attacker && attacker != this)
			{
				attacker.frags++;
			}
		}
	}

	/// <summary>
	/// Handler for the respawn button: full health and the start loadout at a random spawn point.
	/// </summary>
	public void Respawn()
	{
		health = maxHealth;

		var spawns = GameObject.FindGameObjectsWithTag("Respawn");
		var spawn = spawns[Random.Range(0, spawns.Length)].transform;
		transform.position = spawn.position;
		transform.rotation = spawn.rotation;

		GetComponent<PlayerController>().velocity = Vector3.zero;
		GetComponent<Inventory>().Restock();
		GetComponentInChildren<WeaponSwitch>().Reset();
		GetComponentInChildren<WeaponSway>().Reset();
	}
}
