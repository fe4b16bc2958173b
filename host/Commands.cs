// The typed commands of the start: what the screen shows, the handler a button would call, typing,
// dragging and letting time pass.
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
				case "drag":
					Drag(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture));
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
		return true;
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

	// A finger put down in the middle of the screen, moved by (dx, dy) over a third of a second, and lifted.
	static void Drag(float dx, float dy)
	{
		var start = new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0f);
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
		GameObject g = GameObject.Find(path);
		if (g == null)
			throw new Exception("no object " + path);
		g.GetComponent<UIInput>().value = text;
	}
}
