// The Unity player's part of a run: the frames, the user's touches and keys, and what the screen shows.
// One command a line (README): wait S, tap NAME, press [X Y], move X Y, release, drag NAME DX DY, key NAME, type TEXT, show, # ...
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Player
{
	// a new run: a fresh engine (SEED, DEVICE_ID from the environment), the saved game from PLAYERPREFS, then the scene
	public static void Start()
	{
		Host.Reset();
		// With PLAYERPREFS unset, the saved game is read from this default file.
		Host.PlayerPrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "angrybaba.playerprefs";
		Scene.Build();
	}

	// runs one command; false when the game has quit
	public static bool Run(string line)
	{
		line = line.Trim();
		// Blank lines and "#" lines run nothing, but still report whether the game has quit.
		if (line.Length == 0 || line.StartsWith("#"))
			return !Host.QuitRequested;

		// Only the first space splits, so "type hello world" keeps "hello world" whole as rest.
		string[] words = line.Split(' ', 2);
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0]) {
			case "wait":
				Host.RunSeconds(Number(rest));
				break;
			case "tap":
				Tap(rest);
				break;
			case "press":
				// A bare "press" puts the finger at the screen centre, e.g. (640, 360) on a
				// 1280x720 screen.
				if (rest.Length > 0)
					Host.SetFingerPosition(Point(rest));
				else
					Host.SetFingerPosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
				Host.SetFinger(true);
				break;
			case "move":
				Host.SetFingerPosition(Point(rest));
				break;
			case "release":
				Host.SetFinger(false);
				break;
			case "drag":
				Drag(rest);
				break;
			case "key":
				KeyCode key;
				// TryParse is case-sensitive ("Escape", not "escape") and also accepts a numeric
				// value.
				if (Enum.TryParse(rest, out key))
					Host.PressKey(key);
				else
					Debug.LogWarning("unknown key: " + rest);
				break;
			case "type":
				// This is false when no input is selected, and then nothing is typed.
				if (!UIInput.TypeIntoSelection(rest))
					Debug.LogWarning("no input is selected");
				break;
			case "show":
				Host.Output.Write(Show());
				break;
			default:
				Debug.LogWarning("unknown command: " + line);
				break;
		}
		return !Host.QuitRequested;
	}

	// the end of a run: the quit messages and the saved PlayerPrefs
	public static void Stop()
	{
		Host.Shutdown();
	}

	// a click on an active object: OnClick to its scripts as NGUI's camera does;
	// a world object without a widget is touched at its screen point for one frame
	public static void Tap(string name)
	{
		GameObject target = FindActive(name);
		if (target == null) {
			Debug.LogWarning("nothing to tap: " + name);
			return;
		}
		// Widgets and inputs get OnClick directly. Anything else needs a real touch, pressed in
		// one frame and released in the next.
		if (target.GetComponent<UIWidget>() != null || target.GetComponent<UIInput>() != null) {
			target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
			return;
		}
		Host.SetFingerPosition(Camera.main.WorldToScreenPoint(target.transform.position));
		Host.SetFinger(true);
		Host.Step();
		Host.SetFinger(false);
		Host.Step();
	}

	// a finger drag by DX DY on the active draggable list NAME (or an object inside it), as NGUI's camera drags it:
	// held for one frame, then let go
	public static void Drag(string args)
	{
		string[] words = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// The last two words are DX DY and everything before them is NAME, so "drag Item List 0
		// -120" drags "Item List" by (0, -120). Fewer than three words finds nothing.
		GameObject target = words.Length < 3 ? null : FindActive(string.Join(" ", words, 0, words.Length - 2));
		UIDraggablePanel panel = null;
		// Walks up from the target itself to the first UIDraggablePanel, so a child of the list
		// drags the whole list.
		for (Transform t = target != null ? target.transform : null; t != null && panel == null; t = t.parent)
			panel = t.GetComponent<UIDraggablePanel>();
		if (panel == null) {
			Debug.LogWarning("nothing to drag: " + args);
			return;
		}
		panel.Drag(Point(words[words.Length - 2] + " " + words[words.Length - 1]));
		Host.Step();
		panel.Release();
		Host.Step();
	}

	// the active object NAME, or the one whose path ends in NAME ("a/b")
	public static GameObject FindActive(string name)
	{
		// The first match in SceneObjects order wins. The "/" keeps "b" from matching a path
		// ending in "xb".
		return Host.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && (go.name == name || Path(go).EndsWith("/" + name)));
	}

	// every active label's path and text, every active toggle's value, what comes and what can be caught, the GUI labels
	public static string Show()
	{
		StringBuilder screen = new StringBuilder();
		foreach (GameObject go in Host.SceneObjects()) {
			if (!go.activeInHierarchy)
				continue;
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && !string.IsNullOrEmpty(label.text))
				screen.AppendLine(Path(go) + ": " + label.text.Replace("\n", " | "));
			UIToggle toggle = go.GetComponent<UIToggle>();
			if (toggle != null)
				screen.AppendLine(Path(go) + " [" + (toggle.value ? "x" : " ") + "]");
			if (Catchable(go))
				screen.AppendLine("catch " + Path(go));
			if (Incoming(go))
				screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "incoming {0} at x={1:0.0} y={2:0.0}", go.name, go.transform.position.x, go.transform.position.y));
		}
		foreach (string label in Host.GuiLabels)
			screen.AppendLine("GUI: " + label);
		return screen.ToString();
	}

	// an angry point or an item still to be caught, on the main camera's screen
	static bool Catchable(GameObject go)
	{
		AngryPoint point = go.GetComponent<AngryPoint>();
		AngryPointNormal normal = go.GetComponent<AngryPointNormal>();
		Item item = go.GetComponent<Item>();
		if (!(point != null && point.m_isLive || normal != null && normal.m_isLive || item != null && item.m_isLive))
			return false;
		Vector3 screen = Camera.main.WorldToScreenPoint(go.transform.position);
		// The screen edges count as on screen.
		return screen.x >= 0f && screen.x <= Screen.width && screen.y >= 0f && screen.y <= Screen.height;
	}

	// a falling object or a boss on its way down to BABA's fist
	public static bool Incoming(GameObject go)
	{
		FallingObject falling = go.GetComponent<FallingObject>();
		Moon boss = go.GetComponent<Moon>();
		// A live object counts only while its animation is still playing.
		return (falling != null && falling.m_isLive && !falling.m_isCollisionPunch || boss != null && boss.m_isLive) && go.animation.isPlaying;
	}

	public static string Path(GameObject go)
	{
		string path = go.name;
		// Built root first, e.g. "UI Root/Panel/Label".
		for (Transform parent = go.transform.parent; parent != null; parent = parent.parent)
			path = parent.name + "/" + path;
		return path;
	}

	static float Number(string text)
	{
		// Text that is not a number throws FormatException. Run does not catch it.
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	static Vector3 Point(string text)
	{
		string[] xy = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Fewer than two numbers throws IndexOutOfRangeException.
		return new Vector3(Number(xy[0]), Number(xy[1]), 0f);
	}
}
