/*
 * Holds a public hit position and has no behaviour of its own.
 */
using UnityEngine;

public class Trail : MonoBehaviour
{
	public Vector3 hit;
}
