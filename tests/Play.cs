using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the host as the program does, with PlayerPrefs in a file of its own, types
/// commands and reads what they print.
/// </summary>
public abstract class Play
{
	protected readonly string prefs = Path.GetTempFileName();
	private readonly StringWriter output = new StringWriter();
	private readonly Host host;

	protected Play()
	{
		PlayerPrefs.path = prefs;
		Time.timeScale = 1.0f;
		Settings.Instance.fraglimit = 15;
		Settings.Instance.timelimit = 10;
		Settings.Instance.players[0] = new Settings.Player();
		Settings.Instance.players[1] = new Settings.Player();
		Console.SetOut(output);
		host = new Host();
	}

	protected string Run(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands)
		{
			host.Execute(command);
		}
		return output.ToString();
	}

	/// <summary>
	/// Starts the match from the menu and puts Player 1 at z -5 and Player 2 at z 5, facing each
	/// other.
	/// </summary>
	protected void StartMatch()
	{
		Run("tap Menu/Start", "wait 0.6");
		Place("Player 1", new Vector3(0, 1, -5), 0);
		Place("Player 2", new Vector3(0, 1, 5), 180);
	}

	protected static void Place(string player, Vector3 position, float yaw)
	{
		GameObject.Find(player).transform.position = position;
		GameObject.Find(player).transform.rotation = Quaternion.Euler(0, yaw, 0);
	}

	protected static T Get<T>(string path)
	{
		return GameObject.Find(path).GetComponent<T>();
	}
}
