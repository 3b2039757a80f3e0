/*
 * Before each cull, rebuilds the camera's default projection and rotates it 180 degrees around the
 * view axis, turning the image upside down.
 */
using UnityEngine;

public class UpsideDownCamera : MonoBehaviour
{
	private Camera _camera;

	private void Start()
	{
		_camera = GetComponent<Camera>();
	}

	private void OnPreCull()
	{
		_camera.ResetWorldToCameraMatrix();
		_camera.ResetProjectionMatrix();
		_camera.projectionMatrix =
			_camera.projectionMatrix *
			Matrix4x4.TRS(
				Vector3.zero,
				Quaternion.AngleAxis(180.0f, Vector3.forward),
				Vector3.one);
	}
}
