/*
 * Shows the mean of the last averageCount per-frame rates in the required Text, rounded to a whole
 * number and updated every frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using System.Collections.Generic;

[RequireComponent(typeof(Text))]
public class FPS : MonoBehaviour
{
	private Text text;
	public int averageCount = 10;
	private Queue<float> fps = new Queue<float>();

	private void Start()
	{
		text = GetComponent<Text>();
	}

	private void Update()
	{
		fps.Enqueue(1.0f / Time.deltaTime);
		while(fps.Count > averageCount)
		{
			fps.Dequeue();
		}
		float value = fps.Sum() / fps.Count;
		text.text = string.Format("{0:0}", value);
	}
}
