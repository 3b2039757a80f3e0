/*
 * Drives one player's heads-up display from the Health and Inventory on its parents, refreshing
 * every label and item icon each frame. Start wires a click on the frags label to pausing the
 * Judge. It also takes this player's entry from the shared Settings, which RefreshControls applies
 * to the touch controls. ShowDamage, ShowResult and HideGuide are called from outside. ShowDamage
 * enlarges the health label, and Update eases it back to normal size.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

public class HUD : MonoBehaviour
{
	public GameObject hud;
	public GameObject respawn;
	public RectTransform joystick;
	public RectTransform trigger;
	public Text healthText;
	public Text fragsText;
	public Text timeText;
	public Graphic result;
	public GameObject rocketLauncherItem;
	public GameObject railgunItem;
	public GameObject tripleItem;
	public Text rocketsText;
	public Text slugsText;
	public Text tripleText;
	public GameObject guide;
	public float healthBlinkPeriod = 0.25f;
	public float healthDamageScale = 2.0f;
	public float healthDamageSmooth = 5.0f;

	/// <summary>
	/// Index into Settings.Instance.players, read once in Start.
	/// </summary>
	public int player;
	private Health health;
	private Inventory inventory;
	private Settings.Player settings;

	private void Start()
	{
		health = GetComponentInParent<Health>();
		inventory = GetComponentInParent<Inventory>();

		var judge = FindObjectOfType<Judge>();
		var entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.AddListener((eventData) => { judge.Pause(); });
		// Needs an EventTrigger component already on the frags label.
		fragsText.GetComponent<EventTrigger>().triggers.Add(entry);

		timeText.gameObject.SetActive(Settings.Instance.timelimit > 0);

		settings = Settings.Instance.players[player];

		RefreshControls();
	}

	private void Update()
	{
		hud.SetActive(health.health > 0);
		respawn.SetActive(health.health <= 0);

		healthText.text = "" + health.health;
		fragsText.text = "" + health.frags;

		if(Settings.Instance.timelimit > 0)
		{
			// Example: a 10-minute limit gives 600 s. At 0.3 s after load, CeilToInt(599.7) is
			// 600, shown as 10:00.
			int limit = Settings.Instance.timelimit * 60;
			int seconds = Mathf.CeilToInt(limit - Time.timeSinceLevelLoad);
			int min = seconds / 60;
			int sec = seconds % 60;
			timeText.text = string.Format("{0}:{1:00}", min, sec);
		}
		
		if(health.health <= 25)
		{
			// At 25 health or less the label is red for the first half of each period. With 0.25 s
			// that makes four red flashes a second.
			if(Mathf.Repeat(Time.time, healthBlinkPeriod) < healthBlinkPeriod / 2.0f)
			{
				healthText.color = Color.red;
			}
			else
			{
				healthText.color = Color.white;
			}
		}
		else
		{
			healthText.color = Color.white;
		}
		
		// Closes a fraction deltaTime × healthDamageSmooth of the gap to scale one each frame, so
		// ShowDamage's enlargement shrinks smoothly.
		healthText.transform.localScale = Vector3.Lerp(healthText.transform.localScale, Vector3.one, Time.deltaTime * healthDamageSmooth);

		rocketLauncherItem.SetActive(inventory.weapons[Weapon.Model.RocketLauncher] > 0);
		railgunItem.SetActive(inventory.weapons[Weapon.Model.Railgun] > 0);
		tripleItem.SetActive(inventory.effects[Effect.Type.TripleDamage] > 0.0f);

		rocketsText.text = "" + inventory.ammo[Weapon.Ammo.Rocket];
		slugsText.text = "" + inventory.ammo[Weapon.Ammo.Slug];
		tripleText.text = "" + Mathf.CeilToInt(inventory.effects[Effect.Type.TripleDamage]);
	}

	public void RefreshControls()
	{
		joystick.sizeDelta = new Vector2(settings.joystickSize, settings.joystickSize);
		joystick.GetComponentInParent<Joystick>().radius = settings.joystickSize / 2.0f;
		trigger.sizeDelta = new Vector2(settings.triggerSize, settings.triggerSize);
		trigger.anchoredPosition = settings.triggerPosition;

		// Unity's object truth test also fails for a guide that HideGuide has already destroyed.
		if(guide && !settings.showGuide)
		{
			Destroy(guide);
		}
	}

	public void ShowDamage()
	{
		healthText.transform.localScale = new Vector3(healthDamageScale, healthDamageScale, healthDamageScale);
	}

	public void ShowResult()
	{
		// Needs at least two Health components. A tie at the top counts as a draw, even when this
		// player is part of it.
		var players = FindObjectsOfType<Health>();
		players = players.OrderByDescending(p => p.frags).ToArray();

		var text = result.GetComponentInChildren<Text>();

		if(players[0].frags == players[1].frags)
		{
			text.text = "Draw";
			result.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		}
		else if(players[0] == health)
		{
			text.text = "Victory";
			result.color = new Color(1.0f, 0.75f, 0.25f, 0.5f);
		}
		else
		{
			text.text = "Defeat";
			result.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		}

		result.gameObject.SetActive(true);
	}

	public void HideGuide()
	{
		// Player settings are shared by reference, so this change is already in Settings.Instance
		// when Save writes it.
		settings.showGuide = false;
		Settings.Instance.Save();
		Destroy(guide);
	}
}
