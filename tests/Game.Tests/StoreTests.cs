using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

public class StoreTests
{
	readonly ITestOutputHelper o;
	public StoreTests(ITestOutputHelper o) { this.o = o; }

	[Fact]
	public void Explore()
	{
		var w = Harness.Start();
		GeneralSettings.isTutorial = 1;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 2", "call GameControllerMenu VideoForCoinsBtn", "wait 1", "show");
		o.WriteLine(w.ToString());
		o.WriteLine(string.Join("\n", AndroidNativeFunctions.Calls));
		o.WriteLine(string.Join("\n", StandIn.Errors));
	}
}
