/*
 * Sets the application-wide target frame rate once on Awake. The default of -1 asks for the
 * platform's default rate.
 */
using UnityEngine;

public class TargetFrameRate : MonoBehaviour
{
	public int targetFrameRate = -1;

	private void Awake()
	{
		Application.targetFrameRate = targetFrameRate;
	}
}
