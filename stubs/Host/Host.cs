// Stand-in for the Unity player and its scenes: the scene table (each scene's root objects and scripts;
// the rest comes from the blank scene) and the text commands that drive the game (wait, click, press,
// release, drag, key, focus on|off, show, quit).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Host
{
	static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
	{
		["Logo"] = () =>
		{
			Transform anchor = GameObject.Find("UI Root/Camera/Anchor").transform;
			anchor.Find("Panel (backbutton)").gameObject.SetActive(false);
			anchor.gameObject.AddComponent<LogoSceneManager>();
		},
		["Title"] = () => GameObject.Find("UI Root/Camera/Anchor").AddComponent<TitleSceneManager>(),
		["Loading"] = () => GameObject.Find("UI Root/Camera/Anchor").AddComponent<LoadingSceneManager>(),
		["Prologue"] = () => GameObject.Find("UI Root/Camera/Anchor").AddComponent<PrologueSceneManager>(),
		["Menu"] = () =>
		{
			Transform anchor = GameObject.Find("UI Root/Camera/Anchor").transform;
			anchor.Find("Progress").gameObject.SetActive(false);
			anchor.Find("PanelMain/CenterAnchor/GameModeSelect").gameObject.SetActive(false);
			// The markers start off; UIEffect lights them.
			foreach (Transform t in anchor.Find("UIEffect").gameObject.AddComponent<UIEffect>().transform) t.gameObject.SetActive(false);
			anchor.gameObject.AddComponent<MenuSceneManager>();
			// The scene leaves empty the panel fields that Start fills: drop the blanks made for them.
			foreach (Transform t in anchor.Cast<Transform>().Where(t => t.name.StartsWith("_") && t.name != "_effectCamera" && t.name != "_googleAnalytics").ToArray())
			{
				t.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(t.gameObject);
			}
		},
		["Game"] = () =>
		{
			GameObject managers = GameObject.Find("Managers");
			foreach (Type t in new[] { typeof(GameStageManager), typeof(CharacterManager), typeof(EffectManager), typeof(FireballManager), typeof(CameraManager) })
				managers.AddComponent(t);
			GameObject.Find("BossCamera").AddComponent<BossSceneAnimSoundAdder>();
			GameObject uiRoot = GameObject.Find("UI Root");
			foreach (string bar in new[] { "MonsterHP", "MonsterHPMidBoss", "MonsterHPBoss" })
				uiRoot.transform.Find("Camera/Anchor/PanelMain/CenterAnchor/" + bar).gameObject.SetActive(false);
			foreach (string panel in new[] { "PanelTutorial", "PanelModeResult", "PanelEventResult", "PanelModeResult/ButtonModeNext" })
				uiRoot.transform.Find("Camera/Anchor/" + panel).gameObject.SetActive(false);
			GameUIManager gui = uiRoot.AddComponent<GameUIManager>();
			// Inspector links: the tutorial panel is the scene's PanelTutorial; the purchase confirmation starts hidden.
			UnityEngine.Object.Destroy(gui.panelTutorial.gameObject);
			gui.panelTutorial = uiRoot.transform.Find("Camera/Anchor/PanelTutorial").GetComponent<UIPanel>();
			gui.panelInAppConfirm.gameObject.SetActive(false);
			uiRoot.AddComponent<DamageLabelManager>();
		},
		["ClearBonus"] = () => GameObject.Find("UI Root/Camera/Anchor").AddComponent<ClearBonusSceneManager>(),
	};

	public static void Start()
	{
		Application.SceneBuilder = name =>
		{
			Console.Out.WriteLine("scene: " + name);
			Action build;
			if (Scenes.TryGetValue(name, out build)) build();
		};
		Application.LoadLevel("Logo");
		Engine.Step();
	}

	public static bool Execute(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? words[1].Trim() : "";
		string message = null;
		switch (words[0])
		{
			case "wait": Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "click": message = Click(arg); break;
			case "press": message = Press(arg); break;
			case "release": message = Release(arg); break;
			case "drag":
				string[] d = arg.Split(' ');
				message = d.Length < 3 ? "unknown command" : Drag(string.Join(" ", d, 0, d.Length - 2),
					float.Parse(d[d.Length - 2], CultureInfo.InvariantCulture), float.Parse(d[d.Length - 1], CultureInfo.InvariantCulture));
				break;
			case "key": message = Key(arg); break;
			case "focus": Engine.Focus(arg == "on"); break;
			case "show": Show(output); break;
			case "quit": return false;
			default: message = "unknown command"; break;
		}
		if (message != null) output.WriteLine(message);
		return !Application.isQuitting;
	}

	public static void Wait(float seconds) { Engine.RunSeconds(seconds); }

	static string Key(string name)
	{
		KeyCode key;
		if (!Enum.TryParse(name, out key)) return "unknown key: " + name;
		Input.PressKey(key);
		Engine.Step();
		return null;
	}

	public static string Click(string path)
	{
		return Touch(path, l => l.onClick?.Invoke(l.gameObject));
	}
	public static string Press(string path)
	{
		return Touch(path, l => l.onPress?.Invoke(l.gameObject, true));
	}
	static string Release(string path)
	{
		return Touch(path, l => l.onPress?.Invoke(l.gameObject, false));
	}
	public static string Drag(string path, float dx, float dy)
	{
		return Touch(path, l => l.onDrag?.Invoke(l.gameObject, new Vector2(dx, dy)));
	}

	static string Touch(string path, Action<UIEventListener> fire)
	{
		List<GameObject> found = Locate(path);
		if (found.Count == 0) return "not found: " + path;
		if (found.Count > 1) return "ambiguous: " + path;
		GameObject go = found[0];
		if (!go.activeInHierarchy) return "inactive: " + path;
		if (IsDisabled(go)) return "disabled: " + path;
		try
		{
			// Only the object's UIEventListener delegates fire here, where NGUI's UICamera sends
			// OnPress, OnClick and OnDrag as messages to the object, so that every script on it
			// receives them.
			UIEventListener listener = go.Peek(typeof(UIEventListener)) as UIEventListener;
			if (listener != null) fire(listener);
		}
		catch (Exception e) { Engine.Report(e); }
		Engine.Step();
		return null;
	}

	// A button (UIButton, UIImageButton) whose isEnabled is false takes no touch.
	static bool IsDisabled(GameObject go)
	{
		return go.components.Any(c => c is UIButton b && !b.isEnabled || c is UIImageButton i && !i.isEnabled);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// The object at a scene path from a root, else the objects whose path ends with it (active ones first).
	static List<GameObject> Locate(string path)
	{
		var exact = Engine.objects.Where(g => PathOf(g.transform) == path).ToList();
		if (exact.Count > 0) return new List<GameObject> { exact.FirstOrDefault(g => g.activeInHierarchy) ?? exact[0] };
		var found = Engine.objects.Where(g => PathOf(g.transform).EndsWith("/" + path)).ToList();
		var active = found.Where(g => g.activeInHierarchy).ToList();
		return found.Count > 1 && active.Count > 0 ? active : found;
	}

	static void Show(TextWriter output)
	{
		output.WriteLine("scene: " + Application.loadedLevelName);
		foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null).ToArray()) Show(root.transform, output);
	}

	static void Show(Transform t, TextWriter output)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string path = PathOf(t);
		foreach (Component c in t.gameObject.components)
		{
			if (c is Behaviour b && !b.enabled) continue;
			if (c is UILabel label) output.WriteLine("label " + path + ": " + (label.text ?? "").Replace("\n", "\\n"));
			if (c is UISprite sprite) output.WriteLine("sprite " + path + ": " + sprite.spriteName);
		}
		if (IsDisabled(t.gameObject)) output.WriteLine("disabled " + path);
		foreach (Transform child in t) Show(child, output);
	}
}
