// Stand-in for Unity's player and editor side: scenes, bundles, frames, input and reset for the host and tests (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class StandIn
	{
		public const float FrameTime = 1f / 30f;
		public static string DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string AppDataPath = AppContext.BaseDirectory.TrimEnd('/', '\\');
		public static SystemLanguage Language = SystemLanguage.English;
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> OpenedUrls = new List<string>();
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;
		public static string ActiveScene => SceneManager.GetActiveScene().name;

		public static void Reset()
		{
			Engine.Reset();
			Networking.Web.active.Clear();
			Input.Reset();
			PlayerPrefs.Drop();
			UI.Selectable.current = null;
			Log.Clear();
			OpenedUrls.Clear();
			Errors.Clear();
			QuitRequested = false;
			SetScreenSize(1280, 720);
		}
		public static void SetScreenSize(int width, int height)
		{
			Screen.width = width;
			Screen.height = height;
		}
		public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;
		public static void RegisterBundle(string fileName, Func<Object[]> build) => Engine.bundleBuilders[fileName] = build;
		public static T Asset<T>(Func<T> build) where T : Object
		{
			T r = null;
			Engine.RunBuild(true, () => r = build());
			return r;
		}
		public static void Frame() => Engine.Frame();
		public static void Run(float seconds)
		{
			// Run counts time as frames of a fixed 1/30 s, so Run(1) steps 30 frames, unlike
			// Unity, where a frame's length follows real time.
			for (int i = 0, n = (int)Math.Ceiling(seconds / FrameTime - 1e-3); i < n; i++) Engine.Frame();
		}
		public static void Tap(float x, float y) => Input.Tap(x, y);
		public static void Key(KeyCode key) => Input.Key(key);
		public static void SendMessageNextFrame(string objectName, string method, string arg) => Engine.messages.Add((objectName, method, arg));
		public static void AddClipEvent(Animator animator, string state, float time, string method, string arg = null)
			=> animator.events.Add(new Animator.ClipEvent { state = state, time = time, method = method, arg = arg });
		public static void SetStateLength(Animator animator, float seconds) => animator.stateLength = seconds;
		public static IEnumerable<GameObject> SceneObjects() => Engine.objects.Where(g => !g.destroyed).ToArray();
	}
}
