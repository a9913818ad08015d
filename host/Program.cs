// dotnet run --project host [-- --eea --installed PKG,... --data DIR --server URL], then commands on stdin.
using System;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		Host.Start(args, Console.Out);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			Console.WriteLine("> " + line.Trim());
			Host.Command(line);
			if (StandIn.QuitRequested)
				break;
		}
		PlayerPrefs.Save(); // as Unity does when the app quits
	}
}
