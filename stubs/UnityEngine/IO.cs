// Stand-in for Unity's storage and loading: PlayerPrefs, Resources, JsonUtility, asset bundles, caching, WWW and UnityWebRequest (engine not available here).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	// Kept in DataPath/PlayerPrefs.json, written on Save, read on first use after a Reset.
	public static class PlayerPrefs
	{
		sealed class Data
		{
			public Dictionary<string, int> ints = new Dictionary<string, int>();
			public Dictionary<string, float> floats = new Dictionary<string, float>();
			public Dictionary<string, string> strings = new Dictionary<string, string>();
		}
		static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
		static Data d;
		static string FilePath => Path.Combine(StandIn.DataPath, "PlayerPrefs.json");
		static Data D
		{
			get
			{
				if (d == null)
				{
					try { d = File.Exists(FilePath) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(FilePath), opts) : null; }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs file unreadable: " + e.Message); }
					d = d ?? new Data();
				}
				return d;
			}
		}
		internal static void Drop() => d = null;
		public static void SetInt(string key, int value) { DeleteKey(key); D.ints[key] = value; }
		public static void SetFloat(string key, float value) { DeleteKey(key); D.floats[key] = value; }
		public static void SetString(string key, string value) { DeleteKey(key); D.strings[key] = value ?? ""; }
		public static int GetInt(string key, int defaultValue = 0) => D.ints.TryGetValue(key, out var v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => D.floats.TryGetValue(key, out var v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => D.strings.TryGetValue(key, out var v) ? v : defaultValue;
		public static bool HasKey(string key) => D.ints.ContainsKey(key) || D.floats.ContainsKey(key) || D.strings.ContainsKey(key);
		public static void DeleteKey(string key) { D.ints.Remove(key); D.floats.Remove(key); D.strings.Remove(key); }
		public static void Save()
		{
			Directory.CreateDirectory(StandIn.DataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(D, opts));
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => Encoding.UTF8.GetString(data);
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	// Reads <game folder>/Resources/<path>.*
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));
		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		/// <summary>
		/// Any file with a matching name, whatever its extension, comes back as a TextAsset of its
		/// raw bytes when Object or TextAsset is asked for. Any other type gets an empty object of
		/// that type named after the file. Unity instead returns the imported asset itself.
		/// </summary>
		public static Object Load(string path, Type type)
		{
			var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName(full);
			var f = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (f == null) return null;
			if (type == typeof(Object) || type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(f)) { m_Name = Path.GetFileName(full) };
			return AssetBundle.Blank(Path.GetFileName(full), type);
		}
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions opts = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Deserializes with System.Text.Json over public fields and properties, so private fields
		/// marked SerializeField stay unset, unlike Unity's JsonUtility, which fills them and skips
		/// properties.
		/// </summary>
		public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, opts);
	}

	// A registered bundle (StandIn.RegisterBundle), or a file in the stand-in format: UTF-8 text, one asset name a line.
	public sealed class AssetBundle : Object
	{
		string file;
		Object[] built;
		string[] lines;
		readonly Dictionary<(string, Type), Object> blanks = new Dictionary<(string, Type), Object>();
		AssetBundle() { }

		/// <summary>
		/// The crc and offset arguments are ignored here, while Unity checks the checksum and
		/// starts reading at the offset.
		/// </summary>
		public static AssetBundle LoadFromFile(string path, uint crc = 0, ulong offset = 0)
		{
			path = path ?? "";
			string file = Path.GetFileName(path);
			if (Engine.bundles.Any(b => b.file == file))
			{
				Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
				return null;
			}
			AssetBundle r = null;
			var key = Engine.bundleBuilders.Keys.FirstOrDefault(k => path == k || path.EndsWith("/" + k, StringComparison.Ordinal));
			if (key != null)
			{
				if (!Engine.bundleAssets.TryGetValue(key, out var a))
				{
					Engine.RunBuild(true, () => a = Engine.bundleBuilders[key]());
					Engine.bundleAssets[key] = a = a ?? new Object[0];
				}
				r = new AssetBundle { built = a };
			}
			else
			{
				var local = path.StartsWith("file:", StringComparison.Ordinal) ? new Uri(path).LocalPath : path;
				if (File.Exists(local)) r = FromBytes(File.ReadAllBytes(local));
			}
			if (r == null) { Debug.LogError("Unable to open archive file: " + path); return null; }
			r.file = file;
			r.m_Name = file;
			Engine.bundles.Add(r);
			return r;
		}
		/// <summary>
		/// Loads synchronously and returns a request that is already done, whereas Unity loads the
		/// bundle in the background.
		/// </summary>
		public static AssetBundleCreateRequest LoadFromFileAsync(string path, uint crc = 0, ulong offset = 0) => new AssetBundleCreateRequest(LoadFromFile(path, crc, offset));
		public static AssetBundle LoadFromMemory(byte[] binary, uint crc = 0)
		{
			var r = FromBytes(binary);
			Engine.bundles.Add(r);
			return r;
		}
		static AssetBundle FromBytes(byte[] b) => new AssetBundle
		{
			lines = (b == null ? "" : new TextAsset(b).text).Split('\n').Select(l => l.Trim().TrimStart('\uFEFF')).Where(l => l.Length > 0).ToArray()
		};

		static bool Same(string a, string b) => string.Equals(Path.GetFileNameWithoutExtension(a), Path.GetFileNameWithoutExtension(b), StringComparison.OrdinalIgnoreCase);
		static IEnumerable<Object> Match(Object[] a, Type t) => a.Select(o => t.IsInstanceOfType(o) ? o
			: o is GameObject g && typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t) : null).Where(o => o);
		internal static Object Blank(string n, Type t)
		{
			Object o = null;
			if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
				Engine.RunBuild(true, () => { var g = new GameObject(n); o = t == typeof(GameObject) ? g : (Object)g.AddComponent(t); });
			else
			{
				o = (Object)Activator.CreateInstance(t, true);
				o.m_Name = n;
			}
			return o;
		}
		Object Named(string n, Type t)
		{
			if (!blanks.TryGetValue((n, t), out var o)) blanks[(n, t)] = o = Blank(n, t);
			return o;
		}
		bool Usable()
		{
			if (this) return true;
			Debug.LogError("AssetBundle has been unloaded.");
			return false;
		}
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
		public Object LoadAsset(string name, Type type)
		{
			if (!Usable()) return null;
			if (built != null) return Match(built, type).FirstOrDefault(o => Same(o.name, name));
			var n = lines.FirstOrDefault(l => Same(l, name));
			return n == null ? null : Named(n, type);
		}
		public Object[] LoadAllAssets() => LoadAllAssets(typeof(Object));
		public T[] LoadAllAssets<T>() where T : Object => LoadAllAssets(typeof(T)).Cast<T>().ToArray();
		public Object[] LoadAllAssets(Type type)
		{
			if (!Usable()) return new Object[0];
			return built != null ? Match(built, type).ToArray() : lines.Select(n => Named(n, type)).ToArray();
		}
		/// <summary>
		/// The argument is ignored and only the bundle is destroyed, while Unity given true also
		/// destroys the assets loaded from it.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) => Engine.DestroyNow(this);
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		internal AssetBundleCreateRequest(AssetBundle b) { assetBundle = b; done = true; }
		public AssetBundle assetBundle { get; }
	}

	public struct Cache
	{
		public string path { get; internal set; }
	}

	// Cache folder: DataPath/Caching.
	public static class Caching
	{
		static string Dir()
		{
			var d = Path.Combine(StandIn.DataPath, "Caching");
			Directory.CreateDirectory(d);
			return d;
		}
		/// <summary>
		/// The setter ignores its value, unlike Unity, which switches the cache used for writing.
		/// </summary>
		public static Cache currentCacheForWriting { get { return new Cache { path = Dir() }; } set { } }
		/// <summary>
		/// Returns true after deleting, while Unity can return false when a cached bundle is in
		/// use.
		/// </summary>
		public static bool CleanCache()
		{
			var d = new DirectoryInfo(Dir());
			foreach (var f in d.GetFiles()) f.Delete();
			foreach (var s in d.GetDirectories()) s.Delete(true);
			return true;
		}
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString(CultureInfo.InvariantCulture));
		internal HttpContent Content() => new FormUrlEncodedContent(fields);
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		readonly UnityWebRequest r;
		public WWW(string url) { r = UnityWebRequest.Get(url); r.SendWebRequest(); }
		public WWW(string url, WWWForm form) { r = UnityWebRequest.Post(url, form); r.SendWebRequest(); }
		public override bool keepWaiting => !r.isDone;
		public bool isDone => r.isDone;
		public string error => r.error;
		public string text => r.isDone ? r.downloadHandler.text : "";
		public byte[] bytes => r.isDone ? r.downloadHandler.data : new byte[0];
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	internal static class Web
	{
		/// <summary>
		/// This 30-second client timeout also bounds requests whose timeout is 0, ending them with
		/// "Request timeout", while in Unity a timeout of 0 means no limit.
		/// </summary>
		internal static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		internal static readonly List<UnityWebRequest> active = new List<UnityWebRequest>();
		// Requests sent in an earlier frame are given up to 2 s to finish (once), so a prompt answer is seen done a frame after it was sent.
		internal static void Settle()
		{
			var w = active.Where(r => !r.settled && r.sentFrame < Engine.frame).ToList();
			if (w.Count > 0)
			{
				Task.WaitAll(w.Select(r => (Task)r.task).ToArray(), 2000);
				foreach (var r in w) r.settled = true;
			}
			active.RemoveAll(r => r.settled && r.task.IsCompleted);
		}
	}

	public class DownloadHandler : IDisposable
	{
		internal byte[] bytes;
		public byte[] data => bytes;
		public string text => bytes == null ? "" : new TextAsset(bytes).text.TrimStart('\uFEFF');
		public bool isDone => bytes != null;
		public void Dispose() { }
	}
	public sealed class DownloadHandlerBuffer : DownloadHandler { }

	public class UnityWebRequest : IDisposable
	{
		internal enum Result { Success, ConnectionError, ProtocolError }
		public string url { get; set; }
		public string method { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public int timeout { get; set; }
		WWWForm form;
		internal Task<(long code, byte[] data, string err, Result res)> task;
		internal int sentFrame;
		internal bool settled;
		bool finished;
		long code;
		string err;
		Result res;

		public UnityWebRequest(string url) : this(url, "GET") { }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
		public static UnityWebRequest Post(string uri, WWWForm formData)
			=> new UnityWebRequest(uri, "POST") { form = formData, downloadHandler = new DownloadHandlerBuffer() };
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			// A request can be sent once only, as in the engine.
			if (task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
			sentFrame = Engine.frame;
			settled = false;
			task = Task.Run(Fetch);
			if (!Web.active.Contains(this)) Web.active.Add(this);
			return new UnityWebRequestAsyncOperation(this);
		}
		public AsyncOperation Send() => SendWebRequest();

		bool Poll()
		{
			if (finished) return true;
			if (task == null || !task.IsCompleted || sentFrame >= Engine.frame) return false;
			byte[] data;
			(code, data, err, res) = task.Result;
			if (downloadHandler != null) downloadHandler.bytes = data ?? new byte[0];
			return finished = true;
		}
		public bool isDone => Poll();
		public long responseCode => Poll() ? code : 0;
		public string error => Poll() ? err : null;
		public bool isNetworkError => Poll() && res == Result.ConnectionError;
		public bool isHttpError => Poll() && res == Result.ProtocolError;
		/// <summary>
		/// Does nothing in this stub, whereas Unity's Dispose aborts an unfinished request and
		/// frees its native resources.
		/// </summary>
		public void Dispose() { }

		async Task<(long, byte[], string, Result)> Fetch()
		{
			const string noHost = "Cannot connect to destination host";
			try
			{
				var uri = new Uri(url);
				if (uri.IsFile)
					return File.Exists(uri.LocalPath) ? (200L, File.ReadAllBytes(uri.LocalPath), null, Result.Success) : (0L, null, noHost, Result.ConnectionError);
				if (uri.Scheme != "http" && uri.Scheme != "https") return (0L, null, "Unsupported protocol", Result.ConnectionError);
				using (var msg = new HttpRequestMessage(new HttpMethod(method), uri))
				using (var cts = new CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan))
				{
					msg.Content = form?.Content();
					using (var resp = await Web.http.SendAsync(msg, cts.Token))
					{
						var data = await resp.Content.ReadAsByteArrayAsync();
						long c = (long)resp.StatusCode;
						return c >= 400 ? (c, data, "HTTP/1.1 " + c + " " + resp.ReasonPhrase, Result.ProtocolError) : (c, data, null, Result.Success);
					}
				}
			}
			catch (OperationCanceledException) { return (0L, null, "Request timeout", Result.ConnectionError); }
			catch (Exception) { return (0L, null, noHost, Result.ConnectionError); }
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		internal UnityWebRequestAsyncOperation(UnityWebRequest r) { webRequest = r; }
		public UnityWebRequest webRequest { get; }
		internal override bool Done() => webRequest.isDone;
	}
}
