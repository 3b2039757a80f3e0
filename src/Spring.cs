/*
 * Moves position toward goal like a damped spring, stepping velocity and then position once per
 * Update call. percent selects a value from a fixed table, and period divides it into the rate
 * omega used in the step.
 */
using UnityEngine;

public class Spring
{
	public Vector3 goal = Vector3.zero;
	public Vector3 position = Vector3.zero;
	public Vector3 velocity = Vector3.zero;

	public float percent = 0.2f; // [ 0, 1 ]
	public float period = 1.0f;

	private const float STEP = 0.01f;

	private static readonly float[] OMEGA = new float[] { 9999999.0f, 6.638350f, 5.833920f, 5.355950f, 5.012760f, 4.743860f, 4.522180f, 4.333210f,
														  4.168270f, 4.021720f, 3.889720f, 3.769520f, 3.659080f, 3.556850f, 3.461630f, 3.372440f,
														  3.288520f, 3.209240f, 3.134060f, 3.062540f, 2.994310f, 2.929040f, 2.866470f, 2.806350f,
														  2.748460f, 2.692630f, 2.638700f, 2.586510f, 2.535950f, 2.486880f, 2.439220f, 2.392850f,
														  2.347710f, 2.303710f, 2.260770f, 2.218840f, 2.177860f, 2.137760f, 2.098500f, 2.060030f,
														  2.022310f, 1.985300f, 1.948950f, 1.913230f, 1.878120f, 1.843570f, 1.809550f, 1.776050f,
														  1.743030f, 1.710470f, 1.678350f, 1.646630f, 1.615310f, 1.584350f, 1.553750f, 1.523470f,
														  1.493510f, 1.463840f, 1.434450f, 1.405310f, 1.376420f, 1.347760f, 1.319300f, 1.291040f,
														  1.262960f, 1.235040f, 1.207270f, 1.179630f, 1.152110f, 1.124690f, 1.097350f, 1.070080f,
														  1.042850f, 1.015650f, 0.988471f, 0.961279f, 0.934056f, 0.906782f, 0.879430f, 0.851975f,
														  0.824388f, 0.796638f, 0.768690f, 0.740505f, 0.712038f, 0.683239f, 0.654049f, 0.624402f,
														  0.594215f, 0.563391f, 0.531812f, 0.499327f, 0.465746f, 0.430815f, 0.394186f, 0.355362f,
														  0.313573f, 0.267527f, 0.214699f, 0.148555f, 0.000000f };

	public void Update(float deltaTime)
	{
		// Calculate the spring's constant based on damping percent
		int index = Mathf.RoundToInt(percent / STEP);
		// Example: percent 0.2 gives index 20 and table value 2.99431, so with period 1 omega is
		// 2.99431. Percents outside 0 to 1 clamp to the table ends.
		index = Mathf.Clamp(index, 0, OMEGA.Length - 1);
		float zeta = OMEGA[index];
		float omega = zeta / period; // (rad/sec)

		if(float.IsInfinity(omega))
		{
			// If the configuration leads to division by zero, use the first item instead
			omega = OMEGA[0];
		}

		// The pull toward goal grows with omega squared. Dividing by (1 + omega·dt)² shrinks the
		// new velocity, so larger omega or deltaTime damps it harder in one step.
		velocity = (velocity - omega * omega * deltaTime * (position - goal)) / Mathf.Pow(1.0f + omega * deltaTime, 2.0f);
		// Position advances using the new velocity, not the old one.
		position = position + deltaTime * velocity;
	}
}
