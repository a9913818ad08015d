// Stand-in for Unity's runtime services: time, input, screen, debug log, application, random and scene management (engine not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float time => (float)Engine.time;
		/// <summary>
		/// Both are the fixed 1/30 s frame, while Unity measures real frame time and scales
		/// deltaTime by timeScale.
		/// </summary>
		public static float deltaTime => StandIn.FrameTime;
		public static float unscaledDeltaTime => StandIn.FrameTime;
		public static int frameCount => Engine.frame;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static Touch[] now = new Touch[0];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		static Vector2? nextTap;
		static bool mouse;

		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; private set; }
		public static int touchCount => now.Length;
		public static Touch GetTouch(int index) => now[index];
		/// <summary>
		/// GetKey, GetKeyDown and GetKeyUp all read one set, so a queued key is down, held and up
		/// in the same frame. Unity reports these in different frames.
		/// </summary>
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		/// <summary>
		/// Both read the tap flag, so a tap is a press and a release in one frame.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouse;

		internal static void Tap(float x, float y) => nextTap = new Vector2(x, y);
		internal static void Key(KeyCode k) => nextKeys.Add(k);
		internal static void BeginFrame()
		{
			keys.UnionWith(nextKeys);
			nextKeys.Clear();
			if (nextTap is Vector2 p)
			{
				now = new[] { new Touch { position = p, phase = TouchPhase.Ended } };
				mousePosition = p;
				mouse = true;
				nextTap = null;
			}
		}
		internal static void EndFrame()
		{
			now = new Touch[0];
			keys.Clear();
			mouse = false;
		}
		internal static void Reset()
		{
			EndFrame();
			nextKeys.Clear();
			nextTap = null;
			mousePosition = Vector3.zero;
			multiTouchEnabled = true;
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
	}

	public static class Debug
	{
		static void Put(string prefix, object m)
		{
			var s = m?.ToString() ?? "Null";
			StandIn.Log.Add(s);
			Console.Out.WriteLine(prefix + s);
		}
		public static void Log(object message) => Put("", message);
		public static void Log(object message, Object context) => Put("", message);
		public static void LogWarning(object message) => Put("Warning: ", message);
		public static void LogWarning(object message, Object context) => Put("Warning: ", message);
		public static void LogError(object message) => Put("Error: ", message);
		public static void LogError(object message, Object context) => Put("Error: ", message);
		public static void LogException(Exception exception) => Put("Exception: ", exception);
		public static void LogException(Exception exception, Object context) => Put("Exception: ", exception);
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
		Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
		Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
		Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		public static string persistentDataPath => StandIn.DataPath;
		public static string dataPath => StandIn.AppDataPath;
		public static SystemLanguage systemLanguage => StandIn.Language;
		public static void OpenURL(string url)
		{
			StandIn.OpenedUrls.Add(url);
			Console.Out.WriteLine("OpenURL: " + url);
		}
		public static void Quit()
		{
			StandIn.QuitRequested = true;
			Console.Out.WriteLine("Application.Quit");
		}
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static void InitState(int seed) => rng = new System.Random(seed);
		public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : rng.Next(minInclusive, maxExclusive);
		/// <summary>
		/// NextDouble stays below 1, so maxInclusive is never returned, while Unity's float Range
		/// can return it.
		/// </summary>
		public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)rng.NextDouble() * (maxInclusive - minInclusive);
		public static float value => (float)rng.NextDouble();
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}
	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName, null);
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation();
			return Engine.LoadScene(sceneName, op) ? op : null;
		}
	}
}
