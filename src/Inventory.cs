using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// What a player carries: weapons owned by model, ammo by kind and the seconds left of each
/// effect.
/// </summary>
public class Inventory : MonoBehaviour
{
	/// <summary>
	/// The start loadout, indexed by Weapon.Model and Weapon.Ammo; given again on respawn.
	/// </summary>
	public int[] startWeapons = new int[] { 1, 0, 0 };
	public int[] startAmmo = new int[] { 0, 0 };

	public readonly Dictionary<Weapon.Model, int> weapons = new Dictionary<Weapon.Model, int>();
	public readonly Dictionary<Weapon.Ammo, int> ammo = new Dictionary<Weapon.Ammo, int>();
	public readonly Dictionary<Effect.Type, float> effects = new Dictionary<Effect.Type, float>();

	private WeaponShooter weaponShooter;

	private void Awake()
	{
		Restock();
	}

	private void Start()
	{
		weaponShooter = GetComponentInChildren<WeaponShooter>();
	}

	private void Update()
	{
		foreach (var type in effects.Keys.ToList())
		{
			effects[type] = Mathf.Max(effects[type] - Time.deltaTime, 0.0f);
		}

		weaponShooter.multiplier = effects[Effect.Type.TripleDamage] > 0.0f ? 3.0f : 1.0f;
	}

	public void Restock()
	{
		for (int i = 0; i < startWeapons.Length; i++)
		{
			weapons[(Weapon.Model)i] = startWeapons[i];
		}
		for (int i = 0; i < startAmmo.Length; i++)
		{
			ammo[(Weapon.Ammo)i] = startAmmo[i];
		}
		effects[Effect.Type.TripleDamage] = 0.0f;
	}
}
