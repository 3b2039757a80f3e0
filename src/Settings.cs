/*
 * Holds match limits and per-player control settings as one shared instance. The instance is
 * loaded from PlayerPrefs when the class first initialises and written back by Save. Each field's
 * initial value doubles as the default when its key is missing. Per-player keys follow the pattern
 * player_<index>_<field>, so the two players keep separate values.
 */
using UnityEngine;

public class Settings
{
	public class Player
	{
		public float sensitivity = 4.0f;
		public float joystickSize = 160.0f;
		public float triggerSize = 200.0f;
		public Vector2 triggerPosition = new Vector2(-200.0f, 200.0f);
		public bool showGuide = true;
	}

	public int fraglimit = 15;
	public int timelimit = 10;
	/// <summary>
	/// The array reference is readonly, but its two entries are mutable and callers edit them in
	/// place.
	/// </summary>
	public readonly Player[] players = new Player[]
	{
		new Player(),
		new Player()
	};

	private Settings()
	{
		fraglimit = PlayerPrefs.GetInt("fraglimit", fraglimit);
		timelimit = PlayerPrefs.GetInt("timelimit", timelimit);

		for(int i = 0; i < players.Length; ++i)
		{
			var player = players[i];
			player.sensitivity = PlayerPrefs.GetFloat("player_" + i + "_sensitivity", player.sensitivity);
			player.joystickSize = PlayerPrefs.GetFloat("player_" + i + "_joystickSize", player.joystickSize);
			player.triggerSize = PlayerPrefs.GetFloat("player_" + i + "_triggerSize", player.triggerSize);
			player.triggerPosition.x = PlayerPrefs.GetFloat("player_" + i + "_triggerPosition_x", player.triggerPosition.x);
			player.triggerPosition.y = PlayerPrefs.GetFloat("player_" + i + "_triggerPosition_y", player.triggerPosition.y);
			// Read as an integer through PlayerPrefsX, with the current value as default.
			player.showGuide = PlayerPrefsX.GetBool("player_" + i + "_showGuide", player.showGuide);
		}
	}

	private static readonly Settings instance = new Settings();

	public void Save()
	{
		PlayerPrefs.SetInt("fraglimit", fraglimit);
		PlayerPrefs.SetInt("timelimit", timelimit);

		for(int i = 0; i < players.Length; ++i)
		{
			var player = players[i];
			PlayerPrefs.SetFloat("player_" + i + "_sensitivity", player.sensitivity);
			PlayerPrefs.SetFloat("player_" + i + "_joystickSize", player.joystickSize);
			PlayerPrefs.SetFloat("player_" + i + "_triggerSize", player.triggerSize);
			PlayerPrefs.SetFloat("player_" + i + "_triggerPosition_x", player.triggerPosition.x);
			PlayerPrefs.SetFloat("player_" + i + "_triggerPosition_y", player.triggerPosition.y);
			PlayerPrefsX.SetBool("player_" + i + "_showGuide", player.showGuide);
		}

		// Flushes all written values to disk.
		PlayerPrefs.Save();
	}

	public static Settings Instance
	{
		get { return instance; }
	}
}
