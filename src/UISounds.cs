/*
 * At Start, walks this object's whole hierarchy and makes each Button play the attached
 * AudioSource on click; buttons created later get no sound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(AudioSource))]
public class UISounds : MonoBehaviour
{
	private AudioSource audioSource;

	private void Start()
	{
		audioSource = GetComponent<AudioSource>();
		SetButtonClickSoundRecursive(transform);
	}

	private void SetButtonClickSoundRecursive(Transform transform)
	{
		var button = transform.GetComponent<Button>();
		if (button)
		{
			button.onClick.AddListener(() => {
				audioSource.Play();
			});
		}

		foreach (Transform child in transform)
		{
			SetButtonClickSoundRecursive(child);
		}
	}
}
