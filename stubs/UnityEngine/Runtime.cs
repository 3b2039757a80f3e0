// Stand-in for the Unity engine: time, settings kept on disk, scenes, camera, sound and particles.
// There is no sound device or renderer: these keep their state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale { get; set; } = 1.0f;
	}

	public static class Application
	{
		public static int targetFrameRate = -1;

		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}
	}

	/// <summary>
	/// Kept as key and value a line in a text file, by default PlayerPrefs.txt in the working
	/// folder or the file that PLAYERPREFS names.
	/// </summary>
	public static class PlayerPrefs
	{
		private static string file = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		private static Dictionary<string, string> loaded;

		/// <summary>
		/// Pointing it at another file loads that one on the next use.
		/// </summary>
		public static string path
		{
			get { return file; }
			set
			{
				file = value;
				loaded = null;
			}
		}

		private static Dictionary<string, string> values
		{
			get
			{
				if (loaded == null)
				{
					loaded = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return loaded;
			}
		}

		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return HasKey(key) ? int.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0.0f)
		{
			return HasKey(key) ? float.Parse(values[key], CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void SetFloat(string key, float value)
		{
			values[key] = value.ToString(CultureInfo.InvariantCulture);
		}

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public class Texture : Object
	{
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1.0f;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60.0f;
		public float aspect = 1.0f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000.0f;
		public Matrix4x4 projectionMatrix;

		public Camera()
		{
			ResetProjectionMatrix();
		}

		/// <summary>
		/// Back to the perspective of fieldOfView and aspect.
		/// </summary>
		public void ResetProjectionMatrix()
		{
			float f = 1.0f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2.0f), near = nearClipPlane, far = farClipPlane;
			projectionMatrix = new Matrix4x4(new N.Matrix4x4(f / aspect, 0, 0, 0, 0, f, 0, 0, 0, 0, -(far + near) / (far - near), -1, 0, 0, -2 * far * near / (far - near), 0));
		}

		/// <summary>
		/// The view here always follows the transform, so there is no other matrix to drop.
		/// </summary>
		public void ResetWorldToCameraMatrix()
		{
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioListener : Behaviour
	{
	}

	/// <summary>
	/// Plays for its clip's length, or until stopped when it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute, playOnAwake = true, loop;
		public float volume = 1.0f, pitch = 1.0f, minDistance = 1.0f, maxDistance = 500.0f, spatialBlend, dopplerLevel = 1.0f;
		private float playedAt = float.NaN;

		public bool isPlaying
		{
			get { return clip && Time.time >= playedAt && (loop || Time.time < playedAt + clip.length); }
		}

		public void Play()
		{
			playedAt = Time.time;
		}

		public void Stop()
		{
			playedAt = float.NaN;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;

		public void Stop(bool withChildren = true)
		{
			foreach (var system in withChildren ? Engine.Tree(gameObject).SelectMany(o => o.GetComponents<ParticleSystem>()) : new[] { this })
			{
				system.isPlaying = false;
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// The scene's builder runs at the start of the next frame.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			Engine.pending = sceneName;
			return new AsyncOperation();
		}
	}
}
