// Starts the host as a fresh app run: the game's static state (its classes and the plug-in stand-ins,
// all in Game.dll) is put back to its first values, then Host.Start resets the engine and loads Loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
	static readonly List<(FieldInfo field, object value)> firstValues = Snapshot();

	static List<(FieldInfo, object)> Snapshot()
	{
		// Numbers as the English texts write them ("15,000"), whatever the machine's culture.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var list = new List<(FieldInfo, object)>();
		foreach (Type t in typeof(GeneralSettings).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsLiteral && !f.IsInitOnly)
					list.Add((f, Copy(f.GetValue(null))));
		}
		return list;
	}

	static object Copy(object v)
	{
		if (v is Array a)
			return a.Clone();
		if (v is IList l && v.GetType().IsGenericType)
			return Activator.CreateInstance(v.GetType(), l);
		return v;
	}

	public static string NewDataDir()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new app run on the given data folder (a fresh install when none is given).
	public static StringWriter Start(string dataDir = null, params string[] options)
	{
		foreach (var (field, value) in firstValues)
			field.SetValue(null, Copy(value));
		var output = new StringWriter();
		Host.Start(new[] { "--data", dataDir ?? NewDataDir() }.Concat(options).ToArray(), output);
		return output;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
			Host.Command(c);
	}

	public static GameObject Find(string name)
	{
		return StandIn.SceneObjects().FirstOrDefault(o => o.name == name && o.activeInHierarchy);
	}
}
