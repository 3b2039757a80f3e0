using UnityEngine;

/// <summary>
/// Walks by the joystick, looks by the touchpad and jumps on its tap; velocity carries jumps,
/// falls and knockback.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
	public Vector3 velocity;
	public float speed = 5.0f;
	public float jumpSpeed = 6.0f;
	public float gravity = 20.0f;
	/// <summary>
	/// How fast knockback dies away on the ground.
	/// </summary>
	public float friction = 5.0f;
	/// <summary>
	/// Degrees turned per unit of touchpad move at sensitivity 1.
	/// </summary>
	public float lookScale = 0.05f;
	public float maxPitch = 85.0f;
	/// <summary>
	/// Index into Settings.players, as HUD.player.
	/// </summary>
	public int player;

	private Vector2 axis;
	private float pitch;
	private CharacterController controller;
	private Health health;
	private Transform head;

	private void Start()
	{
		controller = GetComponent<CharacterController>();
		health = GetComponent<Health>();
		head = GetComponentInChildren<Camera>().transform;
	}

	private void Update()
	{
		if (health.health <= 0)
		{
			return;
		}

		velocity.y -= gravity * Time.deltaTime;
		var walk = transform.rotation * new Vector3(axis.x, 0.0f, axis.y) * speed;
		controller.Move((walk + velocity) * Time.deltaTime);

		if (controller.isGrounded)
		{
			velocity = Vector3.Lerp(new Vector3(velocity.x, 0.0f, velocity.z), Vector3.zero, friction * Time.deltaTime);
		}
	}

	public void Move(Vector2 axis)
	{
		this.axis = axis;
	}

	public void Look(Vector2 move)
	{
		if (health.health <= 0)
		{
			return;
		}

		var scale = Settings.Instance.players[player].sensitivity * lookScale;
		transform.rotation = transform.rotation * Quaternion.Euler(0.0f, move.x * scale, 0.0f);
		// Looking is limited short of straight up or down.
		pitch = Mathf.Clamp(pitch - move.y * scale, -maxPitch, maxPitch);
		head.localRotation = Quaternion.Euler(pitch, 0.0f, 0.0f);
	}

	public void Jump()
	{
		if (health.health > 0 && controller.isGrounded)
		{
			velocity.y = jumpSpeed;
		}
	}
}
