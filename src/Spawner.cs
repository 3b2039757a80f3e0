/*
 * Moves each object tagged Player onto a distinct, randomly chosen object tagged Respawn, copying
 * its position and rotation once at start.
 */
using UnityEngine;

public class Spawner : MonoBehaviour
{
	private void Start()
	{
		var spawns = GameObject.FindGameObjectsWithTag("Respawn");
		var players = GameObject.FindGameObjectsWithTag("Player");

		// Fisher-Yates shuffle
		for (int i = spawns.Length - 1; i > 0; --i)
		{
			int randomIndex = Random.Range(0, i + 1);
			var temp = spawns[i];
			spawns[i] = spawns[randomIndex];
			spawns[randomIndex] = temp;
		}

		// Requires at least as many spawn points as players.
		for(int i = 0; i < players.Length; ++i)
		{
			players[i].transform.position = spawns[i].transform.position;
			players[i].transform.rotation = spawns[i].transform.rotation;
		}
	}
}
