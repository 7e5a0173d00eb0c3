// The host's player loop: builds the scene, then runs the frames that each typed command takes.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Completed;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
			Console.Write(Run(line));
	}

	/// <summary>Runs one command and returns what it prints.</summary>
	public static string Run(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		string command = w.Length == 0 ? "" : w[0];
		bool numbers = n.All(f => !float.IsNaN(f));
		if (command == "tap" && n.Length == 2 && numbers)
			Tap(n[0], n[1]);
		else if (command == "double" && n.Length == 2 && numbers)
		{
			Tap(n[0], n[1]);
			Wait(0.04f);
			Tap(n[0], n[1]);
		}
		else if (command == "drag" && n.Length == 4 && numbers)
			Drag(new Vector2(n[0], n[1]), new Vector2(n[2], n[3]));
		else if (command == "wait" && n.Length == 1 && numbers)
			Wait(n[0]);
		else if (command == "click" && w.Length == 2)
		{
			Button button = GameObject.Find(w[1])?.GetComponent<Button>();
			// A shown panel covers the screen: only its own buttons can be reached.
			GameObject shown = CanvasController.panels.FirstOrDefault(p => p.activeSelf);
			if (!button || !button.interactable || shown && !button.transform.IsChildOf(shown.transform)) return "no button " + w[1] + " on screen\n";
			button.onClick.Invoke();
			Frame();
		}
		else if (command == "show" && w.Length == 1)
			return Show();
		else if (command != "")
			return "unknown command: " + line.Trim() + "\n";
		return "";
	}

	static void Frame(params Touch[] touches)
	{
		Input.SetTouches(touches);
		Host.Step();
		Input.SetTouches();
	}

	public static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
			Frame();
	}

	static void Tap(float x, float y)
	{
		Frame(new Touch { position = new Vector2(x, y), phase = TouchPhase.Began });
		Frame(new Touch { position = new Vector2(x, y), phase = TouchPhase.Ended });
		Frame();
	}

	/// <summary>Began, moved in steps of about 10 pixels, ended, then a frame with no touch.</summary>
	static void Drag(Vector2 from, Vector2 to)
	{
		Frame(new Touch { position = from, phase = TouchPhase.Began });
		Vector2 last = from;
		int steps = Math.Max(1, (int)(Math.Sqrt((to - from).x * (to - from).x + (to - from).y * (to - from).y) / 10));
		for (int i = 1; i <= steps; i++)
		{
			Vector2 at = from + (to - from) * ((float)i / steps);
			Frame(new Touch { position = at, deltaPosition = at - last, phase = TouchPhase.Moved });
			last = at;
		}
		Frame(new Touch { position = to, phase = TouchPhase.Ended });
		Frame();
	}

	/// <summary>The active panels, the active texts, and the board one character a cell, top row first.</summary>
	public static string Show()
	{
		var screen = new StringBuilder();
		screen.AppendLine("panels: " + string.Join(" ", CanvasController.panels.Where(p => p.activeSelf).Select(p => p.name)));
		foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.text != ""))
			screen.AppendLine(text.name + ": " + text.text);
		const string layers = " .~*%+#MoC";
		var cells = new char[13, 23];
		foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.enabled))
		{
			char c = Symbol(r.gameObject);
			Vector3 p = r.transform.position, size = c == '#' ? r.bounds.size : new Vector3(1, 1, 0);
			int x0 = (int)Math.Floor(p.x), y0 = (int)Math.Floor(c == 'C' ? p.y - 0.5f : p.y);
			for (int x = x0; x < x0 + Math.Round(size.x); x++)
				for (int y = y0; y < y0 + Math.Round(size.y); y++)
					if (x >= 0 && x < 13 && y >= 0 && y < 23 && layers.IndexOf(c) > layers.IndexOf(cells[x, y]))
						cells[x, y] = c;
		}
		for (int y = 22; y >= 4; y--)
		{
			screen.Append(y.ToString("00")).Append(' ');
			for (int x = 0; x < 13; x++)
				screen.Append(cells[x, y] == '\0' ? ' ' : cells[x, y]);
			screen.AppendLine();
		}
		return screen.ToString();
	}

	static char Symbol(GameObject go)
	{
		if (go.GetComponent<CanonManager>()) return 'C';
		if (go.GetComponent<ShootManager>()) return 'o';
		if (go.GetComponent<Enemy>()) return 'M';
		if (go.GetComponent<DestroyableObject>()) return go.name.StartsWith("Bonus") ? '+' : '#';
		switch (go.tag)
		{
			case "Lava": return '~';
			case "Ice": return '*';
			case "Poison": return '%';
		}
		return go.transform.parent && go.transform.parent.name == "Board" ? '.' : '\0';
	}
}
