// The console player: options, scene registration, and the commands wait / tap / key / call / show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
	/// <summary>
	/// Shared writer for every message of Command, Call and Show; it stays Console.Out until Start
	/// replaces it with the caller's writer.
	/// </summary>
	static TextWriter output = Console.Out;

	// Options: --eea, --installed PKG,..., --data DIR, --server URL. Loads `Loading` and runs one frame.
	public static void Start(string[] args, TextWriter output)
	{
		Host.output = output;
		// The data folder defaults to "player-data" under the temp path; server stays null until
		// an option sets it or DefaultServer fills it in below.
		string data = Path.Combine(Path.GetTempPath(), "player-data"), server = null;
		bool eea = false;
		List<string> installed = new List<string>();
		for (int i = 0; i < args.Length; i++)
		{
			// next is the argument after the current one, or "" at the end. Options that take a
			// value skip it with i++, so "--installed a,,b" adds a and b, because empty entries
			// are dropped.
			string next = i + 1 < args.Length ? args[i + 1] : "";
			switch (args[i])
			{
				case "--eea": eea = true; break;
				case "--installed": installed.AddRange(next.Split(',', StringSplitOptions.RemoveEmptyEntries)); i++; break;
				case "--data": data = next; i++; break;
				case "--server": server = next; i++; break;
				// An unknown option is reported and parsing goes on, so a value that follows it is
				// read as an option of its own.
				default: output.WriteLine("unknown option: " + args[i]); break;
			}
		}
		server = server ?? DefaultServer();
		if (!server.EndsWith("/"))
			server += "/";

		StandIn.Reset();
		Directory.CreateDirectory(data);
		StandIn.DataPath = data;
		StandIn.AppDataPath = AppContext.BaseDirectory;
		AndroidNativeFunctions.IsEea = eea;
		// The package list is cleared before the new packages are added, and Calls is emptied too,
		// so a repeated Start carries nothing over from the run before.
		AndroidNativeFunctions.InstalledPackages.Clear();
		AndroidNativeFunctions.InstalledPackages.AddRange(installed);
		AndroidNativeFunctions.Calls.Clear();
		// Both scene groups are registered before the first LoadScene. The server address reaches
		// the Loading scene's managers only through this call.
		MenuScenes.Register(server);
		LevelScenes.Register();
		SceneManager.LoadScene("Loading");
		// Start ends with one frame, as every Command does.
		StandIn.Frame();
	}

	// file:// URL of stubs/server/.
	static string DefaultServer() => new Uri(ServerFolder() + "/").AbsoluteUri;

	// stubs/server in the repository (the folder holding Game.sln, above the binaries).
	public static string ServerFolder()
	{
		// Walks up from the binaries' folder and stops at the first folder that holds Game.sln or
		// a stubs/server folder, returning that folder's stubs/server. For example,
		// /repo/bin/Debug holding no match and /repo holding Game.sln gives /repo/stubs/server.
		for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
			if (File.Exists(Path.Combine(d.FullName, "Game.sln")) || Directory.Exists(Path.Combine(d.FullName, "stubs", "server")))
				return Path.Combine(d.FullName, "stubs", "server");
		// This is used when no folder up to the root matches.
		return "/stubs/server";
	}

	// One command, then one frame.
	public static void Command(string line)
	{
		// The line is split on spaces with empty parts dropped, so "  tap 10  20 " gives tap, 10
		// and 20. A blank line returns without running a frame.
		string[] p = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (p.Length == 0)
			return;
		try
		{
			switch (p[0])
			{
				// A missing argument throws IndexOutOfRangeException, a bad number
				// FormatException, and an unknown key name ArgumentException (the key name is
				// matched ignoring case). All three are caught below.
				case "wait": StandIn.Run(Num(p[1])); break;
				case "tap": StandIn.Tap(Num(p[1]), Num(p[2])); break;
				case "key": StandIn.Key((KeyCode)Enum.Parse(typeof(KeyCode), p[1], true)); break;
				// Words from the fourth on are joined with single spaces, so "call Obj Say hello
				// world" passes "hello world".
				case "call": Call(p[1], p[2], p.Length > 3 ? string.Join(" ", p.Skip(3)) : null); break;
				case "show": Show(); break;
				default: output.WriteLine("unknown command: " + p[0] + " (wait SECONDS, tap X Y, key NAME, call OBJECT METHOD [ARG], show)"); break;
			}
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			// Only these three exception types are reported. Any other exception propagates out of
			// Command and skips the frame.
			output.WriteLine("error: bad command: " + line);
		}
		// Every non-blank line advances one frame, including lines that failed.
		StandIn.Frame();
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse in any locale, while "0,5" throws FormatException.
	/// </summary>
	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	// A public method of a component on the named active object; ARG converted to the parameter's type.
	static void Call(string objectName, string method, string arg)
	{
		// This takes the first active object with exactly this name, in SceneObjects order, when
		// several share it.
		GameObject go = StandIn.SceneObjects().FirstOrDefault(o => o.activeInHierarchy && o.name == objectName);
		if (go == null)
		{
			output.WriteLine("error: no active object " + objectName);
			return;
		}
		foreach (Component c in go.GetComponents<Component>())
		{
			// Components are tried in order, and the first public instance method with this name
			// and the right parameter count wins: 0 without ARG, 1 with it.
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m == null)
				continue;
			// A failed conversion throws here, outside the try below, and the exception reaches
			// Command's catch.
			object[] values = arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			try
			{
				m.Invoke(c, values);
			}
			catch (TargetInvocationException e)
			{
				// Exceptions thrown inside the called method arrive wrapped and are printed with
				// their inner exception. Either way the search ends after the first match.
				output.WriteLine("error: " + c.GetType().Name + "." + method + ": " + e.InnerException);
			}
			return;
		}
		// This is reached only when no component has a matching method.
		output.WriteLine("error: no public method " + method + (arg == null ? "()" : "(arg)") + " on " + objectName);
	}

	// int, float, bool, string, enums; GameObject / component arguments by object name (inactive ones too).
	static object Convert(string arg, Type t)
	{
		if (t == typeof(string)) return arg;
		if (t == typeof(int)) return int.Parse(arg, CultureInfo.InvariantCulture);
		if (t == typeof(float)) return Num(arg);
		if (t == typeof(bool)) return bool.Parse(arg);
		if (t.IsEnum) return Enum.Parse(t, arg, true);
		// Unlike Call's lookup, this also finds inactive objects, taking the first with the name.
		GameObject go = StandIn.SceneObjects().FirstOrDefault(o => o.name == arg);
		if (go != null && t == typeof(GameObject)) return go;
		// GetComponent returns null when the object lacks that component, and the null is passed
		// on as the argument.
		if (go != null && typeof(Component).IsAssignableFrom(t)) return go.GetComponent(t);
		throw new ArgumentException(arg);
	}

	// The scene, then each active object (indented by depth) with its text and the tap point of its colliders.
	static void Show()
	{
		output.WriteLine("scene " + StandIn.ActiveScene);
		// Cameras are gathered once per show. Their SceneObjects order decides which camera
		// TapPoint tries first.
		List<Camera> cameras = StandIn.SceneObjects().Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<Camera>()).Where(c => c.enabled).ToList();
		foreach (GameObject root in StandIn.SceneObjects().Where(o => o.activeInHierarchy && o.transform.parent == null).ToList())
			ShowObject(root, 1, cameras);
	}

	static void ShowObject(GameObject go, int depth, List<Camera> cameras)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i).gameObject.activeInHierarchy)
				children.Add(go.transform.GetChild(i).gameObject);
		// Leaf children: described inline when short; blank ones named, or counted when many.
		List<GameObject> leaves = children.Where(c => !HasActiveChild(c)).ToList();
		// Describe returns null for blank leaves, so blank counts the leaves that have no
		// description.
		List<string> inline = leaves.Select(c => Describe(c, cameras)).Where(s => s != null).ToList();
		int blank = leaves.Count - inline.Count;
		// Inline descriptions join the parent's line when their lengths plus 2 each stay within
		// 160. Three 50-character descriptions give 156 and fit; four give 208, and each then gets
		// its own line.
		bool together = inline.Sum(s => s.Length + 2) <= 160;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(Describe(go, cameras) ?? go.name);
		if (together && inline.Count > 0)
			line.Append(": ").Append(string.Join(", ", inline));
		// More than five blank leaves are shown only as a count, such as " (+7)". One to five are
		// listed by name, after the inline text or after ": ".
		if (blank > 5)
			line.Append(" (+" + blank + ")");
		else if (blank > 0)
			line.Append(inline.Count > 0 && together ? ", " : ": ").Append(string.Join(", ", leaves.Where(c => Describe(c, cameras) == null).Select(c => c.name)));
		output.WriteLine(line);
		foreach (GameObject c in children)
		{
			// Children that have active children recurse one level deeper. Leaves already written
			// inline are skipped, and otherwise each described leaf is printed on its own indented
			// line.
			if (!leaves.Contains(c))
				ShowObject(c, depth + 1, cameras);
			else if (!together && Describe(c, cameras) is string s)
				output.WriteLine(new string(' ', depth * 2 + 2) + s);
		}
	}

	static bool HasActiveChild(GameObject go)
	{
		for (int i = 0; i < go.transform.childCount; i++)
			if (go.transform.GetChild(i).gameObject.activeInHierarchy)
				return true;
		return false;
	}

	// name "text" [sprite] @x,y — or null for a blank object (no text, sprite, collider or behaviour of the game).
	static string Describe(GameObject go, List<Camera> cameras)
	{
		string s = go.name;
		bool blank = true;
		Text text = go.GetComponent<Text>();
		if (text != null && !string.IsNullOrEmpty(text.text))
		{
			// Newlines are escaped so that each object stays on a single output line.
			s += " \"" + text.text.Replace("\n", "\\n") + "\"";
			blank = false;
		}
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.sprite != null && !string.IsNullOrEmpty(sprite.sprite.name))
		{
			s += " [" + sprite.sprite.name + "]";
			blank = false;
		}
		foreach (Collider2D c in go.GetComponents<Collider2D>())
		{
			if (!c.enabled)
				continue;
			// The point is the object's own position, not the collider's offset, so each enabled
			// collider on one object prints the same point.
			s += " @" + TapPoint(c.transform.position, cameras);
			blank = false;
		}
		// Any MonoBehaviour from an assembly other than the one defining Text counts as game
		// behaviour and keeps the object from being blank, even when it has no text, sprite or
		// collider.
		if (go.GetComponents<MonoBehaviour>().Any(b => !(b is Text) && b.GetType().Assembly != typeof(Text).Assembly))
			blank = false;
		return blank ? null : s;
	}

	// Screen pixel of a world point through the first camera whose viewport holds it.
	static string TapPoint(Vector3 world, List<Camera> cameras)
	{
		foreach (Camera cam in cameras)
		{
			Vector3 v = cam.WorldToViewportPoint(world);
			if (v.x < 0 || v.x > 1 || v.y < 0 || v.y > 1)
				continue;
			Rect r = cam.rect;
			// The viewport point is mapped through the camera's rect to pixels. For a rect of x
			// 0.5 and width 0.5 with v.x 0.5 on an 800-wide screen: (0.5 + 0.25) × 800 = 600.
			return Mathf.RoundToInt((r.x + v.x * r.width) * Screen.width) + "," + Mathf.RoundToInt((r.y + v.y * r.height) * Screen.height);
		}
		// This is returned when no camera's viewport holds the point.
		return "offscreen";
	}
}
