/*
 * Tints the attached Graphic red for duration seconds after each ShowHit call and white otherwise.
 * Update recomputes the colour every frame from normalTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class HitIndicator : MonoBehaviour
{
	public float duration = 0.25f;
	private Graphic graphic;
	private float normalTime;

	private void Start()
	{
		graphic = GetComponent<Graphic>();
	}

	private void Update()
	{
		graphic.color = Time.time > normalTime ? Color.white : Color.red;
	}

	public void ShowHit()
	{
		normalTime = Time.time + duration;
	}
}
