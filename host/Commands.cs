// The typed commands of the start: what the screen shows, the handler a button would call, pressing,
// typing, dragging and letting time pass.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class Commands
{
	public const float Frame = 1f / 30f;
	readonly TextWriter output;

	public Commands(TextWriter output)
	{
		this.output = output;
	}

	public bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		try
		{
			switch (words[0])
			{
				case "quit":
					return false;
				case "screen":
					Screen();
					break;
				case "wait":
					Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "call":
					Call(words[1], words.Skip(2).ToArray());
					Wait(Frame);
					break;
				case "click":
					Click(Find(words[1]), words.Length > 2 ? words[2] : null);
					Wait(Frame);
					break;
				case "drag":
					Drag(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f), float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
					break;
				case "type":
					Type(words[1], string.Join(" ", words.Skip(2)));
					Wait(Frame);
					break;
				default:
					output.WriteLine("unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e)
		{
			output.WriteLine("error: " + (e.InnerException ?? e));
		}
		// The game quit as the app would (Application.Quit).
		return !Application.quitRequested;
	}

	public static void Wait(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame)
			PlayerLoop.Tick(Frame);
	}

	public static string Path(Transform t)
	{
		return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
	}

	void Screen()
	{
		output.WriteLine("scene " + Application.loadedLevelName);
		foreach (GameObject g in PlayerLoop.Objects())
		{
			if (!g.activeInHierarchy)
				continue;
			string shown = "";
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is UILabel label)
					shown += " \"" + label.text + "\"";
				if (c is UISprite sprite)
					shown += " [" + sprite.spriteName + "]";
			}
			output.WriteLine(Path(g.transform) + shown);
		}
	}

	void Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
		MonoBehaviour script = PlayerLoop.Objects().Where(g => g.activeInHierarchy)
			.SelectMany(g => g.GetComponents<MonoBehaviour>())
			.FirstOrDefault(m => m.GetType().Name == typeName);
		if (script == null)
			throw new Exception("no active " + typeName);
		MethodInfo method = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			.First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
		object[] values = method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
		object result = method.Invoke(method.IsStatic ? null : script, values);
		if (result is System.Collections.IEnumerator routine)
			script.StartCoroutine(routine);
	}

	// An active object by its path; a part that names no child but is a number picks the child at that place.
	static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		foreach (GameObject g in PlayerLoop.Objects())
		{
			Transform t = g.transform.parent == null && g.name == parts[0] ? g.transform : null;
			for (int i = 1; t != null && i < parts.Length; i++)
			{
				Transform[] children = Enumerable.Range(0, t.childCount).Select(t.GetChild).ToArray();
				int n;
				t = children.FirstOrDefault(c => c.name == parts[i] && c.gameObject.activeInHierarchy) ?? children.FirstOrDefault(c => c.name == parts[i])
					?? (int.TryParse(parts[i], out n) && n < children.Length ? children[n] : null);
			}
			if (t != null && t.gameObject.activeInHierarchy)
				return t.gameObject;
		}
		throw new Exception("no object " + path);
	}

	// Presses an object as NGUI does: a button or toggle gets the click, a slider or progress bar the value;
	// an object with no widget is tapped where it stands on the screen.
	static void Click(GameObject g, string value)
	{
		UIProgressBar bar = g.GetComponents<UIProgressBar>().FirstOrDefault();
		if (bar != null)
			bar.value = float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
		else if (g.GetComponents<UIButton>().Length > 0 || g.GetComponents<UIToggle>().Length > 0)
			g.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		else
			Drag(Camera.main.WorldToScreenPoint(g.transform.position), 0f, 0f);
	}

	// A finger put down at a point of the screen, moved by (dx, dy) over a third of a second, and lifted.
	static void Drag(Vector3 start, float dx, float dy)
	{
		for (int i = 0; i <= 10; i++)
		{
			Input.SetMouse(start + new Vector3(dx, dy, 0f) * (i / 10f), true);
			PlayerLoop.Tick(Frame);
		}
		Input.SetMouse(start + new Vector3(dx, dy, 0f), false);
		PlayerLoop.Tick(Frame);
	}

	void Type(string path, string text)
	{
		UIInput input = Find(path).GetComponent<UIInput>();
		input.value = text;
		// The keyboard's return ends the typing.
		input.Submit();
	}
}
