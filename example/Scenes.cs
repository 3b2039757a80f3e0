/*
 * Builds the menu and match scenes in code. Register maps each scene name to a builder, and each
 * builder makes GameObjects with Make or Ui, sets their fields and wires their events. Ui objects
 * are RectTransforms placed by anchoredPosition and sizeDelta, in units from the parent's centre,
 * and Picker, Slider, Button and Label are all built on Ui. The menu holds the match limits,
 * Start, and two settings panels, one per player, with the second turned to face the far end. The
 * match builds a floor, a pillar, four spawn points, a power-up, inactive rocket and trail
 * objects, and two players, each with a camera, three weapons and a HUD. It then gives the Judge
 * each HUD's Pause and Result/Menu objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the scenes "menu" and "test" in code, as the scene files would hold them. The screen is
/// 1080 by 1920 units around its centre; each player has one half of it.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		Engine.scenes["menu"] = Menu;
		// The match builder is registered under the name test.
		Engine.scenes["test"] = Match;
	}

	private static void Menu()
	{
		var menu = Ui("Menu", null, 0, 0, 1080, 1920, typeof(UISounds), typeof(TargetFrameRate), typeof(StartController));
		menu.GetComponent<TargetFrameRate>().targetFrameRate = 60;
		menu.GetComponent<AudioSource>().clip = new AudioClip { name = "Click", length = 0.2f };
		var start = menu.GetComponent<StartController>();
		start.fraglimit = Picker("Fraglimit", menu.transform, 0, 200, "5", "10", "15", "20", "25", "30");
		start.fraglimit.onIndexChanged.AddListener(start.FraglimitChanged);
		start.timelimit = Picker("Timelimit", menu.transform, 0, 80, "No limit", "5", "10", "15", "20", "30");
		start.timelimit.onIndexChanged.AddListener(start.TimelimitChanged);
		start.start = Button("Start", menu.transform, 0, -40, start.StartGame);
		// Loading sits where Start is, at (0, -40), and starts hidden.
		start.indicator = Label("Loading", menu.transform, 0, -40, "Loading...").gameObject;
		start.indicator.SetActive(false);
		Button("Facebook", menu.transform, 0, -160, start.OpenFacebookPage);
		// This places the FPS label near the top right corner: the screen's right edge is at x 540
		// and its top at y 960.
		Label("FPS", menu.transform, 480, 920, "").gameObject.AddComponent<FPS>();
		// Player 0's panel sits in the lower half at y -600; player 1's, at y 600, is turned 180
		// degrees to face the far end.
		SettingsPanel("Settings 1", menu.transform, -600, 0);
		SettingsPanel("Settings 2", menu.transform, 600, 1).transform.localRotation = Quaternion.Euler(0, 0, 180);
	}

	/// <summary>
	/// One player's controls: the sliders, the previews at the HUD's scale turned down, the trigger
	/// preview moved by a drag, Reset and Save.
	/// </summary>
	private static GameObject SettingsPanel(string name, Transform parent, float y, int player)
	{
		var panel = Ui(name, parent, 0, y, 1080, 700, typeof(SettingsController));
		var controller = panel.GetComponent<SettingsController>();
		controller.player = player;
		// Ranges: sensitivity 1 to 10, joystick size 80 to 320, trigger size 100 to 400. The three
		// sliders are stacked 80 units apart, starting from y 300.
		controller.sensitivity = Slider("Sensitivity", panel.transform, 300, 1, 10, controller.SensitivityChanged);
		controller.joystickSize = Slider("Joystick Size", panel.transform, 220, 80, 320, controller.JoystickSizeChanged);
		controller.triggerSize = Slider("Trigger Size", panel.transform, 140, 100, 400, controller.TriggerSizeChanged);
		// The preview has the HUD's 1080 by 960 size, so at scale 0.4 it shows as 432 by 384.
		var preview = Ui("Preview", panel.transform, 0, -100, 1080, 960, typeof(EmptyGraphic), typeof(ScrollRect), typeof(EventTrigger));
		preview.transform.localScale = new Vector3(0.4f, 0.4f, 1);
		controller.joystick = Ring("Joystick", preview.transform, -270);
		// Like the HUD's trigger, it hangs from a zero-size Corner at (540, -480), which is the
		// preview's bottom right corner.
		controller.trigger = Rect(Ui("Trigger", Ui("Corner", preview.transform, 540, -480, 0, 0).transform, 0, 0, 0, 0, typeof(Circle)));
		// As the ScrollRect's content, the trigger moves when the preview is dragged, and the end
		// of the drag reports the new position.
		preview.GetComponent<ScrollRect>().content = controller.trigger;
		On(preview, EventTriggerType.EndDrag, e => controller.TriggerPositionChanged());
		Button("Reset", panel.transform, -200, -300, controller.Reset);
		Button("Save", panel.transform, 200, -300, controller.Save);
		return panel;
	}

	private static void Match()
	{
		var judge = Make("Judge", null, typeof(Judge)).GetComponent<Judge>();
		Make("Spawner", null, typeof(Spawner));
		Make("Audio Listener", null, typeof(AudioListener));
		// The floor is centred at y -0.5 with height 1, so its top is at y 0; the pillar, 3 high
		// and centred at 1.5, stands on it.
		Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
		Box("Pillar", new Vector3(4, 1.5f, 0), new Vector3(2, 3, 2));
		// There is one spawn in each quarter of the floor, 8 units from the middle along x and z
		// and 1 unit up.
		foreach (var position in new[] { new Vector3(-8, 1, -8), new Vector3(8, 1, 8), new Vector3(-8, 1, 8), new Vector3(8, 1, -8) })
		{
			var spawn = Make("Spawn", null);
			spawn.tag = "Respawn";
			spawn.transform.position = position;
			// Facing the middle of the level.
			spawn.transform.rotation = Quaternion.LookRotation(new Vector3(-position.x, 0, -position.z), Vector3.up);
		}

		// This is a 1 by 2 by 1 trigger box at the middle of the floor; the Effect's model is a
		// child of it.
		var triple = Box("Triple Damage", new Vector3(0, 1, 0), new Vector3(1, 2, 1));
		triple.GetComponent<BoxCollider>().isTrigger = true;
		var effect = triple.AddComponent<Effect>();
		effect.model = Make("Model", triple.transform);

		var prefabs = Make("Prefabs", null);
		// Prefabs is made inactive before the trail and rocket are created under it, so they are
		// inactive in the hierarchy from the start.
		prefabs.SetActive(false);
		var trail = Make("Trail", prefabs.transform, typeof(Trail)).GetComponent<Trail>();
		var rocket = Make("Rocket", prefabs.transform, typeof(RocketProjectile)).GetComponent<RocketProjectile>();
		Make("Smoke", rocket.transform, typeof(ParticleSystem));
		// The rocket's own sound plays on awake and loops. Its explosion's sound plays on awake
		// without looping, and the explosion starts inactive.
		Sound("Sound", rocket.transform, 1, true, true);
		rocket.explosion = Make("Explosion", rocket.transform, typeof(ParticleSystem));
		Sound("Sound", rocket.explosion.transform, 1, true, false);
		rocket.explosion.SetActive(false);

		var huds = new[] { Player(0, judge, trail, rocket), Player(1, judge, trail, rocket) };
		// These objects are found by name, so the Pause and Result/Menu objects built in Player
		// must keep those names; otherwise Find gives null and this line throws.
		judge.pausePanels = huds.Select(h => h.transform.Find("Pause").gameObject).ToArray();
		judge.menuButtons = huds.Select(h => h.transform.Find("Result/Menu").gameObject).ToArray();
	}

	private static HUD Player(int index, Judge judge, Trail trail, Projectile rocket)
	{
		var player = Make("Player " + (index + 1), null, typeof(CharacterController), typeof(Health), typeof(Inventory), typeof(PlayerController), typeof(Test));
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer(index == 0 ? "Player A" : "Player B");
		var inventory = player.GetComponent<Inventory>();
		// These replace the defaults: one of each of the three weapon models, and 5 and 10 of the
		// two ammo kinds, by enum index.
		inventory.startWeapons = new[] { 1, 1, 1 };
		inventory.startAmmo = new[] { 5, 10 };
		var controller = player.GetComponent<PlayerController>();
		controller.player = index;

		var camera = Make("Camera", player.transform, typeof(Camera), typeof(VirtualAudioListener));
		camera.transform.localPosition = new Vector3(0, 0.6f, 0);
		if (index == 1)
		{
			// The far player holds the other end of the device.
			camera.AddComponent<UpsideDownCamera>();
		}
		// The chain camera, sway, switch, shooter, weapons means each stage moves every weapon
		// below it.
		var sway = Make("Weapon Sway", camera.transform, typeof(WeaponSway));
		sway.GetComponent<WeaponSway>().target = camera.transform;
		var weaponSwitch = Make("Weapon Switch", sway.transform, typeof(WeaponSwitch)).GetComponent<WeaponSwitch>();
		weaponSwitch.hiddenPosition = new Vector3(0, -0.3f, 0);
		weaponSwitch.hiddenRotation = new Vector3(30, 0, 0);
		var shooter = Make("Weapon Shooter", weaponSwitch.transform, typeof(WeaponShooter)).GetComponent<WeaponShooter>();
		// The order matches the Weapons picker's labels, so picker index i names weapons[i]. The
		// numbers after the ammo kind are ammo per shot, damage, period and knockback.
		weaponSwitch.weapons = new[]
		{
			Gun("Blaster", shooter.transform, camera.transform, Weapon.Model.Blaster, Weapon.Ammo.Rocket, 0, 10, 0.2f, 1),
			Gun("Rocket Launcher", shooter.transform, camera.transform, Weapon.Model.RocketLauncher, Weapon.Ammo.Rocket, 1, 100, 0.8f, 10),
			Gun("Railgun", shooter.transform, camera.transform, Weapon.Model.Railgun, Weapon.Ammo.Slug, 1, 80, 1.5f, 5)
		};
		foreach (var weapon in weaponSwitch.weapons)
		{
			weapon.trail = trail;
		}
		// Only the Rocket Launcher is given the projectile type, the rocket and a radius of 3.
		weaponSwitch.weapons[1].type = Weapon.Type.Projectile;
		weaponSwitch.weapons[1].projectile = rocket;
		weaponSwitch.weapons[1].radius = 3;

		// The HUD: the near player's half of the screen below, the far player's above and turned.
		var root = Ui("HUD", player.transform, 0, index == 0 ? -480 : 480, 1080, 960, typeof(HUD));
		root.transform.localRotation = Quaternion.Euler(0, 0, index * 180);
		var hud = root.GetComponent<HUD>();
		hud.player = index;
		// All controls are children of Controls, so they can be hidden in one step. The hit ring,
		// guide, respawn, result and pause objects are built on the root and stay apart from them.
		hud.hud = Ui("Controls", root.transform, 0, 0, 1080, 960);
		var controls = hud.hud.transform;
		hud.healthText = Label("Health", controls, -400, 400, "");
		hud.fragsText = Label("Frags", controls, 400, 400, "");
		hud.fragsText.gameObject.AddComponent<EventTrigger>();
		hud.timeText = Label("Clock", controls, 0, 400, "");

		// The joystick covers the left half, from x -540 to 0, and the touchpad beside it covers
		// the right half, from 0 to 540.
		var joystick = Ui("Joystick", controls, -270, 0, 540, 960, typeof(EmptyGraphic), typeof(Joystick)).GetComponent<Joystick>();
		joystick.deadZone = 10;
		joystick.fadePeriod = 0.5f;
		// The same ring is both the joystick's base and the HUD's joystick reference.
		joystick.baseGraphic = hud.joystick = Ring("Base", joystick.transform, 0);
		joystick.stickGraphic = Rect(Ui("Stick", joystick.transform, 0, 0, 80, 80, typeof(Circle)));
		joystick.onAxisChanged.AddListener(controller.Move);

		var touchpad = Ui("Touchpad", controls, 270, 0, 540, 960, typeof(EmptyGraphic), typeof(Touchpad)).GetComponent<Touchpad>();
		touchpad.onFingerMovedEvent.AddListener(controller.Look);
		touchpad.onFingerTapEvent.AddListener(controller.Jump);

		// Pointer-down and pointer-up on the trigger start and stop firing, and its drags go to
		// the touchpad, so a finger holding fire can also look.
		var trigger = Ui("Trigger", Ui("Corner", controls, 540, -480, 0, 0).transform, 0, 0, 0, 0, typeof(Circle), typeof(EventTrigger));
		hud.trigger = Rect(trigger);
		On(trigger, EventTriggerType.PointerDown, e => shooter.Shoot(true));
		On(trigger, EventTriggerType.PointerUp, e => shooter.Shoot(false));
		On(trigger, EventTriggerType.BeginDrag, touchpad.BeginDrag);
		On(trigger, EventTriggerType.Drag, touchpad.Drag);

		var selector = Picker("Weapons", controls, 0, -400, "Blaster", "Rocket Launcher", "Railgun");
		selector.onIndexChanged.AddListener(weaponSwitch.SwitchWeapon);
		weaponSwitch.weaponSelector = selector;
		var observer = selector.gameObject.AddComponent<InventoryObserver>();
		observer.mask = selector.gameObject.AddComponent<Mask>();
		observer.border = Ui("Border", selector.transform, 0, 0, 200, 120, typeof(EmptyGraphic));
		observer.border.SetActive(false);
		var items = selector.GetComponent<ScrollRect>().content;
		// Picker builds one Content child per label in order, so children 1 and 2 are the Rocket
		// Launcher and Railgun labels.
		hud.rocketLauncherItem = items.GetChild(1).gameObject;
		hud.railgunItem = items.GetChild(2).gameObject;
		hud.rocketsText = Label("Rockets", items.GetChild(1), 0, -40, "");
		hud.slugsText = Label("Slugs", items.GetChild(2), 0, -40, "");
		hud.tripleItem = Label("Triple", controls, 0, 300, "Triple damage").gameObject;
		hud.tripleText = Label("Time", hud.tripleItem.transform, 0, -40, "");

		Ring("Hit", root.transform, 0).gameObject.AddComponent<HitIndicator>();
		hud.guide = Label("Guide", root.transform, 0, 100, "Left half: move. Right half: look, tap to jump. Circle: fire.").gameObject;
		Button("Hide", hud.guide.transform, 0, -100, hud.HideGuide);
		hud.respawn = Label("Respawn", root.transform, 0, 0, "Fragged").gameObject;
		Button("Button", hud.respawn.transform, 0, -100, player.GetComponent<Health>().Respawn);
		// Shown from the start but clear: HUD.ShowResult fills it in.
		hud.result = Ui("Result", root.transform, 0, 0, 1080, 960, typeof(Image)).GetComponent<Graphic>();
		hud.result.color = new Color(0, 0, 0, 0);
		Label("Text", hud.result.transform, 0, 0, "");
		// This button stays hidden until the Judge shows menuButtons at the end of the match.
		Button("Menu", hud.result.transform, 0, -100, judge.Menu).SetActive(false);
		var pause = Ui("Pause", root.transform, 0, 0, 1080, 960, typeof(Image));
		pause.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);
		Button("Resume", pause.transform, 0, 100, judge.Resume);
		Button("Menu", pause.transform, 0, -100, judge.Menu);
		// Pause is deactivated after its children are added; the Judge shows it when the game is
		// paused.
		pause.SetActive(false);
		return hud;
	}

	private static Weapon Gun(string name, Transform parent, Transform target, Weapon.Model model, Weapon.Ammo ammo, int ammoPerShot, int damage, float period, float knockback)
	{
		// WeaponSnap's hand anchors stay unset: there is no weapon model to hold.
		var weapon = Make(name, parent, typeof(Weapon), typeof(WeaponSnap)).GetComponent<Weapon>();
		weapon.model = model;
		weapon.ammo = ammo;
		weapon.ammoPerShot = ammoPerShot;
		weapon.damage = damage;
		weapon.period = period;
		weapon.knockback = knockback;
		weapon.target = target;
		// Inside the player's own box, which the shot's ray therefore does not meet.
		weapon.muzzle = Make("Muzzle", weapon.transform).transform;
		weapon.muzzle.localPosition = new Vector3(0.2f, -0.2f, 0.3f);
		weapon.clip = new AudioClip { name = name, length = 0.3f };
		weapon.shot = Sound("Shot", weapon.transform, 0.3f, false, false);
		weapon.triple = Sound("Triple", weapon.transform, 0.3f, false, false);
		weapon.recoilPositionVelocity = new Vector3(0, 0, -1);
		weapon.recoilRotationVelocity = new Vector3(-20, 0, 0);
		return weapon;
	}

	private static VirtualAudioSource Sound(string name, Transform parent, float length, bool playOnAwake, bool loop)
	{
		var sound = Make(name, parent, typeof(VirtualAudioSource)).GetComponent<VirtualAudioSource>();
		// The clip is named after the parent and the sound, so a rocket's clip is called Rocket
		// Sound and its explosion's clip Explosion Sound.
		sound.clip = new AudioClip { name = parent.name + " " + name, length = length };
		sound.playOnAwake = playOnAwake;
		sound.loop = loop;
		return sound;
	}

	private static GameObject Box(string name, Vector3 position, Vector3 size)
	{
		// The box has no parent, so its position is in world space.
		var box = Make(name, null, typeof(BoxCollider));
		box.transform.position = position;
		box.GetComponent<BoxCollider>().size = size;
		return box;
	}

	/// <summary>
	/// A scrolling list of labels, one a value, that snaps to the one in the middle.
	/// </summary>
	private static ScrollSnap Picker(string name, Transform parent, float x, float y, params string[] labels)
	{
		var picker = Ui(name, parent, x, y, 200, 100, typeof(EmptyGraphic), typeof(ScrollSnap));
		var content = Ui("Content", picker.transform, 0, 0, 0, 0);
		for (int i = 0; i < labels.Length; i++)
		{
			// Labels are 200 apart, the same as the picker's width, so one fits its window at a
			// time; Railgun, the third, sits at x 400.
			Label(labels[i], content.transform, i * 200, 0, labels[i]);
		}
		picker.GetComponent<ScrollRect>().content = Rect(content);
		return picker.GetComponent<ScrollSnap>();
	}

	private static Slider Slider(string name, Transform parent, float y, float min, float max, UnityAction<float> changed)
	{
		var slider = Ui(name, parent, 0, y, 600, 60, typeof(Slider)).GetComponent<Slider>();
		slider.minValue = min;
		slider.maxValue = max;
		slider.onValueChanged.AddListener(changed);
		return slider;
	}

	private static RectTransform Ring(string name, Transform parent, float x)
	{
		var ring = Ui(name, parent, x, 0, 160, 160, typeof(Circle));
		ring.GetComponent<Circle>().fill = false;
		return Rect(ring);
	}

	private static GameObject Button(string name, Transform parent, float x, float y, UnityAction clicked)
	{
		// A button is a label whose text is its name, so the printed text and the Find path both
		// use that name.
		var button = Label(name, parent, x, y, name).gameObject;
		button.AddComponent<Button>().onClick.AddListener(clicked);
		return button;
	}

	private static Text Label(string name, Transform parent, float x, float y, string text)
	{
		var label = Ui(name, parent, x, y, 200, 100, typeof(Text)).GetComponent<Text>();
		label.text = text;
		return label;
	}

	private static void On(GameObject target, EventTriggerType id, UnityAction<BaseEventData> call)
	{
		var entry = new EventTrigger.Entry { eventID = id };
		entry.callback.AddListener(call);
		// The target must already carry an EventTrigger; otherwise GetComponent gives null and
		// this line throws.
		target.GetComponent<EventTrigger>().triggers.Add(entry);
	}

	private static RectTransform Rect(GameObject ui)
	{
		return (RectTransform)ui.transform;
	}

	private static GameObject Ui(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
	{
		// RectTransform comes first so the object's transform is a RectTransform, which Rect then
		// casts to.
		var ui = Make(name, parent, new[] { typeof(RectTransform) }.Concat(components).ToArray());
		Rect(ui).anchoredPosition = new Vector2(x, y);
		Rect(ui).sizeDelta = new Vector2(width, height);
		return ui;
	}

	private static GameObject Make(string name, Transform parent, params Type[] components)
	{
		var made = new GameObject(name, components);
		// Parenting happens here, before Ui sets anchoredPosition, so UI positions are relative to
		// the parent.
		made.transform.parent = parent;
		return made;
	}
}
