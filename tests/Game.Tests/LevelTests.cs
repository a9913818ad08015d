using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class LevelTests
{
	readonly ITestOutputHelper o;
	public LevelTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Scratch()
	{
		var w = Harness.Start();
		GeneralSettings.isTutorial = 1;
		var t = DateTime.Now;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2", "call LevelMenu PlayLevel 0", "wait 3", "show", "tap 140 504", "tap 464 576", "tap 744 180", "show", "tap 428 252", "tap 536 108", "wait 20", "show", "call HighScoreMenu ContinueBtn", "wait 3", "show");
		o.WriteLine((DateTime.Now - t).ToString());
		o.WriteLine(w.ToString());
		o.WriteLine(string.Join("\n", StandIn.Errors));
	}
}
