/*
 * Fans one sound out to several virtual listeners. For each VirtualAudioListener found at Start,
 * it creates a real AudioSource under the scene's AudioListener. Every LateUpdate it places each
 * source where this object sits relative to that virtual listener. Most property setters push each
 * change to all live sources through ForeachSource, which skips sources already destroyed.
 * Enabling, disabling and destroying this component does the same to the created source objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class VirtualAudioSource : MonoBehaviour
{
	[SerializeField]
	private AudioClip _clip;

	[SerializeField]
	private bool _mute;

	[SerializeField]
	private bool _playOnAwake = true;

	[SerializeField]
	private bool _loop;

	[SerializeField]
	private float _volume = 1.0f;

	[SerializeField]
	private float _pitch = 1.0f;

	[SerializeField]
	private float _minDistance = 1.0f;

	[SerializeField]
	private float _maxDistance = 50.0f;

	/// <summary>
	/// One real source per virtual listener; AddListener refuses a second entry for the same key.
	/// </summary>
	private Dictionary<VirtualAudioListener, AudioSource> sources =
		new Dictionary<VirtualAudioListener, AudioSource>();

	private AudioListener audioListener;

	public AudioClip clip
	{
		get { return _clip; }
		set
		{
			_clip = value;
			ForeachSource(s => s.clip = _clip);
		}
	}

	public bool mute
	{
		get { return _mute; }
		set
		{
			_mute = value;
			ForeachSource(s => s.mute = _mute);
		}
	}

	public bool playOnAwake
	{
		get { return _playOnAwake; }
		set
		{
			// Only read when a source is created, so changing it does not affect existing sources.
			_playOnAwake = value;
		}
	}

	public bool loop
	{
		get { return _loop; }
		set
		{
			_loop = value;
			ForeachSource(s => s.loop = _loop);
		}
	}

	public float volume
	{
		get { return _volume; }
		set
		{
			_volume = value;
			ForeachSource(s => s.volume = _volume);
		}
	}

	public float pitch
	{
		get { return _pitch; }
		set
		{
			_pitch = value;
			ForeachSource(s => s.pitch = _pitch);
		}
	}

	public float minDistance
	{
		get { return _minDistance; }
		set
		{
			_minDistance = value;
			ForeachSource(s => s.minDistance = _minDistance);
		}
	}

	public float maxDistance
	{
		get { return _maxDistance; }
		set
		{
			_maxDistance = value;
			ForeachSource(s => s.maxDistance = _maxDistance);
		}
	}

	public bool isPlaying {
		get
		{
			var playing = false;
			// True when at least one live source is playing.
			ForeachSource(s => playing = playing || s.isPlaying);
			return playing;
		}
	}

	private void Start()
	{
		audioListener = FindObjectOfType<AudioListener>();

		var listeners = FindObjectsOfType<VirtualAudioListener>();
		foreach (var listener in listeners)
		{
			AddListener(listener);
		}
	}

	private void OnDestroy()
	{
		foreach (var entry in sources)
		{
			var source = entry.Value;
			if (source)
			{
				Destroy(source.gameObject);
			}
		}
	}

	private void OnEnable()
	{
		ForeachSource(s => s.gameObject.SetActive(true));
	}

	private void OnDisable()
	{
		ForeachSource(s => s.gameObject.SetActive(false));
	}

	private void LateUpdate()
	{
		var myPosition = transform.position;
		foreach (var entry in sources)
		{
			var listener = entry.Key;
			var source = entry.Value;
			// Example: a listener at (10, 0, 0) with no rotation or scale and this object at (10,
			// 0, 5) gives (0, 0, 5), five units in front of the real listener.
			source.transform.localPosition =
				listener.transform.InverseTransformPoint(myPosition);
		}
	}

	public void Play()
	{
		ForeachSource(s => s.Play());
	}

	public void Stop()
	{
		ForeachSource(s => s.Stop());
	}

	public void AddListener(VirtualAudioListener listener)
	{
		if (sources.ContainsKey(listener))
		{
			return;
		}

		var obj = new GameObject("Audio Source");
		// Relies on audioListener, which Start assigns.
		obj.transform.parent = audioListener.transform;

		var source = obj.AddComponent<AudioSource>();
		RefreshAudioSource(source);

		sources.Add(listener, source);
	}

	public void RemoveListener(VirtualAudioListener listener)
	{
		// The listener must have been added; the dictionary indexer throws for an unknown key.
		var source = sources[listener];
		sources.Remove(listener);
		Destroy(source.gameObject);
	}

	private void RefreshAudioSource(AudioSource source)
	{
		// note: spatialBlend must be 1.0f
		source.clip = clip;
		source.mute = mute;
		source.playOnAwake = playOnAwake;
		source.loop = loop;
		source.volume = volume;
		source.pitch = pitch;
		source.minDistance = minDistance;
		source.maxDistance = maxDistance;
		// Fully 3D, so distance and direction from the real listener shape the sound.
		source.spatialBlend = 1.0f;
		source.dopplerLevel = 0.0f;

		if (playOnAwake)
		{
			source.Play();
		}
	}

	private void ForeachSource(System.Action<AudioSource> action)
	{
		foreach (var entry in sources)
		{
			if (entry.Value)
			{
				action(entry.Value);
			}
		}
	}
}
