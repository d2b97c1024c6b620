using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The Unity player's part: starts the first scene, feeds keyboard, mouse and VR controller, and prints the screen.
public static class Host
{
	const float FrameTime = 1f / 60f;

	// variant: null, or the name of one of Option's static bool flags (runVR, isTesting, isMakingMovie) to set.
	public static void Start(string variant)
	{
		if (!string.IsNullOrEmpty(variant))
		{
			FieldInfo flag = typeof(Option).GetField(variant, BindingFlags.Public | BindingFlags.Static);
			if (flag == null || flag.FieldType != typeof(bool))
				throw new ArgumentException("unknown build variant: " + variant);
			flag.SetValue(null, true);
		}
		EngineLoop.sceneBuilder = Scenes.Build;
		Input.SetMousePosition(new Vector3(Screen.width / 2, Screen.height / 2, 0));
		SceneManager.LoadScene("MainPage");
		Step();
	}

	// Runs one typed command (see README); false once the game should end.
	public static bool Execute(string commandLine, TextWriter output)
	{
		string[] a = commandLine.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (a.Length == 0)
			return true;
		try
		{
			switch (a[0].ToLowerInvariant())
			{
				case "wait": for (int i = (int)Math.Round(F(a[1]) / FrameTime); i > 0; i--) Step(); break;
				case "key": Tap(v => Input.SetKey(Key(a[1]), v)); break;
				case "hold": Input.SetKey(Key(a[1]), true); Step(); break;
				case "release": Input.SetKey(Key(a[1]), false); Step(); break;
				case "mouse": Input.SetMousePosition(new Vector3(F(a[1]), F(a[2]), 0)); break;
				case "click":
					int b = Array.IndexOf(new[] { "left", "right", "middle" }, a[1].ToLowerInvariant());
					if (b < 0)
						throw new FormatException();
					if (a.Length > 3)
					{
						Input.SetMousePosition(new Vector3(F(a[2]), F(a[3]), 0));
						Step();   // the pointer comes over the spot before the button goes down
					}
					Tap(v => Input.SetMouseButton(b, v));
					break;
				case "drag":
					Vector3 from = new Vector3(F(a[1]), F(a[2]), 0), to = new Vector3(F(a[3]), F(a[4]), 0);
					Input.SetMouseButton(0, true);
					for (int i = 0; i <= 10; i++)
					{
						Input.SetMousePosition(Vector3.Lerp(from, to, i / 10f));
						Step();
					}
					Step();   // held still at the end a moment, as a hand does, so the units check the whole box
					Input.SetMouseButton(0, false);
					Step();
					break;
				case "scroll": Input.SetScroll(F(a[1])); Step(); break;
				case "button": PressButton(string.Join(" ", a.Skip(1)), output); break;
				case "slider": MoveSlider(a[1], F(a[2]), output); break;
				case "vr":   // tapped, or held down / let up
					ulong mask = VrButton(a[1]);
					if (a.Length > 2 && (a[2] == "down" || a[2] == "up"))
					{
						SteamVR_Controller.SetButton(mask, a[2] == "down");
						Step();
					}
					else
						Tap(v => SteamVR_Controller.SetButton(mask, v));
					break;
				case "vraxis": SteamVR_Controller.SetAxis(new Vector2(F(a[1]), F(a[2]))); break;
				case "show": Show(output); break;
				case "quit": return false;
				default: output.WriteLine("unknown command: " + a[0]); break;
			}
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
		{
			output.WriteLine("bad command: " + commandLine);
		}
		return !Application.isQuitting;
	}

	// a frame the host plays: the pressed-down and released flags of keys and VR buttons last this one frame
	static void Step()
	{
		if (Option.runVR)
			AimVr();
		EngineLoop.Frame(FrameTime);
		SteamVR_Controller.EndFrame();
	}

	// The VR build's right controller points at what the mouse shows in the headset's view (the ground there).
	static void AimVr()
	{
		mainCamera mc = UnityEngine.Object.FindObjectOfType<mainCamera>();
		if (mc == null || !mc.viveRight || !mc.viveCamera)
			return;
		Ray ray = mc.viveCamera.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		mc.viveRight.transform.LookAt(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << 16) ? hit.point : ray.GetPoint(1000));
	}

