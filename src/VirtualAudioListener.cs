/*
 * Empty marker; each VirtualAudioSource makes one real AudioSource per instance it finds.
 */
using UnityEngine;


public class VirtualAudioListener : MonoBehaviour
{
	// empty
}
