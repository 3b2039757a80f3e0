using UnityEngine;

/// <summary>
/// A power-up in the level: a player walking into its trigger gets its duration, then it is gone
/// until respawnTime has passed.
/// </summary>
public class Effect : MonoBehaviour
{
	public enum Type
	{
		TripleDamage
	}

	public Type type;
	public float duration = 30.0f;
	public float respawnTime = 60.0f;
	public GameObject model;
	private float respawnAt;

	private void Update()
	{
		model.SetActive(Time.time >= respawnAt);
	}

	private void OnTriggerEnter(Collider other)
	{
		var inventory = other.GetComponent<Inventory>();
		if (!inventory || Time.time < respawnAt)
		{
			return;
		}

		inventory.effects[type] = duration;
		respawnAt = Time.time + respawnTime;
	}
}
