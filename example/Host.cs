using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: registers the scenes, loads the menu and runs frames, each command followed by one frame
/// with the input left as it is.
/// </summary>
public static class Host
{
	static Vector2 pointer;

	public static void Start(int? seed)
	{
		Scenes.Register();
		Application.platform = RuntimePlatform.Android;
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		SceneManager.LoadScene("MenuScene");
		Engine.Frame();
		Engine.Frame();
	}

	/// <summary>Carries out one typed command; returns an error line, or null.</summary>
	public static string Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "error: no command";
		float[] n = new float[words.Length - 1];
		bool numbers = true;
		for (int i = 1; i < words.Length; i++) numbers &= float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i - 1]);
		switch (words[0] + "/" + (numbers ? n.Length : -1))
		{
			case "tap/2":
				Tap(new Vector2(n[0], n[1]));
				break;
			case "tap/-1":
				GameObject target = GameObject.Find(words[1]);
				if (target == null) return "error: nothing visible is named " + words[1];
				Tap(target.transform.position);
				break;
			case "press/2":
			case "move/2":
				Pointer(new Vector2(n[0], n[1]), true);
				break;
			case "release/0":
				Pointer(pointer, false);
				break;
			case "drag/4":
				Pointer(new Vector2(n[0], n[1]), true);
				Pointer(new Vector2(n[2], n[3]), true);
				Pointer(pointer, false);
				break;
			case "click/-1":
				Button button = GameObject.Find(words[1])?.GetComponent<Button>();
				if (button == null) return "error: no visible button is named " + words[1];
				((IPointerClickHandler)button).OnPointerClick();
				Engine.Frame();
				break;
			case "back/0":
				Input.SetKey(KeyCode.Escape, true);
				Engine.Frame();
				Input.SetKey(KeyCode.Escape, false);
				break;
			case "wait/1":
				for (int i = 0; i < Math.Round(n[0] / Engine.step); i++) Engine.Frame();
				break;
			default:
				return "error: unknown command: " + line.Trim();
		}
		Engine.Frame();
		return null;
	}

	static void Pointer(Vector2 at, bool held)
	{
		pointer = at;
		Input.SetPointer(at, held);
		Engine.Frame();
	}

	static void Tap(Vector2 at)
	{
		Pointer(at, true);
		Pointer(at, false);
	}
}