	// pressed for one frame, released the next
	static void Tap(Action<bool> press)
	{
		press(true);
		Step();
		press(false);
		Step();
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static ulong VrButton(string name)
	{
		switch (name.ToLowerInvariant())
		{
			case "trigger": return SteamVR_Controller.ButtonMask.Trigger;
			case "menu": return SteamVR_Controller.ButtonMask.ApplicationMenu;
			case "grip": return SteamVR_Controller.ButtonMask.Grip;
			case "touchpad": return SteamVR_Controller.ButtonMask.Touchpad;
		}
		throw new FormatException("VR buttons: trigger, menu, grip, touchpad");
	}

	static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

	// A click on the UI button NAME shown on the screen: the pointer comes over it, clicks, and leaves.
	static void PressButton(string name, TextWriter output)
	{
		Button button = Shown<Button>(name);
		if (button == null)
		{
			output.WriteLine("no button " + name);   // none shown by that name
			return;
		}
		GameObject go = button.gameObject;
		PointerEventData pointer = new PointerEventData(null);
		try
		{
			foreach (IPointerEnterHandler h in go.GetComponents<Component>().OfType<IPointerEnterHandler>())
				h.OnPointerEnter(pointer);
			button.onClick.Invoke();
			foreach (IPointerExitHandler h in go.GetComponents<Component>().OfType<IPointerExitHandler>())
				h.OnPointerExit(pointer);
		}
		catch (Exception e)
		{
			Debug.LogException(e);   // as Unity's event system does, the game goes on
		}
		Step();
	}

	// the UI element T on the GameObject NAME that the screen shows, or null
	static T Shown<T>(string name) where T : Behaviour
	{
		return EngineLoop.SceneObjects.Where(g => g && g.name == name && Drawn(g.transform)).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c && c.isActiveAndEnabled);
	}

	// A drag of the slider NAME shown on the screen to VALUE (0 to 1).
	static void MoveSlider(string name, float value, TextWriter output)
	{
		Slider slider = Shown<Slider>(name);
		if (slider == null)
			output.WriteLine("no slider " + name);
		else
			slider.value = value;
		Step();
	}

	// The screen: scene name, the UI texts shown (not those of panels put off the screen), and the units,
	// buildings, fire bases and the building preview (red: "alert") with where they are.
	public static void Show(TextWriter output)
	{
		output.WriteLine("scene " + SceneManager.GetActiveScene().name);
		foreach (GameObject go in EngineLoop.SceneObjects.ToList())
		{
			Text text = go ? go.GetComponent<Text>() : null;
			if (text && text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text) && text.color.a > 0.05f && Drawn(go.transform))   // faded out: not seen
				output.WriteLine("text " + go.name + ": " + text.text.Replace("\n", " | "));
		}
		// what is heard: each source playing its clip, at its loudness
		foreach (AudioSource a in EngineLoop.SceneObjects.Where(g => g && g.activeInHierarchy).SelectMany(g => g.GetComponents<AudioSource>()).Where(a => a.enabled && a.isPlaying))
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "sound {0}: {1} ({2:0.##})", a.name, a.clip.name, a.volume * AudioListener.volume));
		Camera cam = Camera.main;
		foreach (string tag in new[] { "NFUnit", "NFBuilding", "NFFirebase", "Preview1" })
			foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag))
			{
				Preview preview = go.GetComponent<Preview>();   // a building's preview: only the current player's is drawn
				if (preview && !go.GetComponentsInChildren<MeshRenderer>().Any(r => r.enabled))
					continue;
				Vector3 p = go.transform.position;
				UnitStatusControl unit = go.GetComponent<UnitStatusControl>();
				string line = tag + " " + go.name + (unit ? " player " + unit.playerId : "") + (preview && preview.isAlert ? " alert" : "") + " at " + V(p);
				if (cam)
				{
					Vector3 s = cam.WorldToScreenPoint(p);
					line += string.Format(CultureInfo.InvariantCulture, " screen ({0:0}, {1:0}){2}", s.x, s.y, s.z < 0 ? " behind" : "");
				}
				output.WriteLine(line + (unit && !(bool)isShown.GetValue(unit) ? " hidden" : ""));   // hidden: in the fog of war, not drawn
			}
	}

	// not scaled away, not on a canvas turned off, not on a panel put off the screen
	static readonly FieldInfo isShown = typeof(UnitStatusControl).GetField("isShown", BindingFlags.NonPublic | BindingFlags.Instance);

	static bool Drawn(Transform t)
	{
		Vector3 at = t.position, scale = t.lossyScale;
		if (scale.x == 0 || scale.y == 0 || t.gameObject.layer == 5 && (Mathf.Abs(at.x - Screen.width / 2) > Screen.width || Mathf.Abs(at.y - Screen.height / 2) > Screen.height))
			return false;
		for (; t; t = t.parent)
			if (t.GetComponent<Canvas>() is Canvas c && !c.enabled)
				return false;
		return true;
	}

	static string V(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.#}, {1:0.#}, {2:0.#})", v.x, v.y, v.z);
}
