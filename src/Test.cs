/*
 * Turns off collision detection for the attached CharacterController at start. Update does
 * nothing.
 */
using UnityEngine;

public class Test : MonoBehaviour
{
	private void Start()
	{
		GetComponent<CharacterController>().detectCollisions = false;
	}
	
	private void Update()
	{
	
	}
}
