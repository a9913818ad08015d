// Starts the host as a fresh app run: the game's static state (its classes and the plug-in stand-ins,
// all in Game.dll) is put back to its first values, then Host.Start resets the engine and loads Loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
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

	// Frames until done, with real time passing between them for the network (10 s at most).
	public static void Until(Func<bool> done)
	{
		for (int i = 0; i < 500 && !done(); i++)
		{
			Thread.Sleep(20);
			StandIn.Frame();
		}
	}
}

// An HTTP server on a free loopback port, started by Listen (at once unless told otherwise). It keeps
// "METHOD /path body" of each request and answers after Delay ms with the file at that path in the
// folder given (404 when there is none), or with "hello" when there is no folder; it closes itself
// 20 s after it starts at most.
sealed class Server : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly List<string> seen = new List<string>();
	readonly string folder;
	public readonly string Url;
	public string[] Seen { get { lock (seen) return seen.ToArray(); } }

	public int Delay;

	public Server(int delay = 0, string folder = null, bool listen = true)
	{
		Delay = delay;
		this.folder = folder;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(Url);
		if (listen)
			Listen();
	}

	public void Listen()
	{
		listener.Start();
		Task.Run(Serve);
		Task.Delay(20000).ContinueWith(_ => Dispose());
	}

	async Task Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext c;
			try { c = await listener.GetContextAsync(); }
			catch (Exception) { return; }
			_ = Task.Run(async () =>
			{
				string body = new StreamReader(c.Request.InputStream).ReadToEnd();
				lock (seen) seen.Add(c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath + " " + body);
				await Task.Delay(Delay);
				string file = folder == null ? null : Path.Combine(folder, Uri.UnescapeDataString(c.Request.Url.AbsolutePath.TrimStart('/')));
				try
				{
					if (file != null && !File.Exists(file))
						c.Response.StatusCode = 404;
					else
						c.Response.OutputStream.Write(file == null ? Encoding.UTF8.GetBytes("hello") : File.ReadAllBytes(file));
					c.Response.Close();
				}
				catch (Exception) { }
			});
		}
	}

	public void Dispose()
	{
		try { listener.Close(); } catch (Exception) { }
	}
}
