/*
 * Drives a whole two-player match through the host's text commands and checks the rules as the
 * HUDs show them: spawning, frags and respawn, the triple damage item, health blinking and the
 * guide, pause, frag and time limits, and the split view with its audio. Most tests begin with
 * StartMatch and Fire, then set health or inventory directly and read results back through
 * components or HUD text.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests : Play
{
	private const string Trigger = "Player 1/HUD/Controls/Corner/Trigger";

	private static Health player1
	{
		get { return Get<Health>("Player 1"); }
	}

	private static Health player2
	{
		get { return Get<Health>("Player 2"); }
	}

	private string Text(string path)
	{
		return Get<Text>(path).text;
	}

	/// <summary>
	/// Presses the trigger at its own local point 0 0, lets the given game time pass, then
	/// releases. The HUD test shows that 0.1 s gives one 10-point blaster shot.
	/// </summary>
	private void Fire(float seconds)
	{
		Run("down " + Trigger + " 0 0", "wait " + seconds, "up " + Trigger);
	}

	[Fact]
	public void PlayersStartAtDistinctSpawnPoints()
	{
		Run("tap Menu/Start", "wait 0.1");
		var spawns = GameObject.FindGameObjectsWithTag("Respawn").Select(s => s.transform.position.ToString()).ToList();
		var players = new[] { player1, player2 }.Select(p => p.transform.position.ToString()).ToList();
		// Assert.Subset takes the superset first, so each player's position must be one of the
		// Respawn points. The next line keeps the two players apart.
		Assert.Subset(spawns.ToHashSet(), players.ToHashSet());
		Assert.NotEqual(players[0], players[1]);
	}

	[Fact]
	public void DeathGivesTheFragAndTheRespawnPanelRespawns()
	{
		StartMatch();
		player2.health = 10;
		Fire(0.1f);
		Assert.Equal(1, player1.frags);
		Assert.Equal("1", Text("Player 1/HUD/Controls/Frags"));
		Assert.False(GameObject.Find("Player 2/HUD/Controls").activeSelf);
		Assert.True(GameObject.Find("Player 2/HUD/Respawn").activeSelf);

		// Emptying the rockets first shows that respawning refills them to 5.
		Get<Inventory>("Player 2").ammo[Weapon.Ammo.Rocket] = 0;
		Run("tap Player 2/HUD/Respawn/Button", "wait 0.1");
		Assert.Equal(100, player2.health);
		Assert.True(GameObject.Find("Player 2/HUD/Controls").activeSelf);
		Assert.Equal(5, Get<Inventory>("Player 2").ammo[Weapon.Ammo.Rocket]);
		Assert.Contains(GameObject.FindGameObjectsWithTag("Respawn"), s => (s.transform.position - player2.transform.position).magnitude < 0.1f);
	}

	[Fact]
	public void NoDamageToTheDeadAndNoFragForHittingOneself()
	{
		StartMatch();
		player1.Damage(100, player1);
		Assert.Equal(0, player1.frags);
		// The second hit lands on a dead player, so health stays 0 rather than going to -100, and
		// no second frag is given.
		player2.Damage(100, player1);
		player2.Damage(100, player1);
		Assert.Equal(new[] { 1, 0 }, new[] { player1.frags, player2.health });
	}

	[Fact]
	public void PowerUpTriplesDamageAndCountsDown()
	{
		StartMatch();
		// From z -2, a 0.4 s walk forward reaches the triple damage item: its model hides, and its
		// timer reads 29 a second later.
		Place("Player 1", new Vector3(0, 1, -2), 0);
		Run("down Player 1/HUD/Controls/Joystick 0 0", "drag Player 1/HUD/Controls/Joystick 0 80", "wait 0.4", "up Player 1/HUD/Controls/Joystick", "wait 1");
		Assert.Equal("29", Text("Player 1/HUD/Controls/Triple/Time"));
		Assert.False(GameObject.Find("Triple Damage/Model").activeSelf);

		Fire(0.1f);
		// A tripled 10-point blaster shot takes 30.
		Assert.Equal(70, player2.health);
		Assert.Contains("playing Blaster Triple", Run("show Audio Listener"));

		Run("wait 30");
		Assert.Equal(0.0f, Get<Inventory>("Player 1").effects[Effect.Type.TripleDamage]);
		Assert.Equal(1.0f, Get<WeaponShooter>("Player 1/Camera/Weapon Sway/Weapon Switch/Weapon Shooter").multiplier);
		Assert.False(GameObject.Find("Player 1/HUD/Controls/Triple").activeSelf);
	}

	[Fact]
	public void HudShowsTheStateBlinksAndHidesTheGuideForGood()
	{
		Settings.Instance.players[0].showGuide = true;
		StartMatch();
		Get<Inventory>("Player 1").weapons[Weapon.Model.Railgun] = 0;
		Fire(0.1f);
		Run("wait 0.2");
		Assert.Equal(new[] { "90", "0", "10:00", "5" }, new[] { "Player 2/HUD/Controls/Health", "Player 2/HUD/Controls/Frags", "Player 2/HUD/Controls/Clock", "Player 2/HUD/Controls/Weapons/Content/Rocket Launcher/Rockets" }.Select(Text));
		Assert.False(GameObject.Find("Player 1/HUD/Controls/Weapons/Content/Railgun").activeSelf);
		Assert.True(Get<Text>("Player 2/HUD/Controls/Health").transform.localScale.x > 1.1f);

		player1.health = 25;
		// Sixteen frames of about 1/60 s (close to 0.27 s) are sampled so that both colours of the
		// blink at 25 health appear.
		var colors = Enumerable.Range(0, 16).Select(i => Run("wait 0.0167", "show Player 1/HUD/Controls/Health")).ToList();
		Assert.Contains(colors, c => c.Contains(Color.red.ToString()));
		Assert.Contains(colors, c => c.Contains(Color.white.ToString()));

		Run("tap Player 1/HUD/Guide/Hide", "wait 0.1");
		Assert.Null(GameObject.Find("Player 1/HUD/Guide"));
		// The prefs file holds each key and its value separated by a tab.
		Assert.Contains("player_0_showGuide\t0", System.IO.File.ReadAllText(prefs));
		Assert.NotNull(GameObject.Find("Player 2/HUD/Guide"));
	}

	[Fact]
	public void PauseStopsTimeUntilResumeAndLeadsBackToTheMenu()
	{
		StartMatch();
		// Tapping Player 2's frag counter pauses both screens. Two seconds at time scale 0 leave
		// the clock at 10:00, and one second after resuming it reads 9:59.
		Run("tap Player 2/HUD/Controls/Frags", "wait 2");
		Assert.Equal(0.0f, Time.timeScale);
		Assert.True(GameObject.Find("Player 1/HUD/Pause").activeSelf);
		Assert.Equal("10:00", Text("Player 1/HUD/Controls/Clock"));

		Run("tap Player 1/HUD/Pause/Resume", "wait 1");
		Assert.False(GameObject.Find("Player 2/HUD/Pause").activeSelf);
		Assert.Equal("9:59", Text("Player 1/HUD/Controls/Clock"));

		Run("tap Player 1/HUD/Controls/Frags", "tap Player 1/HUD/Pause/Menu", "wait 0.1");
		Assert.NotNull(GameObject.Find("Menu"));
		Assert.Equal(1.0f, Time.timeScale);
	}

	[Fact]
	public void FragLimitEndsTheMatchWithVictoryAndDefeat()
	{
		Settings.Instance.fraglimit = 1;
		StartMatch();
		player2.health = 10;
		Fire(0.1f);
		Run("wait 0.1");
		Assert.Equal(new[] { "Victory", "Defeat" }, new[] { "Player 1/HUD/Result/Text", "Player 2/HUD/Result/Text" }.Select(Text));
		Assert.Equal(0.0f, Time.timeScale);
		Assert.True(GameObject.Find("Player 2/HUD/Result/Menu").activeSelf);
	}

	[Fact]
	public void TimeLimitEndsInADrawAndNoLimitNeverEnds()
	{
		Settings.Instance.timelimit = 0;
		StartMatch();
		// With a time limit of 0 there is no clock, and 61 s bring no result. With a limit of 1
		// minute, 59 s give no result and 60.1 s give a draw.
		Run("wait 61");
		Assert.Equal("", Text("Player 1/HUD/Result/Text"));
		Assert.False(GameObject.Find("Player 1/HUD/Controls/Clock").activeSelf);

		Settings.Instance.timelimit = 1;
		Engine.Load("test");
		Run("wait 59");
		Assert.Equal("", Text("Player 1/HUD/Result/Text"));
		Run("wait 1.1");
		Assert.Equal("Draw", Text("Player 2/HUD/Result/Text"));
	}

	[Fact]
	public void FarPlayerSeesUpsideDownAndEachHearsFromItsPlace()
	{
		StartMatch();
		Fire(0.1f);
		var shown = Run("show Player 1/Camera", "show Player 2/Camera", "show Audio Listener");
		Assert.Contains("Player 1/Camera  active  (0.00, 1.60, -5.00)  projection diagonal (1.73, 1.73, -1.00)", shown);
		// Player 2's projection has its x and y scales negated, which turns its view by 180
		// degrees.
		Assert.Contains("projection diagonal (-1.73, -1.73, -1.00)", shown);
		var shot = GameObject.Find("Player 1/Camera/Weapon Sway/Weapon Switch/Weapon Shooter/Blaster/Shot").transform.position;
		foreach (var listener in Object.FindObjectsOfType<VirtualAudioListener>())
		{
			Assert.Contains(listener.transform.InverseTransformPoint(shot) + "  playing Blaster", shown);
		}
	}
}
