// Stand-in for the AndroidNativeFunctions plug-in and the Android device behind it. currentActivity
// logs every call in Calls as "Method(arg,...)", prints it as "device: Method(arg,...)" and answers
// the few calls that return something; ShowToast goes the same way.
// IsEea, InstalledPackages and PackageName are device settings for the host and tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class AndroidNativeFunctions
{
	public static bool IsEea;
	public static List<string> InstalledPackages = new List<string>();
	public static string PackageName = "com.lanredor.findthedifference";
	public static List<string> Calls = new List<string>();
	public static AndroidJavaObject currentActivity = new Device("activity");

	public static bool isInstalledApp(string packageName)
	{
		return InstalledPackages.Contains(packageName);
	}

	public static PackageInfo GetAppInfo()
	{
		return new PackageInfo { packageName = PackageName };
	}

	public static void ShowToast(string message)
	{
		currentActivity.Call("ShowToast", message);
	}

	class Device : AndroidJavaObject
	{
		readonly string kind;

		public Device(string kind) : base("android." + kind)
		{
			this.kind = kind;
		}

		public override void Call(string method, params object[] args)
		{
			Answer(method, args);
		}

		public override T Call<T>(string method, params object[] args)
		{
			return Answer(method, args) is T t ? t : default(T);
		}

		object Answer(string method, object[] args)
		{
			args = args ?? new object[0];
			string[] texts = Array.ConvertAll(args, a => a == null ? "null" : a is Delegate ? "runnable" : Convert.ToString(a, CultureInfo.InvariantCulture));
			string call = method + "(" + string.Join(",", texts) + ")";
			Calls.Add(call);
			Console.Out.WriteLine("device: " + call);
			switch (method)
			{
				case "runOnUiThread":
					if (args.Length > 0 && args[0] is AndroidJavaRunnable run)
						run();
					return null;
				case "getPackageManager":
					return new Device("packageManager");
				case "getLaunchIntentForPackage":
					return args.Length > 0 && isInstalledApp(args[0] as string) ? new Device("intent") : null;
				case "isEeaLocation":
					StandIn.SendMessageNextFrame("ConsentPolicyForm", IsEea ? "SetEeaTrue" : "SetEeaFalse", "");
					return null;
				case "StartShowVideo":
					StandIn.SendMessageNextFrame("RewardVideoManager", "RewardVideoCompleted", "true");
					return null;
				default:
					return null;
			}
		}
	}
}
