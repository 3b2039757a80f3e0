/*
 * Checks what the host's show command reports: for the menu's parts, their drawing, text and
 * sound, and in a match, the joystick ring and the weapon selector under touch.
 */
using UnityEngine;
using Xunit;

public class PartsTests : Play
{
	[Fact]
	public void MenuPartsDrawCountAndSound()
	{
		var shown = Run("wait 0.5", "tap Menu/Settings 1/Save", "show Menu");
		Assert.Equal(60, Application.targetFrameRate);
		Assert.Contains("Menu  active  (0.00, 0.00, 0.00)  playing Click", shown);
		Assert.Contains("Menu/FPS  active  (480.00, 920.00, 0.00)  \"60\"", shown);
		// The preview draws no vertices of its own, while its joystick and trigger draw their own
		// meshes.
		Assert.Contains("Menu/Settings 1/Preview  active  (0.00, -700.00, 0.00)  RGBA(1.000, 1.000, 1.000, 1.000) 0 vertices", shown);
		Assert.Contains("Preview/Joystick  active  (-108.00, -700.00, 0.00)  RGBA(1.000, 1.000, 1.000, 1.000) 432 vertices", shown);
		Assert.Contains("Corner/Trigger  active  (136.00, -812.00, 0.00)  RGBA(1.000, 1.000, 1.000, 1.000) 288 vertices", shown);
	}

	[Fact]
	public void RingHoleLetsTouchesThroughAndSelectorUnmasksWhilePressed()
	{
		StartMatch();
		// A press at the centre of the joystick base falls in the ring's hole and passes through,
		// leaving the joystick hidden. A press at 78 px hits the ring and shows the joystick.
		Assert.Contains("passes through", Run("down Player 1/HUD/Controls/Joystick/Base 0 0"));
		Assert.Contains("alpha 0", Run("show Player 1/HUD/Controls/Joystick"));
		Assert.Contains("alpha 1", Run("down Player 1/HUD/Controls/Joystick/Base 78 0", "show Player 1/HUD/Controls/Joystick"));

		var pressed = Run("down Player 2/HUD/Controls/Weapons 0 0", "show Player 2/HUD/Controls/Weapons");
		Assert.Contains("disabled Mask", pressed);
		Assert.Contains("Weapons/Border  active", pressed);
		var released = Run("up Player 2/HUD/Controls/Weapons", "show Player 2/HUD/Controls/Weapons");
		Assert.DoesNotContain("disabled Mask", released);
		Assert.Contains("Weapons/Border  inactive", released);
		Assert.False(Get<CharacterController>("Player 2").detectCollisions);
	}
}
