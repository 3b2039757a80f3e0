/*
 * Checks the start menu: the fraglimit and timelimit pickers, the start button with its loading
 * indicator, the Facebook link, and player 2's control settings, whose saved values are read back
 * by a fresh Settings.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void PickersShowTheSavedLimitsAndSaveAnother()
	{
		Settings.Instance.fraglimit = 20;
		Settings.Instance.timelimit = 0;
		Run("wait 0.1");
		// The picker centres the entry of the saved value at x 0, to one decimal place.
		Assert.Equal(0.0f, GameObject.Find("Menu/Fraglimit/Content/20").transform.position.x, 1);
		Assert.Equal(0.0f, GameObject.Find("Menu/Timelimit/Content/No limit").transform.position.x, 1);

		// A 200 px drag to the left moves the fraglimit picker from 20 to 25 within 0.5 s, and the
		// new value is written to the prefs file.
		Run("down Menu/Fraglimit 0 0", "drag Menu/Fraglimit -100 0", "drag Menu/Fraglimit -200 0", "up Menu/Fraglimit", "wait 0.5");
		Assert.Equal(25, Settings.Instance.fraglimit);
		Assert.Contains("fraglimit\t25", File.ReadAllText(prefs));
		Assert.Equal(0.0f, GameObject.Find("Menu/Fraglimit/Content/25").transform.position.x, 1);
	}

	[Fact]
	public void StartShowsTheIndicatorThenLoadsTheMatch()
	{
		Run("wait 0.1", "tap Menu/Start");
		Assert.False(GameObject.Find("Menu/Start").activeSelf);
		Assert.True(GameObject.Find("Menu/Loading").activeSelf);

		Run("wait 0.1");
		Assert.Null(GameObject.Find("Menu"));
		Assert.NotNull(GameObject.Find("Player 2/HUD"));
	}

	[Fact]
	public void FacebookButtonOpensThePage()
	{
		Assert.Contains("Open URL: https://www.facebook.com/examplegamepage", Run("wait 0.1", "tap Menu/Facebook"));
	}

	[Fact]
	public void ControlsSettingsAreSavedForTheNextRun()
	{
		// Presses at local x 300, -300 and 0 set the three sliders by where each press falls along
		// the slider's width. The preview drags then move the trigger to (-150, 220).
		Run("wait 0.1", "tap Menu/Settings 2/Reset",
			"down Menu/Settings 2/Sensitivity 300 0", "up Menu/Settings 2/Sensitivity",
			"down Menu/Settings 2/Joystick Size -300 0", "up Menu/Settings 2/Joystick Size",
			"down Menu/Settings 2/Trigger Size 0 0", "up Menu/Settings 2/Trigger Size",
			"down Menu/Settings 2/Preview 0 0", "drag Menu/Settings 2/Preview 10 0", "drag Menu/Settings 2/Preview 50 20", "up Menu/Settings 2/Preview",
			"tap Menu/Settings 2/Save");
		Assert.Equal(new Vector2(-150, 220).ToString(), Get<RectTransform>("Menu/Settings 2/Preview/Corner/Trigger").anchoredPosition.ToString());

		PlayerPrefs.path = prefs;
		// CreateInstance with nonPublic set builds a new Settings instead of using
		// Settings.Instance, so player 2's values here can only come from the prefs file.
		var next = ((Settings)Activator.CreateInstance(typeof(Settings), true)).players[1];
		Assert.Equal(new[] { 10f, 80f, 250f }, new[] { next.sensitivity, next.joystickSize, next.triggerSize });
		Assert.Equal(new Vector2(-150, 220).ToString(), next.triggerPosition.ToString());

		Run("tap Menu/Settings 2/Reset");
		Assert.Equal(4, Get<Slider>("Menu/Settings 2/Sensitivity").value);
		Assert.Equal(new Vector2(200, 200).ToString(), Get<RectTransform>("Menu/Settings 2/Preview/Corner/Trigger").sizeDelta.ToString());
	}
}
