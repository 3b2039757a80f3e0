/*
 * Plays Player 1's touch controls in a match: the floating joystick, the touchpad and trigger for
 * looking and firing, running out of ammo, rockets, the weapon selector and weapon sway. Select
 * drags the selector to a weapon by index. Positions, rotations, health and inventory are asserted
 * after a given game time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WeaponTests : Play
{
	private const string Joystick = "Player 1/HUD/Controls/Joystick";
	private const string Touchpad = "Player 1/HUD/Controls/Touchpad";
	private const string Trigger = "Player 1/HUD/Controls/Corner/Trigger";
	private const string Selector = "Player 1/HUD/Controls/Weapons";
	private const string Switch = "Player 1/Camera/Weapon Sway/Weapon Switch";
	private const string Shooter = Switch + "/Weapon Shooter";

	private static Vector3 position
	{
		get { return GameObject.Find("Player 1").transform.position; }
	}

	/// <summary>
	/// Presses the selector, drags 10 px left, then drags to index × -200 px before lifting; for
	/// index 2 the drag ends at -400.
	/// </summary>
	private string Select(int index)
	{
		return Run("down " + Selector + " 0 0", "drag " + Selector + " -10 0", "drag " + Selector + " " + (index * -200) + " 0", "up " + Selector);
	}

	[Fact]
	public void FloatingJoystickWalksBySettingsSize()
	{
		Settings.Instance.players[0].joystickSize = 200;
		StartMatch();
		// With size 200, a 50 px drag moves the player 2.5 units in one second, from z -5 to -2.5.
		// Releasing stops the player there and hides the joystick.
		Run("down " + Joystick + " 0 0", "drag " + Joystick + " 0 50", "wait 1");
		Assert.Equal(new Vector3(0, 1, -2.5f).ToString(), position.ToString());
		Assert.Equal(1.0f, Get<CanvasGroup>(Joystick).alpha);

		Run("up " + Joystick, "wait 1");
		Assert.Equal(-2.5f, position.z, 1);
		Assert.Equal(0.0f, Get<CanvasGroup>(Joystick).alpha);
	}

	[Fact]
	public void JoystickHasADeadZoneALimitAndOneFinger()
	{
		Settings.Instance.players[0].joystickSize = 160;
		StartMatch();
		// An 8 px drag at size 160 stays in the dead zone, so the player does not move.
		Run("down " + Joystick + " 0 0", "drag " + Joystick + " 0 8", "wait 1");
		Assert.Equal(-5.0f, position.z, 2);

		// The first finger is never lifted. A 500 px drag still moves the player only 5 units in
		// one second and pins the stick at (-270, -400).
		Run("down " + Joystick + "/Base 78 0", "drag " + Joystick + "/Base 0 0", "drag " + Joystick + " 0 500", "wait 1");
		Assert.Equal(0.0f, position.z, 1);
		Assert.Equal(new Vector3(-270, -400, 0).ToString(), GameObject.Find(Joystick + "/Stick").transform.position.ToString());
	}

	[Fact]
	public void TouchpadAndTriggerLookByTheSensitivityAndATapJumps()
	{
		Settings.Instance.players[0].sensitivity = 4;
		StartMatch();
		Run("down " + Touchpad + " 0 0", "drag " + Touchpad + " 10 0", "drag " + Touchpad + " 110 0", "up " + Touchpad);
		// At sensitivity 4, the 100 px from 10 to 110 turn the player 20 degrees, which is 0.2
		// degrees per pixel. The trigger pitches the camera by the same rule.
		Assert.Equal(20.0f, GameObject.Find("Player 1").transform.rotation.eulerAngles.y, 1);

		Run("down " + Trigger + " 0 0", "drag " + Trigger + " 0 10", "drag " + Trigger + " 0 -90", "up " + Trigger);
		Assert.Equal(20.0f, GameObject.Find("Player 1/Camera").transform.localRotation.eulerAngles.x, 1);

		// The drag before the press is ignored, and a -10000 px drag stops the pitch at 85
		// degrees.
		Run("drag " + Touchpad + " 0 0", "down " + Touchpad + " 0 0", "drag " + Touchpad + " 0 10", "drag " + Touchpad + " 0 -10000", "up " + Touchpad);
		Assert.Equal(85.0f, GameObject.Find("Player 1/Camera").transform.localRotation.eulerAngles.x, 1);

		Run("tap " + Touchpad, "wait 0.2");
		Assert.True(position.y > 1.5f);
	}

	[Fact]
	public void HoldingTheTriggerFiresAtTheRateAndHitsThroughPlayers()
	{
		StartMatch();
		Run("down " + Trigger + " 0 0", "wait 0.1");
		Assert.NotEqual(Vector3.zero.ToString(), GameObject.Find(Shooter).transform.localPosition.ToString());
		Assert.Equal(Color.red, Get<UnityEngine.UI.Graphic>("Player 1/HUD/Hit").color);

		Run("wait 0.9", "up " + Trigger);
		// After one second of holding, Player 2 has lost 50 (five 10-point shots) and is pushed
		// back beyond z 5.
		Assert.Equal(50, Get<Health>("Player 2").health);
		Assert.True(GameObject.Find("Player 2").transform.position.z > 5.0f);

		// Through the player to the pillar, which stops the shot.
		Place("Player 1", new Vector3(4, 1, -8), 0);
		Place("Player 2", new Vector3(4, 1, -3), 180);
		// Health falls from 50 to 40 and the trail ends at z -1. Once Player 2 stands at z 5, half
		// a second of firing does no damage.
		Run("down " + Trigger + " 0 0", "wait 0.1", "up " + Trigger);
		Assert.Equal(40, Get<Health>("Player 2").health);
		Assert.Equal(-1.0f, Object.FindObjectsOfType<Trail>().Last().hit.z, 2);
		Place("Player 2", new Vector3(4, 1, 5), 180);
		Run("down " + Trigger + " 0 0", "wait 0.5", "up " + Trigger);
		Assert.Equal(40, Get<Health>("Player 2").health);
	}

	[Fact]
	public void OutOfAmmoTheBestWeaponLeftIsTakenAndNoShotIsFired()
	{
		StartMatch();
		var inventory = Get<Inventory>("Player 1");
		inventory.ammo[Weapon.Ammo.Slug] = 1;
		Select(2);
		// The switch waits while the railgun's shot cools down.
		Run("wait 1.1", "down " + Trigger + " 0 0", "wait 0.1", "up " + Trigger, "wait 2.5");
		// The single slug takes Player 2 from 100 to 20 and empties the railgun, so after 2.5 s
		// the switch is on weapon 1.
		Assert.Equal(0, inventory.ammo[Weapon.Ammo.Slug]);
		Assert.Equal(20, Get<Health>("Player 2").health);
		Assert.Equal(1, Get<WeaponSwitch>(Switch).currentWeapon);

		inventory.ammo[Weapon.Ammo.Rocket] = 0;
		Run("down " + Trigger + " 0 0", "wait 1", "up " + Trigger);
		Assert.Equal(1, Get<WeaponSwitch>(Switch).currentWeapon);
		Assert.Empty(Object.FindObjectsOfType<RocketProjectile>());
	}

	[Fact]
	public void RocketFliesAndExplodesWithSplashDamageButSparesItsOwner()
	{
		StartMatch();
		Place("Player 1", new Vector3(4, 1, -3), 0);
		Place("Player 2", new Vector3(6.5f, 1, -2), 180);
		Select(1);
		Run("wait 1.1", "down " + Trigger + " 0 0", "wait 0.05", "up " + Trigger);
		var rocket = Object.FindObjectOfType<RocketProjectile>();
		// 0.05 s after firing, the rocket is in flight between z -2.5 and -1.1. 0.1 s later it has
		// burst at z -1, killing Player 2 and pushing it toward +x. Player 1 gets the frag and
		// keeps 100 health.
		Assert.InRange(rocket.transform.position.z, -2.5f, -1.1f);

		Run("wait 0.1");
		Assert.Equal(-1.0f, rocket.transform.position.z, 2);
		Assert.True(rocket.explosion.activeSelf);
		Assert.False(rocket.GetComponentInChildren<ParticleSystem>().isPlaying);
		Assert.False(rocket.transform.Find("Sound").GetComponent<VirtualAudioSource>().isPlaying);
		Assert.True(Get<Health>("Player 2").health <= 0);
		Assert.True(Get<PlayerController>("Player 2").velocity.x > 0);
		Assert.Equal(1, Get<Health>("Player 1").frags);
		Assert.Equal(100, Get<Health>("Player 1").health);

		Run("wait 2");
		Assert.False(rocket);
	}

	[Fact]
	public void SelectorSwitchesLoweringAndRaisingAndRefusesWeaponsNotOwned()
	{
		StartMatch();
		var weaponSwitch = Get<WeaponSwitch>(Switch);
		Select(1);
		Run("wait 0.25");
		Select(2);
		Run("wait 0.25");
		// Choosing weapon 2 during the switch to 1 lowers the switch to y -0.3 and raises it again
		// 0.6 s later. Only the third weapon ends up active.
		Assert.Equal(-0.3f, weaponSwitch.transform.localPosition.y, 1);
		Run("wait 0.6");
		Assert.Equal(0.0f, weaponSwitch.transform.localPosition.y, 3);
		Assert.Equal(new[] { false, false, true }, weaponSwitch.weapons.Select(w => w.gameObject.activeSelf));

		Get<Inventory>("Player 1").weapons[Weapon.Model.Railgun] = 0;
		Get<Inventory>("Player 1").weapons[Weapon.Model.RocketLauncher] = 0;
		// With neither weapon owned, SwitchWeapon(1) is refused at once, and the selector hides
		// the Rocket Launcher entry.
		weaponSwitch.SwitchWeapon(1);
		Assert.False(weaponSwitch.isSwitching);
		Run("wait 0.1");
		Assert.False(GameObject.Find(Selector + "/Content/Rocket Launcher").activeSelf);
	}

	[Fact]
	public void WeaponSwaysWhileMovingAndTurning()
	{
		StartMatch();
		Run("wait 1", "down " + Joystick + " 0 0", "drag " + Joystick + " 0 80", "down " + Touchpad + " 0 0", "drag " + Touchpad + " 10 0", "drag " + Touchpad + " 60 0", "wait 0.05");
		var sway = GameObject.Find("Player 1/Camera/Weapon Sway").transform;
		// Walking forward and turning right push the sway back along z and yaw it between -20 and
		// -1 degrees.
		Assert.True(sway.localPosition.z < 0);
		Assert.InRange(sway.localRotation.eulerAngles.y, 340, 359);
	}
}
