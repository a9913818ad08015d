using System.IO;
using UnityEngine;
using Xunit;
public class MenuDbg
{
	[Fact]
	public void Dbg()
	{
		string dir = Harness.NewDataDir();
		Harness.Start(dir);
		Harness.Do("wait 1");
		var w = Harness.Start(dir);
		GeneralSettings.isTutorial = 1;
		Harness.Do("wait 3", "call GameControllerMenu LogoHolderStartBtn", "wait 1");
		Harness.Do("wait 6");
		for (int i = 0; i < 29; i++)
			GeneralSettings.starsWonInLevel[i] = 3;
		GeneralSettings.starsWonInLevel[29] = 5;
		Variables.isLevelUnlocked[29] = 1;
		try {
		Harness.Do("call LevelMenu PlayLevel 0", "wait 4", "key Escape", "wait 1", "call PauseMenu QuitButton", "wait 2", "show");
		} finally {
		File.WriteAllText("/tmp/menu_dbg.txt", w.ToString() + string.Join("\n", StandIn.Errors)); }
	}
}
