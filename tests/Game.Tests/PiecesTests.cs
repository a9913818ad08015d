/*
 * Tests single components apart from the menu flow. Each test calls StandIn.Reset, builds
 * GameObjects by hand, advances frames or time with StandIn.Frame or StandIn.Run, and checks what
 * the component did. Covered are the web request retry loop, feedback file attachments, small UI
 * helpers, weighted sampling, the object pools and several animation-event scripts. Timing tests
 * compare against a margin on either side of the expected moment, and the random tests either fix
 * the seed or repeat calls enough times to see every outcome.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EasyFeedback;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PiecesTests
{
	/// <summary>
	/// Receives animation events named Hit from clips set up with StandIn.AddClipEvent, and records
	/// their string arguments in arrival order.
	/// </summary>
	public class Probe : MonoBehaviour
	{
		public readonly List<string> Seen = new List<string>();
		void Hit(string s) => Seen.Add(s);
	}

	/// <summary>
	/// Coroutines need some MonoBehaviour to run on; HiddenObject is attached only to provide one.
	/// </summary>
	static MonoBehaviour Runner() => new GameObject("Runner").AddComponent<HiddenObject>();

	/// <summary>
	/// Delays the wrapped coroutine by one frame; yielding the IEnumerator runs it as a nested
	/// coroutine.
	/// </summary>
	static IEnumerator NextFrame(IEnumerator e)
	{
		yield return null;
		yield return e;
	}

	[Fact]
	public void WebRequestGetsAndPosts()
	{
		StandIn.Reset();
		using (var server = new Server())
		{
			var runner = Runner();
			string got = null, posted = null;
			// error starts non-null, so the assert below proves the callback set it to null.
			Exception error = new Exception();
			runner.StartCoroutine(new AsyncWebRequest().Get(server.Url + "page", (r, e) => { got = r.downloadHandler.text; error = e; }));
			Harness.Until(() => got != null);
			Assert.Equal("hello", got);
			Assert.Null(error);
			var form = new WWWForm();
			form.AddField("msg", "hi");
			runner.StartCoroutine(new AsyncWebRequest().Post(server.Url + "send", form, (r, e) => posted = r.downloadHandler.text));
			Harness.Until(() => posted != null);
			Assert.Equal("hello", posted);
			// The server records method, path and body. The GET has an empty body, which leaves
			// the trailing space.
			Assert.Equal(new[] { "GET /page ", "POST /send msg=hi" }, server.Seen);
		}
	}

	[Fact]
	public void WebRequestTimingOutIsSentAgainUntilAttemptsRunOut()
	{
		StandIn.Reset();
		using (var server = new Server(3000))
		{
			// The server answers after 3 s, past the engine's 2 s wait for a request: each send times out.
			var request = new AsyncWebRequest { Timeout = 0.01f };
			bool finished = false;
			Runner().StartCoroutine(NextFrame(request.Get(server.Url, (r, e) => finished = true)));
			Harness.Until(() => finished);
			// One more frame after the callback lets any pending send settle before the server's
			// requests are counted.
			StandIn.Frame();
			Assert.Equal(3, server.Seen.Length);
			// Each timed-out send uses up an attempt: three sends bring Attempts to 0, and no
			// upload exception is reported.
			Assert.Equal(0, request.Attempts);
			Assert.Null(request.UploadException);
		}
	}

	[Fact]
	public void WebRequestSendThatThrowsStopsRetriesAndReportsIt()
	{
		StandIn.Reset();
		var request = new AsyncWebRequest();
		Exception error = null;
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
		File.WriteAllText(path, "x");
		// A file URI points the request at a local file, so no server is needed.
		IEnumerator get = request.Get(new Uri(path).AbsoluteUri, (r, e) => error = e);
		// The first step runs Get up to its first yield, which hands out the send coroutine; the
		// test then drives that coroutine by hand.
		get.MoveNext();
		var sending = (IEnumerator)get.Current;
		// A UnityWebRequest that has finished can't be sent again: finishing it beforehand makes the script's Send throw.
		request.Request.SendWebRequest();
		StandIn.Frame();
		StandIn.Frame();
		Assert.True(request.Request.isDone);
		while (sending.MoveNext()) { }
		get.MoveNext();
		Assert.IsType<InvalidOperationException>(error);
		// Attempts is still 2, so the throw ended the loop without using the remaining attempts,
		// and the exception reached the callback.
		Assert.Equal(2, request.Attempts);
	}

	[Fact]
	public void FileAttachmentReadsFileAndLimitsName()
	{
		StandIn.Reset();
		string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".log");
		File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
		var file = new FileAttachment(path);
		// The data is read in the constructor, so deleting the file afterwards leaves Data intact.
		File.Delete(path);
		Assert.Equal(Path.GetFileName(path), file.Name);
		Assert.Equal(new byte[] { 1, 2, 3 }, file.Data);
		// Building from a missing path throws some IOException type.
		Assert.ThrowsAny<IOException>(() => new FileAttachment(path));
		file.Name = new string('n', 256);
		// Names of up to 256 characters are accepted. A 257-character name throws a plain
		// Exception and leaves the previous name in place.
		Assert.Throws<Exception>(() => file.Name = new string('n', 257));
		Assert.Equal(256, file.Name.Length);
	}

	[Fact]
	public void WrapToClassPutsSourceUnderKey()
	{
		StandIn.Reset();
		// The source is placed as a raw value under the key, without quotes and with a space after
		// the colon.
		Assert.Equal("{\"a\": 1}", "1".WrapToClass("a"));
	}

	[Fact]
	public void SetVersionTextJoinsPartsOnStart()
	{
		StandIn.Reset();
		var go = new GameObject("Version");
		var text = go.AddComponent<Text>();
		var set = go.AddComponent<SetVersionText>();
		set.Prefix = "v";
		set.VersionNumber = "1.2";
		set.Suffix = " beta";
		// The text stays empty until the first frame, when Start joins prefix, version and suffix.
		Assert.Equal("", text.text);
		StandIn.Frame();
		Assert.Equal("v1.2 beta", text.text);
	}

	[Fact]
	public void TabNextMovesFocusWhileFocused()
	{
		StandIn.Reset();
		var previous = new GameObject("Previous").AddComponent<InputField>();
		var field = new GameObject("Field").AddComponent<InputField>();
		var next = new GameObject("Next").AddComponent<InputField>();
		var tab = field.gameObject.AddComponent<TabNext>();
		tab.Next = next;
		tab.Previous = previous;
		// The first frame lets the components start before any key is sent.
		StandIn.Frame();
		previous.Select();
		StandIn.Key(KeyCode.Tab);
		StandIn.Frame();
		// Tab does nothing while another field has focus; TabNext acts only when its own field is
		// focused.
		Assert.True(previous.isFocused);
		Assert.False(next.isFocused);
		field.Select();
		StandIn.Key(KeyCode.Tab);
		StandIn.Frame();
		Assert.True(next.isFocused);
		Assert.False(field.isFocused);
		field.Select();
		StandIn.Key(KeyCode.LeftShift);
		StandIn.Key(KeyCode.Tab);
		StandIn.Frame();
		// Shift held with Tab moves focus back to Previous instead of on to Next.
		Assert.True(previous.isFocused);
		Assert.False(field.isFocused || next.isFocused);
	}

	static void DrawsFollow(params float[] weights)
	{
		// Draws 20000 indices and requires each share to lie within 1.5 points of weight over
		// total. Weights 1 and 3, for example, must give shares near 0.25 and 0.75, and a zero
		// weight must stay under 0.015.
		var sample = new FastSample(weights);
		var counts = new int[weights.Length];
		for (int i = 0; i < 20000; i++)
			counts[sample.Next()]++;
		for (int i = 0; i < weights.Length; i++)
		{
			float want = weights[i] / weights.Sum();
			Assert.InRange(counts[i] / 20000f, want - 0.015f, want + 0.015f);
		}
	}

	[Fact]
	public void FastSampleDrawsFollowWeights()
	{
		StandIn.Reset();
		// A fixed seed makes the draws, and so the test result, repeatable.
		UnityEngine.Random.InitState(7);
		DrawsFollow(1, 3);
		DrawsFollow(4, 1, 2, 1);
		DrawsFollow(0, 1, 0);
	}

	[Fact]
	public void WrongAnswerPoolerReusesInactiveAndGrows()
	{
		StandIn.Reset();
		var canvas = new GameObject("Canvas").AddComponent<Canvas>();
		var pooler = new GameObject("Pooler").AddComponent<WrongAnswerObjectPooler>();
		pooler.canvas = canvas;
		pooler.pooledObject = StandIn.Asset(() => new GameObject("Wrong"));
		StandIn.Frame();
		// The pool's Start created one inactive object under the canvas, and GetPooledObject
		// returns it without activating it.
		var first = pooler.GetPooledObject();
		Assert.False(first.activeSelf);
		Assert.Same(canvas.transform, first.transform.parent);
		Assert.Same(first, pooler.GetPooledObject());
		first.SetActive(true);
		// When every pooled object is active, a new one is made under the same canvas, bringing
		// the children to 2.
		var grown = pooler.GetPooledObject();
		Assert.NotSame(first, grown);
		Assert.Same(canvas.transform, grown.transform.parent);
		Assert.Equal(2, canvas.transform.childCount);
		first.SetActive(false);
		// A deactivated object is handed out again before the pool grows.
		Assert.Same(first, pooler.GetPooledObject());
	}

	[Fact]
	public void HintPoolerGivesFreshPairEachCall()
	{
		StandIn.Reset();
		var left = new GameObject("Left").AddComponent<Canvas>();
		var right = new GameObject("Right").AddComponent<Canvas>();
		var pooler = new GameObject("Pooler").AddComponent<HintObjectPooler>();
		pooler.canvasLeft = left;
		pooler.canvasRight = right;
		pooler.pooledObject = StandIn.Asset(() => new GameObject("Hint"));
		StandIn.Frame();
		var first = pooler.GetPooledObjects().ToArray();
		var second = pooler.GetPooledObjects().ToArray();
		foreach (var pair in new[] { first, second })
		{
			Assert.Equal(2, pair.Length);
			Assert.Same(left.transform, pair[0].transform.parent);
			Assert.Same(right.transform, pair[1].transform.parent);
			Assert.All(pair, g => Assert.False(g.activeSelf));
		}
		// Each call returns a new pair, left then right, both inactive. After two calls each
		// canvas has three children, so a call creates a pair even while earlier ones are still
		// inactive.
		Assert.Empty(first.Intersect(second));
		Assert.Equal(3, left.transform.childCount);
		Assert.Equal(3, right.transform.childCount);
	}

	static void HidesAfter<T>(float seconds) where T : MonoBehaviour
	{
		var go = new GameObject(typeof(T).Name);
		go.AddComponent<T>();
		// The object must still be active 0.05 s before the given time and inactive 0.05 s after
		// it.
		StandIn.Run(seconds - 0.05f);
		Assert.True(go.activeSelf);
		StandIn.Run(0.1f);
		Assert.False(go.activeSelf);
	}

	[Fact]
	public void MarkersHideAfterTheirTime()
	{
		StandIn.Reset();
		// DestroyHint hides after 5 s, and DestroyWrongAnswer after 0.35 s.
		HidesAfter<DestroyHint>(5f);
		HidesAfter<DestroyWrongAnswer>(0.35f);
	}

	[Fact]
	public void TakeOffLightsEmitOnFrames1_20_30_40AndRepeat()
	{
		StandIn.Reset();
		var lights = Enumerable.Range(0, 7).Select(i => new GameObject("Light" + i).AddComponent<ParticleSystem>()).ToArray();
		new GameObject("Lights").AddComponent<TakeOffLightsScript>().lights = lights;
		var want = new int[7];
		for (int frame = 1; frame <= 80; frame++)
		{
			StandIn.Frame();
			// Maps each frame onto a 40-frame cycle, so frame 41 counts as 1 and frame 60 as 20.
			// On cycle frames 1, 20, 30 and 40 the named lights emit 10 particles each.
			int k = (frame - 1) % 40 + 1;
			foreach (int i in k == 1 ? new[] { 0 } : k == 20 ? new[] { 1, 2 } : k == 30 ? new[] { 3, 4 } : k == 40 ? new[] { 5, 6 } : new int[0])
				want[i] += 10;
			Assert.Equal(want, lights.Select(l => l.emitted).ToArray());
		}
	}

	[Fact]
	public void LogoEyeLoopIsTwoUnlessCrossPromotionShown()
	{
		StandIn.Reset();
		var logo = new GameObject("Logo").AddComponent<LogoAnimationAnimEvent>();
		logo.animator = logo.gameObject.AddComponent<Animator>();
		Variables.isCrossPromoVisible = false;
		// Without cross-promotion every one of 50 calls sets randomRange to 2. With it, 200 calls
		// are enough for both 1 and 2 to appear.
		Assert.Equal(new[] { 2 }, EyeLoops(logo, 50));
		Variables.isCrossPromoVisible = true;
		Assert.Equal(new[] { 1, 2 }, EyeLoops(logo, 200));
	}

	/// <summary>
	/// Calls the method repeatedly and keeps the distinct randomRange values it leaves on the
	/// animator, sorted.
	/// </summary>
	static int[] EyeLoops(LogoAnimationAnimEvent logo, int calls) => Enumerable.Range(0, calls)
		.Select(_ => { logo.PlayRandomEyeLoopAnimations(); return logo.animator.GetInteger("randomRange"); }).Distinct().OrderBy(x => x).ToArray();

	[Fact]
	public void CrossPromotionEyeGoesRightOnlyWhenShown()
	{
		StandIn.Reset();
		var logo = new GameObject("Logo");
		var animator = logo.AddComponent<Animator>();
		var probe = logo.AddComponent<Probe>();
		// Both clips fire Hit at their start, so the probe shows which state was played:
		// EyeGoRight while cross-promotion is visible, LogoEyeAnimation_3 when it is not.
		StandIn.AddClipEvent(animator, "Base Layer.EyeGoRightAnimation", 0f, "Hit", "right");
		StandIn.AddClipEvent(animator, "Base Layer.LogoEyeAnimation_3", 0f, "Hit", "idle");
		var cross = new GameObject("Cross").AddComponent<CrossPromotionAnimEvent>();
		cross.logoAnimator = animator;
		Variables.isCrossPromoVisible = true;
		cross.PlayEyeGoRightAnim();
		StandIn.Frame();
		Variables.isCrossPromoVisible = false;
		cross.PlayEyeGoRightAnim();
		StandIn.Frame();
		Assert.Equal(new[] { "right", "idle" }, probe.Seen);
	}

	[Fact]
	public void StarParticlesPlayForLevelStarCount()
	{
		StandIn.Reset();
		GeneralSettings.currentLevel = 4;
		for (int stars = 0; stars <= 5; stars++)
		{
			GeneralSettings.starsWonInLevel[4] = stars;
			var go = new GameObject("NextStarInfo");
			// The object stays inactive while its fields are assigned by reflection, so the script
			// sees them all once it is activated.
			go.SetActive(false);
			var info = go.AddComponent<ShowNextStarInfoAnimEvent>();
			var systems = new Dictionary<string, ParticleSystem>();
			for (int g = 1; g <= 3; g++)
				for (int n = 1; n <= 5; n++)
				{
					string name = "particleSystem" + g + "_" + n;
					systems[name] = new GameObject(name).AddComponent<ParticleSystem>();
					typeof(ShowNextStarInfoAnimEvent).GetField(name).SetValue(info, systems[name]);
				}
			info.numberOfStars = new GameObject("Stars").AddComponent<Text>();
			go.SetActive(true);
			info.numberOfStars.text = "";
			info.PlayStarParticles();
			var played = systems.Where(p => p.Value.playCount > 0).Select(p => p.Key).OrderBy(x => x);
			// For n stars, particleSystem1_n, 2_n and 3_n play; 0 stars plays none, and the label
			// shows "n/5".
			Assert.Equal(stars == 0 ? new string[0] : Enumerable.Range(1, 3).Select(g => "particleSystem" + g + "_" + stars), played);
			Assert.Equal(stars + "/5", info.numberOfStars.text);
		}
	}

	[Fact]
	public void PlayOpenAnimationOpensOneAtATimeAndToggles()
	{
		StandIn.Reset();
		var menus = new GameObject("MenuManager").AddComponent<MenuManager>();
		var a = new GameObject("A");
		a.SetActive(false);
		var first = a.AddComponent<Animator>();
		var second = new GameObject("B").AddComponent<Animator>();
		// Opening an inactive menu activates its object and sets IsOpen.
		menus.PlayOpenAnimation(first);
		Assert.True(a.activeSelf);
		Assert.True(first.GetBool("IsOpen"));
		menus.PlayOpenAnimation(second);
		Assert.True(second.GetBool("IsOpen"));
		// Opening another menu clears IsOpen on the one opened before.
		Assert.False(first.GetBool("IsOpen"));
		menus.PlayOpenAnimation(second);
		// Opening the menu that is already open closes it instead.
		Assert.False(second.GetBool("IsOpen"));
	}
}
