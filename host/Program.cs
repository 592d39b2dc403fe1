// The start: does the engine's part for the game's scripts. It registers the scene builders,
// loads Level_Menu, then runs frames and takes one typed command a line from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

static class Program
{
	/// <summary>
	/// All eight battle scenes are registered with the same builder, BattleScene.Build.
	/// </summary>
	public static readonly string[] BattleScenes = { "US_Notebook", "US_Palete", "US_LCD", "US_IPAD", "CH_Bamboo", "CH_Lake", "CH_Parchment", "CH_Temple" };

	// Settings: GAME_API_URL (the game service), UNITY_PREFS_DIR (saved data), FB_USER_FILE (the signed-in user).
	public static void Start(string apiUrl = null)
	{
		// The engine is reset first, so each Start begins from an empty registry. The API URL
		// comes from the argument, then the environment variable, then the built-in default.
		// Scenes are registered before Level_Menu loads, and one frame runs after loading.
		Engine.Reset();
		I2Service.ApiURL = apiUrl ?? Environment.GetEnvironmentVariable("GAME_API_URL") ?? "http://127.0.0.1:5080/";
		Engine.RegisterScene("Level_Menu", MenuScene.Build);
		foreach (string scene in BattleScenes) Engine.RegisterScene(scene, BattleScene.Build);
		Engine.LoadScene("Level_Menu");
		Engine.Frame();
	}

	static int Main(string[] args)
	{
		bool quit = false;
		// Main stops when Application.Quitting fires, when input ends, or on a "quit" line.
		Application.Quitting += () => quit = true;
		Start(args.Length > 0 ? args[0] : null);
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// A failing command prints its message after "! " and the loop goes on to the next
			// line.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("! " + e.Message); }
			if (line.Trim() == "quit") break;
		}
		return 0;
	}

	/// <summary>
	/// The first word is the command and rest is everything after it, trimmed. Show, wait and
	/// unknown commands return without a frame; every other command is followed by one
	/// Engine.Frame. Numbers are parsed with the invariant culture, so "0.5" reads the same in any
	/// locale.
	/// </summary>
	public static void Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0] == "quit") return;
		string rest = line.Trim().Substring(w[0].Length).Trim();
		switch (w[0])
		{
			case "show": Console.Write(Show(rest.Length > 0 ? Find(rest) : null)); return;
			case "click": Click(rest); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest)); break;
			case "button": Input.PressButton(rest); break;
			case "axis": Input.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
			case "mouse":
				Input.SetMouse(new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0),
					w.Length > 3 ? w[3] == "down" : (bool?)null);
				break;
			case "slider": Find(w[1]).GetComponent<UIProgressBar>().value = float.Parse(w[2], CultureInfo.InvariantCulture); break;
			case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); return;
			default: Console.WriteLine("? commands: show [name], click <name>, key <KeyCode>, button <name>, axis <name> <value>, mouse <x> <y> [down|up], slider <name> <value>, wait <seconds>, quit"); return;
		}
		Engine.Frame();
	}

	// An active object by path from a root ("a/b/c"), else by its name or the end of its path.
	public static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go != null) return go;
		// The search falls back to this scan when GameObject.Find fails, and the first match in
		// AllObjects order wins. Matching "/" + name means "b/c" matches "a/b/c", but "c" does not
		// match "abc".
		go = Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && (g.name == name || Path(g.transform).EndsWith("/" + name)));
		if (go == null) throw new ArgumentException("no active object '" + name + "'");
		return go;
	}

	/// <summary>
	/// DontRequireReceiver means an object with no OnClick handler is not an error.
	/// </summary>
	public static void Click(string name) { Find(name).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver); }

	/// <summary>
	/// Builds the path recursively from the root down, for example "Root/Panel/Button".
	/// </summary>
	public static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

	// Every active widget under the scene (or under root): its path and state.
	public static string Show(GameObject root = null)
	{
		StringBuilder sb = new StringBuilder();
		// With no root given, the listing starts from every object that has no parent.
		IEnumerable<GameObject> roots = root != null ? new[] { root } : Engine.AllObjects().Where(g => g.transform.parent == null);
		foreach (GameObject go in roots) Show(go.transform, sb);
		return sb.ToString();
	}

	static void Show(Transform t, StringBuilder sb)
	{
		// Returning here skips an inactive object's whole subtree, because the recursion below is
		// never reached.
		if (!t.gameObject.activeSelf) return;
		List<string> state = new List<string>();
		foreach (Component c in t.gameObject.GetComponents<Component>())
		{
			// A component is reported as either a label or a sprite. A sprite's fill is shown only
			// below 1, for example "sprite Star fill=0.50".
			if (c is UILabel) state.Add("label \"" + ((UILabel)c).text + "\"");
			else if (c is UISprite) state.Add("sprite " + ((UISprite)c).spriteName + (((UISprite)c).fillAmount < 1f ? " fill=" + ((UISprite)c).fillAmount.ToString("0.00") : ""));
			if (c is UIWidget && !((UIWidget)c).color.Equals(Color.white)) state.Add("color=" + ((UIWidget)c).color);
			if (c is UIWidget && ((UIWidget)c).width != 100) state.Add("width=" + ((UIWidget)c).width);
			if (c is UIProgressBar) state.Add((c is UISlider ? "slider " : "progress ") + ((UIProgressBar)c).value.ToString("0.00"));
			if (c is UIButton) state.Add("[button]");
		}
		// An object with nothing to report prints no line, but its children are still visited.
		if (state.Count > 0) sb.Append(Path(t)).Append("  ").Append(string.Join(" ", state)).Append('\n');
		foreach (Transform child in t) Show(child, sb);
	}
}
