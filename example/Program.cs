// The start: a console host that plays the engine's part, one command a line from standard input,
// so that each screen runs by hand. The README lists the commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// One frame lasts 1/64 s, a power of two that floats hold exactly, so "wait 1" runs exactly 64
// frames and "wait 0.1" rounds 6.4 up to 7.
const float frame = 1f / 64;
// Numbers are read and printed with a '.' decimal point whatever the machine's locale is.
CultureInfo inv = CultureInfo.InvariantCulture;

string line;
// ReadLine gives null at the end of input, which ends the run.
while ((line = Console.ReadLine()) != null)
{
	string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (p.Length == 0)
		continue;
	// When commands come from a file, each one is echoed so the output shows which command wrote
	// which lines.
	if (Console.IsInputRedirected)
		Console.WriteLine("> " + line);
	// A bad command line prints one error line and the loop goes on. A missing argument such as a
	// bare "press" fails on p[1] and is caught here.
	try
	{
		switch (p[0])
		{
			case "load":
				SceneManager.LoadScene(p[1]);
				break;
			case "press":
				// Only public, parameterless instance methods declared on the controller's own
				// class can be pressed, so inherited members such as StartCoroutine are not found.
				// The handler is later invoked with DoNotWrapExceptions, so its own exception
				// reaches the catch rather than a TargetInvocationException.
				MethodInfo handler = Engine.controller == null ? null : Engine.controller.GetType().GetMethod(p[1],
					BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
				if (handler == null)
					Console.WriteLine("unknown handler: " + p[1]);
				else
					handler.Invoke(Engine.controller, BindingFlags.DoNotWrapExceptions, null, null, null);
				break;
			case "key":
				KeyCode key;
				// Enum.TryParse takes a name or a number, so "Escape" and "27" both work. The key
				// counts as released for that one frame only.
				if (Enum.TryParse(p[1], out key))
					Engine.Step(frame, key);
				else
					Console.WriteLine("unknown key: " + p[1]);
				break;
			case "wait":
				for (int n = (int)Math.Ceiling(float.Parse(p[1], inv) / frame); n > 0; n--)
					Engine.Step(frame);
				break;
			case "set":
				// Arrays take an index before the value: "set nombres 2 ANA" sets
				// Globale.nombres[2], while "set etapa 2" sets a plain field. Values cannot hold
				// spaces, since the line is split on them.
				FieldInfo field = typeof(Globale).GetField(p[1]);
				if (field == null)
					Console.WriteLine("unknown field: " + p[1]);
				else if (field.FieldType.IsArray)
					((Array)field.GetValue(null)).SetValue(Convert.ChangeType(p[3], field.FieldType.GetElementType(), inv), int.Parse(p[2]));
				else
					field.SetValue(null, Convert.ChangeType(p[2], field.FieldType, inv));
				break;
			case "pref":
				int whole;
				// "pref dineroFull 1000" is stored as an int. Anything else is joined back with
				// single spaces and stored as a string, so a value that reads as a whole number
				// can never be stored as a string.
				if (int.TryParse(p[2], out whole))
					PlayerPrefs.SetInt(p[1], whole);
				else
					PlayerPrefs.SetString(p[1], string.Join(" ", p.Skip(2)));
				break;
			case "show":
				Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
				// Sprite fields are skipped. Each remaining controller field is printed through
				// Describe.
				if (Engine.controller != null)
					foreach (FieldInfo f in Engine.controller.GetType().GetFields().Where(f => f.FieldType != typeof(Sprite)))
						Console.WriteLine("  " + f.Name + ": " + Describe(f.GetValue(Engine.controller)));
				foreach (FieldInfo f in typeof(Globale).GetFields())
					Console.WriteLine("  Globale." + f.Name + ": " + Describe(f.GetValue(null)));
				break;
			default:
				Console.WriteLine("unknown command: " + p[0]);
				break;
		}
	}
	catch (Exception e)
	{
		Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message);
	}
}

// Turns a controller or Globale value into a one-line description for "show".
string Describe(object value)
{
	switch (value)
	{
		case Text t:
			// Newlines are escaped so a multi-line text stays on one line. A colour is added only
			// when it is not the all-zero default.
			return "\"" + (t.text ?? string.Empty).Replace("\n", "\\n") + "\"" + (t.color.Equals(default(Color)) ? string.Empty : " " + t.color);
		case Image i:
			return i.sprite == null ? "no sprite" : "sprite " + i.sprite.name;
		case GameObject g:
			return g.activeInHierarchy ? "shown" : "hidden";
		case Transform tr:
			return "turned " + tr.eulerAngles.z.ToString(inv) + " degrees";
		case AudioSource a:
			return a.isPlaying ? "playing" : "not playing";
		case string s:
			return "\"" + s + "\"";
		case Array arr:
			// Arrays recurse element by element, so Globale.puntos prints as "17, 9, 6, 1".
			return string.Join(", ", arr.Cast<object>().Select(Describe));
		default:
			return Convert.ToString(value, inv);
	}
}
