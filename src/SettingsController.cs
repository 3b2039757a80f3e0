/*
 * Edits one player's entry in Settings.Instance.players, picked by the player index. Slider
 * handlers write values into it and resize or move the joystick and trigger previews, and Reset
 * restores defaults. Nothing persists until Save.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour
{
	public Slider sensitivity, joystickSize, triggerSize;
	public RectTransform joystick, trigger;
	public int player;
	Settings.Player settings;
	
	void Start()
	{
		settings = Settings.Instance.players[player];
		RefreshSliders();
		RefreshJoystick();
		RefreshTrigger();
	}

	public void SensitivityChanged(float value)
	{
		settings.sensitivity = value;
	}

	public void JoystickSizeChanged(float value)
	{
		settings.joystickSize = value;
		RefreshJoystick();
	}
	
	public void TriggerSizeChanged(float value)
	{
		settings.triggerSize = value;
		RefreshTrigger();
	}

	public void TriggerPositionChanged()
	{
		// Copies whatever anchoredPosition the trigger currently has, so it must run after the
		// trigger has been moved.
		settings.triggerPosition = trigger.anchoredPosition;
	}

	public void Reset()
	{
		settings.sensitivity = 4.0f;
		settings.joystickSize = 160.0f;
		settings.triggerSize = 200.0f;
		settings.triggerPosition = new Vector2(-200.0f, 200.0f);

		RefreshJoystick();
		RefreshTrigger();
		// Sliders are refreshed last, after the settings are written, so any value-changed
		// callback they raise reads the defaults.
		RefreshSliders();
	}

	public void Save()
	{
		Settings.Instance.Save();
	}

	private void RefreshSliders()
	{
		sensitivity.value = settings.sensitivity;
		joystickSize.value = settings.joystickSize;
		triggerSize.value = settings.triggerSize;
	}

	private void RefreshJoystick()
	{
		var size = settings.joystickSize;
		joystick.sizeDelta = new Vector2(size, size);
	}
	
	private void RefreshTrigger()
	{
		var size = settings.triggerSize;
		trigger.sizeDelta = new Vector2(size, size);
		trigger.anchoredPosition = settings.triggerPosition;
	}
}
