// dotnet run --project host [-- --eea --installed PKG,... --data DIR --server URL], then commands on stdin.
using System;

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
		}
	}
}
