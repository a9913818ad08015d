/*
 * Downloads the files the content server offers (ads list, cross-promotion list and bundle, the
 * art of levels past the second) into the bundle cache when the server's versions.json has a newer
 * version than the one saved, or the cached file is missing, and loads the bundles from there.
 * One check runs at a time; GetCheckingDone tells when all asked for are done.
 */
using System.Collections;
using System.Globalization;
using System.IO;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class AssetsController : MonoBehaviour
{
	public static AssetsController Instance { get; private set; }

	// Content server, ending with '/'.
	public string serverAddress;

	public AssetBundle bundleForLocalScenes;
	public AssetBundle bundleForSceneHolders;
	public AssetBundleCreateRequest sceneBundleLoadRequest;

	// By Enums.TypeOfFilesForDownload (CROSSPROMO_JSON, CROSSPROMO_AB, ADS_JSON, SCENE); {0} is the level number.
	private static readonly string[] fileNames = { "crosspromo.json", "crosspromo.unity3d", "ads.json", "Level {0}.unity3d" };
	private static readonly string[] versionNames = { "crosspromo", "crosspromoBundle", "ads", "Level {0}" };
	private static readonly string[] savedVersionKeys = { "CurrentCrossPromoJSONVersion", "CurrentCrossPromoBundleVersion", "CurrentJsonVersion", "CurrentSceneVersion{0}" };

	private JSONNode versions;
	private bool versionsRequestDone;
	private AssetBundle crossPromoBundle;
	private int pendingChecks;
	private bool checking;

	void Awake()
	{
		if (Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}

	void Start()
	{
		StartCoroutine(DownloadVersions());
	}

	IEnumerator DownloadVersions()
	{
		UnityWebRequest request = UnityWebRequest.Get(serverAddress + "versions.json");
		yield return request.SendWebRequest();

		if (!request.isNetworkError && !request.isHttpError)
		{
			try
			{
				versions = JSON.Parse(request.downloadHandler.text);
				GeneralSettings.versionsFileDownloaded = true;
			}
			catch (System.Exception e)
			{
				Debug.Log("versions.json unreadable: " + e.Message);
			}
		}
		versionsRequestDone = true;
	}

	public bool GetCheckingDone()
	{
		return pendingChecks == 0;
	}

	public AssetBundle getAssetBundle()
	{
		return crossPromoBundle;
	}

	public bool CheckIfCrosspromoCashed()
	{
		return File.Exists(CachedPath(Enums.TypeOfFilesForDownload.CROSSPROMO_AB, 0));
	}

	// The cached file's text, or "false" when there is none.
	public string GetJSONFileAsString(Enums.TypeOfFilesForDownload type)
	{
		string path = CachedPath(type, 0);
		return File.Exists(path) ? File.ReadAllText(path) : "false";
	}

	// level: the level number (1 to 30) for SCENE. The check runs on this object, which lives through
	// every scene, so that it ends (and GetCheckingDone comes back) when its caller's scene is left.
	public IEnumerator CheckAsset(bool load, Enums.TypeOfFilesForDownload type, int level = 0)
	{
		yield return StartCoroutine(Check(load, type, level));
	}

	IEnumerator Check(bool load, Enums.TypeOfFilesForDownload type, int level)
	{
		pendingChecks++;
		while (checking || !versionsRequestDone)
			yield return null;
		checking = true;

		// No versions list yet (the server was not reached): ask for it again first.
		if (versions == null)
			yield return DownloadVersions();

		string file = string.Format(fileNames[(int)type], level);
		string path = CachedPath(type, level);
		string savedKey = string.Format(savedVersionKeys[(int)type], level);
		bool downloaded = false;

		if (versions != null)
		{
			string serverVersion = versions[string.Format(versionNames[(int)type], level)];
			if (string.IsNullOrEmpty(serverVersion))
				serverVersion = "0";

			if (Version(PlayerPrefs.GetString(savedKey, "0")) < Version(serverVersion) || !File.Exists(path))
			{
				UnityWebRequest request = UnityWebRequest.Get(serverAddress + file);
				yield return request.SendWebRequest();

				if (!request.isNetworkError && !request.isHttpError)
				{
					try
					{
						File.WriteAllBytes(path, request.downloadHandler.data);
						PlayerPrefs.SetString(savedKey, serverVersion);
						PlayerPrefs.Save();
						downloaded = true;
					}
					catch (System.Exception e)
					{
						Debug.Log("Can't cache " + file + ": " + e.Message);
					}
				}
				else
				{
					Debug.Log("Can't download " + file + ": " + request.error);
				}
			}
		}

		if (load && type == Enums.TypeOfFilesForDownload.CROSSPROMO_AB && File.Exists(path)
			&& (crossPromoBundle == null || downloaded))
		{
			if (crossPromoBundle != null)
				crossPromoBundle.Unload(false);
			crossPromoBundle = AssetBundle.LoadFromFile(path);
		}
		else if (load && type == Enums.TypeOfFilesForDownload.SCENE)
		{
			if (sceneBundleLoadRequest != null && sceneBundleLoadRequest.assetBundle != null)
				sceneBundleLoadRequest.assetBundle.Unload(true);
			sceneBundleLoadRequest = null;

			if (File.Exists(path))
			{
				sceneBundleLoadRequest = AssetBundle.LoadFromFileAsync(path);
				yield return sceneBundleLoadRequest;
			}
		}

		checking = false;
		pendingChecks--;
	}

	string CachedPath(Enums.TypeOfFilesForDownload type, int level)
	{
		string folder = Caching.currentCacheForWriting.path;
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, string.Format(fileNames[(int)type], level));
	}

	static float Version(string version)
	{
		float v;
		return float.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
	}
}
