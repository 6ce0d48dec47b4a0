// The host's commands: the player's taps, keys, controller and tilt handed to the scripts, time
// passing, and a look at the active objects.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns one typed line into one host action. The first word picks the action and the second
/// usually names the object it acts on.
/// </summary>
public static class Commands
{
	// Runs one command line and returns what it prints; a line it can't run prints why.
	public static string Run(string line)
	{
		// Only these four exception types become a printed message; any other exception leaves
		// Run.
		try
		{
			// Runs of spaces collapse, so an empty or blank line gives no words and prints
			// nothing.
			return Execute(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is IndexOutOfRangeException)
		{
			// A missing word becomes an index past the end of the word array; for example "stick
			// 0.5" reads words[2] and prints that an argument is missing.
			return "Can't run \"" + line.Trim() + "\": " + (e is IndexOutOfRangeException ? "an argument is missing" : e.Message) + "\n";
		}
	}

	static string Execute(string[] words)
	{
		if (words.Length == 0)
			return "";
		// Only the second word names the target, so every command except show looks up a
		// single-word name.
		GameObject target = words.Length > 1 ? GameObject.Find(words[1]) : null;
		switch (words[0])
		{
			case "click":
				Button button = target?.GetComponent<Button>();
				// With no second word the target is null, and building this message reads
				// words[1], so a bare "click" prints that an argument is missing.
				if (button == null || !button.enabled)
					return "No active button " + words[1] + "\n";
				button.onClick.Invoke();
				break;
			case "send":
				if (target == null)
					return "No active object " + words[1] + "\n";
				string error = Send(target, words[2], words.Skip(3).ToArray());
				if (error != null)
					return error + "\n";
				break;
			case "key":
				// Key names match case-insensitively; an unknown name throws ArgumentException,
				// which Run turns into a message.
				Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
				break;
			case "controller":
				Input.SetController(words[1] == "on");
				break;
			case "stick":
				Input.SetAxis("Horizontal", Number(words[1]));
				Input.SetAxis("Vertical", Number(words[2]));
				break;
			case "focus":
				Engine.Focus(words[1] == "on");
				break;
			case "tilt":
				Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
				break;
			case "wait":
				// Returns straight away, skipping the extra frame that the other commands end
				// with.
				Engine.Run(Number(words[1]));
				return "";
			case "show":
				StringBuilder text = new StringBuilder();
				string name = string.Join(' ', words.Skip(1));
				// A name is joined from all remaining words, so it may contain spaces; without
				// one, every active root is listed.
				foreach (GameObject root in words.Length > 1 ? new[] { GameObject.Find(name) }.Where(o => o != null) : Engine.Roots.Where(o => o.activeInHierarchy))
					Show(root.transform, 0, text);
				return text.ToString();
			default:
				return "Unknown command " + words[0] + "\n";
		}
		// The engine answers on the next frame.
		Engine.Frame();
		return "";
	}

	static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

	// Calls the method on the first component that has it, as an NGUI button, press or drag would.
	static string Send(GameObject target, string methodName, string[] args)
	{
		foreach (Component component in target.GetComponents<Component>())
		{
			// A method fits when the argument count lies between its required and total parameter
			// counts, so M(int a, int b = 2) fits one or two arguments. The first fitting method
			// of the first component that has one is used.
			MethodInfo method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
			if (method == null)
				continue;
			ParameterInfo[] parameters = method.GetParameters();
			// Parameters beyond the given arguments take their declared defaults.
			object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
			method.Invoke(component, values);
			return null;
		}
		return "No method " + methodName + " on " + target.name;
	}

	static object Convert(string word, Type type)
	{
		if (type.IsEnum)
			return Enum.Parse(type, word, true);
		if (type == typeof(Vector2))
		{
			// Vectors are written without spaces, as "1,2", because the line was split on spaces;
			// a missing component ends in a missing-argument message.
			string[] xy = word.Split(',');
			return new Vector2(Number(xy[0]), Number(xy[1]));
		}
		if (type == typeof(Vector3))
		{
			string[] xyz = word.Split(',');
			return new Vector3(Number(xyz[0]), Number(xyz[1]), Number(xyz[2]));
		}
		// Other types go through ChangeType, so "3" becomes an int, and text it can't convert
		// throws FormatException.
		return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	static void Show(Transform node, int depth, StringBuilder text)
	{
		GameObject go = node.gameObject;
		text.Append(new string(' ', depth * 2)).Append(go.name).Append(' ').Append(node.position);
		string label = go.GetComponent<Text>()?.text ?? go.GetComponent<UILabel>()?.text;
		if (label != null)
			text.Append(" \"").Append(label).Append('"');
		if (go.GetComponent<Slider>() is Slider slider)
			text.Append(" value ").Append(slider.value.ToString("F2", CultureInfo.InvariantCulture));
		// Prints the emission rate rounded, and only while it is above zero.
		if (go.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.emission.rateOverTime.constant > 0)
			text.Append(" emitting ").Append(Mathf.RoundToInt(particles.emission.rateOverTime.constant));
		if (go.GetComponent<AudioSource>()?.isPlaying == true)
			text.Append(" playing");
		if (go.GetComponent<UITweener>()?.enabled == true)
			text.Append(" flashing");
		text.Append('\n');
		for (int i = 0; i < node.childCount; i++)
		{
			// Children inactive by their own flag are skipped together with everything under them.
			if (node.GetChild(i).gameObject.activeSelf)
				Show(node.GetChild(i), depth + 1, text);
		}
	}
}
