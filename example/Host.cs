/*
 * Acts out typed commands on the loaded scene as touches, frames and printouts of objects. Each
 * touch is a Finger kept under the path it went down on, so down, drag and up name one pointer by
 * repeating that path. Down walks up the parents once to pick the objects that take the press and
 * the drag, and Drag and Up then send their events only to those objects. Errors thrown inside the
 * command switch, such as an unknown path, are printed, and the next line is read as usual.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns typed commands into touches and frames, as Unity's input module and player loop would,
/// and prints what the screen shows.
/// </summary>
public class Host
{
	/// <summary>
	/// One pointer between down and up. target is the object touched, or null when a raycast filter
	/// let the touch through. press takes pointer-up and click, and drag takes the drag events.
	/// </summary>
	private class Finger
	{
		public PointerEventData data;
		public GameObject target, press, drag;
	}

	private readonly Dictionary<string, Finger> fingers = new Dictionary<string, Finger>();
	private int nextPointerId;

	public Host()
	{
		Scenes.Register();
		Engine.Load("menu");
	}

	public void Execute(string line)
	{
		var words = line.Trim().Split(' ');
		// Down and drag end in X and Y, and the words between the command and those two numbers
		// form the path, so a path may hold spaces: in down Menu/Settings 1/Preview 0 100, the
		// path is Menu/Settings 1/Preview.
		var numbers = words[0] == "down" || words[0] == "drag" ? 2 : 0;
		var path = string.Join(" ", words.Skip(1).Take(words.Length - 1 - numbers));
		var x = numbers > 0 ? float.Parse(words[words.Length - 2], CultureInfo.InvariantCulture) : 0.0f;
		var y = numbers > 0 ? float.Parse(words[words.Length - 1], CultureInfo.InvariantCulture) : 0.0f;
		try
		{
			switch (words[0])
			{
			case "tap":
				Down(path, 0.0f, 0.0f);
				Up(path);
				break;
			case "down":
				Down(path, x, y);
				break;
			case "drag":
				Drag(path, x, y);
				break;
			case "up":
				Up(path);
				break;
			case "wait":
				Wait(float.Parse(path, CultureInfo.InvariantCulture));
				break;
			case "show":
				Show(Find(path).transform, path);
				break;
			case "":
				break;
			default:
				Console.WriteLine("Commands: tap PATH, down PATH X Y, drag PATH X Y, up PATH, wait SECONDS, show PATH");
				break;
			}
		}
		catch (Exception e)
		{
			// This also reports a drag or up on a path that has no finger, because the dictionary
			// lookup throws.
			Console.WriteLine("Error: " + e.Message);
		}
	}

	private static GameObject Find(string path)
	{
		var found = GameObject.Find(path);
		if (found == null)
		{
			throw new ArgumentException("no object " + path);
		}
		return found;
	}

	private static void Wait(float seconds)
	{
		// Only whole frames run, rounded half to even: at 1/60 s a frame, wait 0.5 runs 30 frames,
		// and a wait under half a frame runs none.
		for (int i = Mathf.RoundToInt(seconds / Engine.frameTime); i > 0; i--)
		{
			Engine.Frame();
		}
	}

	/// <summary>
	/// X and Y are in the object's own units from its centre; the screen is the canvas's units.
	/// </summary>
	private void Down(string path, float x, float y)
	{
		var target = Find(path);
		var finger = new Finger { target = target, data = new PointerEventData { pointerId = nextPointerId++ } };
		finger.data.position = target.transform.TransformPoint(new Vector3(x, y, 0.0f));
		fingers[path] = finger;
		// A raycast filter that refuses the point lets the touch through, past this object.
		if (target.GetComponents<ICanvasRaycastFilter>().Any(f => !f.IsRaycastLocationValid(finger.data.position, null)))
		{
			Console.WriteLine("The touch passes through " + path);
			finger.target = null;
			return;
		}
		// If nothing on the way up takes pointer-down, the nearest click handler holds the press
		// instead, so Up can still click it.
		finger.press = Send<IPointerDownHandler>(target, true, h => h.OnPointerDown(finger.data)) ?? Handler<IPointerClickHandler>(target, true);
		finger.drag = Handler<IDragHandler>(target, true);
	}

	private void Drag(string path, float x, float y)
	{
		var finger = fingers[path];
		var position = finger.target ? (Vector2)finger.target.transform.TransformPoint(new Vector3(x, y, 0.0f)) : Vector2.zero;
		// Example: with no rotation or scale, an object at (100, 200) pressed at 0 0 and dragged
		// to 10 0 gives position (110, 200) and delta (10, 0).
		finger.data.delta = position - finger.data.position;
		finger.data.position = position;
		if (finger.drag == null)
		{
			return;
		}
		if (!finger.data.dragging)
		{
			Send<IBeginDragHandler>(finger.drag, false, h => h.OnBeginDrag(finger.data));
			finger.data.dragging = true;
		}
		Send<IDragHandler>(finger.drag, false, h => h.OnDrag(finger.data));
	}

	/// <summary>
	/// As Unity's input module: pointer-up, then click with dragging still set, then end-drag.
	/// </summary>
	private void Up(string path)
	{
		var finger = fingers[path];
		// The finger is removed before any event is sent, so a handler that throws still leaves
		// the path free.
		fingers.Remove(path);
		if (!finger.target)
		{
			return;
		}
		Send<IPointerUpHandler>(finger.press, false, h => h.OnPointerUp(finger.data));
		// A click needs the press holder to be the touched object's nearest click handler; when
		// pointer-down went to another object, no click is sent.
		if (finger.press == Handler<IPointerClickHandler>(finger.target, true))
		{
			Send<IPointerClickHandler>(finger.press, false, h => h.OnPointerClick(finger.data));
		}
		if (finger.data.dragging)
		{
			Send<IEndDragHandler>(finger.drag, false, h => h.OnEndDrag(finger.data));
		}
	}

	/// <summary>
	/// The object that takes the event: this one, or with bubble the nearest parent, that has an
	/// active and enabled handler.
	/// </summary>
	private static GameObject Handler<T>(GameObject target, bool bubble)
	{
		// A null or destroyed target skips the loop and gives null; without bubble, only the
		// target itself is checked.
		for (var t = target ? target.transform : null; t != null; t = bubble ? t.parent : null)
		{
			if (t.gameObject.GetComponents<T>().Any(h => !(h is Behaviour) || ((Behaviour)(object)h).isActiveAndEnabled))
			{
				return t.gameObject;
			}
		}
		return null;
	}

	private static GameObject Send<T>(GameObject target, bool bubble, Action<T> call)
	{
		var handler = Handler<T>(target, bubble);
		// Once an object is chosen, every T on it is called, whether it is enabled or not.
		foreach (var h in handler ? handler.GetComponents<T>() : new T[0])
		{
			call(h);
		}
		return handler;
	}

	/// <summary>
	/// One line an object: its path, active or not, its position, and what it shows.
	/// </summary>
	private static void Show(Transform transform, string path)
	{
		var parts = new List<string> { path, transform.gameObject.activeInHierarchy ? "active" : "inactive", transform.position.ToString() };
		foreach (var component in transform.gameObject.GetComponents<Component>())
		{
			var text = component as Text;
			var graphic = component as Graphic;
			// Text is tested first because a Text is also a Graphic, so it prints its string
			// instead of a vertex count.
			if (text)
			{
				parts.Add("\"" + text.text + "\" " + text.color);
			}
			else if (graphic)
			{
				parts.Add(graphic.color + " " + (graphic.vertices ?? new UIVertex[0]).Length + " vertices");
			}
			if (component is Slider)
			{
				parts.Add("value " + ((Slider)component).value.ToString("0.##", CultureInfo.InvariantCulture));
			}
			if (component is CanvasGroup)
			{
				parts.Add("alpha " + ((CanvasGroup)component).alpha.ToString("0.##", CultureInfo.InvariantCulture));
			}
			if (component is Behaviour && !((Behaviour)component).enabled)
			{
				parts.Add("disabled " + component.GetType().Name);
			}
			if (component is AudioSource && ((AudioSource)component).isPlaying)
			{
				parts.Add("playing " + ((AudioSource)component).clip.name);
			}
			if (component is ParticleSystem)
			{
				parts.Add(((ParticleSystem)component).isPlaying ? "particles playing" : "particles stopped");
			}
			if (component is Camera)
			{
				var m = ((Camera)component).projectionMatrix;
				parts.Add("projection diagonal " + new Vector3(m[0, 0], m[1, 1], m[2, 2]));
			}
		}
		Console.WriteLine(string.Join("  ", parts));
		foreach (Transform child in transform)
		{
			Show(child, path + "/" + child.name);
		}
	}
}
