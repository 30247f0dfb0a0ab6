using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The start: does Unity's part. It builds the scene from the real classes, plays each typed line as one
// frame (a texture's name taps it, "Escape" presses that key, a blank line passes) and prints the screen.
public static class Program {
	public static Dictionary<string, Component> widgets = new Dictionary<string, Component>();
	static Dictionary<string, GameObject> pages = new Dictionary<string, GameObject>();
	static int slot;

	public static void Main(string[] args) {
		BuildScene(args.Length > 0 ? Enum.Parse<GameState>(args[0]) : GameState.GAMEMENU);
		for (string line; (line = Console.ReadLine()) != null;) {
			Console.WriteLine(Step(line.Trim()));
		}
	}

	public static void BuildScene(GameState state) {
		Engine.LoadScene();
		widgets.Clear();
		pages.Clear();
		GameData.gameState = state;
		new GameObject("Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("_Player").AddComponent<Player>();
		new GameObject("Ads").AddComponent<Ads>();
		Fill(new GameObject("MenuSniper").AddComponent<MenuSniper>(), "menu");
		Fill(new GameObject("Play").AddComponent<Play>(), "play");
		Fill(new GameObject("Msg").AddComponent<Msg>(), "msg");
		string shown = state == GameState.GAMEMENU ? "menu" : state == GameState.GAMESTORE ? "store" : "play";
		foreach (var page in pages) {
			page.Value.SetActiveRecursively(page.Key == shown);
		}
	}

	// Gives each public field of a script its objects: a page is keyed by the field's name before "Obj",
	// and a widget is a child of the script's own page.
	static void Fill(MonoBehaviour script, string ownPage) {
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			Type type = field.FieldType.GetElementType() ?? field.FieldType;
			Array items = Array.CreateInstance(type, field.Name == "gunsTexture" ? 8 : field.Name.StartsWith("map") ? 3 : 1);
			for (int i = 0; i < items.Length; i++) {
				string name = script.GetType().Name + "." + field.Name + (field.FieldType.IsArray ? "[" + i + "]" : "");
				items.SetValue(Make(type, name, field.Name, ownPage), i);
			}
			field.SetValue(script, field.FieldType.IsArray ? items : items.GetValue(0));
		}
	}

	static UnityEngine.Object Make(Type type, string name, string field, string ownPage) {
		if (field == "maps") {
			GameObject prefab = new GameObject(name) { tag = "MAP" };
			Engine.objects.Remove(prefab);
			return prefab;
		}
		if (type == typeof(GameObject)) {
			string key = field.Substring(0, field.IndexOf("Obj"));
			return pages.TryGetValue(key, out GameObject page) ? page : pages[key] = new GameObject(name);
		}
		GameObject widget = new GameObject(name);
		widget.transform.parent = pages[ownPage].transform;
		Component c = widgets[name] = widget.AddComponent(type);
		if (c is GUITexture texture) {
			// the sound pair share one place, and so do the hide pair
			if (field != "soundCloseTexture" && field != "noHideTexture") {
				slot++;
			}
			texture.pixelInset = new Rect(slot * 10, 0, 10, 10);
		}
		return c;
	}

	public static string Step(string line) {
		if (line == "Escape") {
			Input.keyDown = KeyCode.Escape;
		} else if (widgets.TryGetValue(line, out Component w) && w is GUITexture texture) {
			Rect r = texture.pixelInset;
			Input.mousePosition = new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
			Input.mouseDown = true;
		} else if (line != "") {
			return "unknown: " + line;
		}
		Engine.Frame();
		string screen = GameData.gameState + " |";
		foreach (GameObject page in pages.Values) {
			if (page.active) {
				screen += " " + page.name;
			}
		}
		screen += " |";
		foreach (Component c in widgets.Values) {
			if (c is UILabel label && label.gameObject.active && label.transform.parent.gameObject.active) {
				screen += " " + label.gameObject.name + "=" + label.text;
			}
		}
		return screen;
	}
}
