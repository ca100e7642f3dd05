/*
 * Loads three asset bundles (cases, weapons, stickers) into DatabaseManager and reports progress
 * through Result, which callers can poll. Offline, Init uses the copies in persistentDataPath only
 * when the stored version is at least MIN_COMPATIBLE_VERSION and all three files exist. Otherwise
 * it reports NotLoaded. InitStreamingAssets reads the bundles from the APK's assets with three
 * parallel coroutines that count completions in numOfLoaded. HandleOnlineState compares a
 * downloaded version number with the stored one. It then chooses between the cached files and a
 * fresh download, and the download first deletes the cached files.
 */
using System;
using System.Collections;

using Firebase;
using UnityEngine;

using CodeStage.AntiCheat.ObscuredTypes;

using IO = System.IO;

public class AssetBundleLoader : MonoBehaviour
{
	public enum ResultState
	{
		None = 0,
		Progress,
		Downloaded,
		LoadedFromCache,
		NotLoaded,
		LoadedStreaming
	}

	/// <summary>
	/// Prefs key for the bundle version stored after a full load; Init reads it with -10 as the
	/// default.
	/// </summary>
	private const string KEY_VERSION = "abl_vrz";
	private const string versionFilePath = "gs://game-storage.example/assetbundles/version2.json";
	private string storageRoot = "gs://game-storage.example/";

	/// <summary>
	/// -10 means not known yet, and DownloadVersionFile waits while it stays -10. HandleOnlineState
	/// treats -1 as a failed download and any value from 0 up as a real version.
	/// </summary>
	private int onlineVersion = -10;
	private int localVersion;
	/// <summary>
	/// A stored version below 3, including the -10 default on first run, never uses cached files.
	/// </summary>
	private const int MIN_COMPATIBLE_VERSION = 3;

	private ResultState result;

	public ResultState Result
	{
		get
		{
			return result;
		}
	}

	/// <summary>
	/// Bundles finished so far; reaching 3 marks the whole load as done.
	/// </summary>
	private int numOfLoaded;

	private const string casesLocation = "cases";
	private const string weaponsLocation = "weapons";
	private const string stickersLocation = "stickers";

	public void Init(bool isOnline)
	{
		result = ResultState.Progress;
		numOfLoaded = 0;

		localVersion = ObscuredPrefs.GetInt(KEY_VERSION, -10);
		Debug.Log(localVersion);

		if (isOnline)
		{
		}
		else
		{
			// Example: no saved key gives -10, which is below 3, so the offline path ends in
			// NotLoaded without touching the files.
			if(localVersion < MIN_COMPATIBLE_VERSION)
            {
				result = ResultState.NotLoaded;
			}
			else
			{
				if (IsCachedAssetBundles())
				{
					OfflineAssetBundles();
				}
				else
				{
					result = ResultState.NotLoaded;
				}
			}
			
		}
	}

	public void InitStreamingAssets(bool isOnline)
    {
		result = ResultState.Progress;
		numOfLoaded = 0;

		// The three coroutines run side by side and may finish in any order. The index 0, 1 or 2
		// tells LoadFromStreamingAssets which DatabaseManager field to fill.
		StartCoroutine(LoadFromStreamingAssets(0, casesLocation));
		StartCoroutine(LoadFromStreamingAssets(1, weaponsLocation));
		StartCoroutine(LoadFromStreamingAssets(2, stickersLocation));
	}

	//Load from cache
	private void OfflineAssetBundles()
	{
		DatabaseManager.Instance.caseAssets = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + casesLocation);
		DatabaseManager.Instance.weaponAsset = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + weaponsLocation);
		DatabaseManager.Instance.stickerAsset = AssetBundle.LoadFromFile(Application.persistentDataPath + "/" + stickersLocation);

		// Set to 3 at once because LoadFromFile returns synchronously.
		numOfLoaded = 3;
		result = ResultState.LoadedFromCache;
	}

	/// <summary>
	/// All three files must exist; if any one is missing, there is no cache.
	/// </summary>
	private bool IsCachedAssetBundles()
	{
		return IO.File.Exists(Application.persistentDataPath + "/" + casesLocation) &&
			IO.File.Exists(Application.persistentDataPath + "/" + weaponsLocation) &&
			IO.File.Exists(Application.persistentDataPath + "/" + stickersLocation);
	}

	private void CheckDeleteCachedBundles()
	{
		if(IO.File.Exists(Application.persistentDataPath + "/" + casesLocation))
        {
			IO.File.Delete(Application.persistentDataPath + "/" + casesLocation);
        }

		if (IO.File.Exists(Application.persistentDataPath + "/" + weaponsLocation))
		{
			IO.File.Delete(Application.persistentDataPath + "/" + weaponsLocation);
		}

		if (IO.File.Exists(Application.persistentDataPath + "/" + stickersLocation))
		{
			IO.File.Delete(Application.persistentDataPath + "/" + stickersLocation);
		}
	}

	//Get from firebase
	private void OnlineAssetBundles()
	{
		// Cached files are removed before downloading, so IsCachedAssetBundles stays false until
		// new files are written.
		CheckDeleteCachedBundles();

		string root = String.Empty;
		
		root = "assetbundles/android_v2/";

		// A bucket from the Firebase options replaces storageRoot; an empty one keeps the default
		// root.
		string bucket = FirebaseApp.DefaultInstance.Options.StorageBucket;
		if (!String.IsNullOrEmpty(bucket))
		{
			storageRoot = string.Format("gs://{0}/", bucket);
		}

		// Example path: storageRoot + "assetbundles/android_v2/" + "cases".
		StartCoroutine(DownloadAssetBundle(storageRoot + root + casesLocation, 0, casesLocation));
		StartCoroutine(DownloadAssetBundle(storageRoot + root + weaponsLocation, 1, weaponsLocation));
		StartCoroutine(DownloadAssetBundle(storageRoot + root + stickersLocation, 2, stickersLocation));
	}

	//Check if Version is changed and download assetbundles or load from stored bundles
	private IEnumerator HandleOnlineState()
	{
		yield return StartCoroutine(DownloadVersionFile(versionFilePath));

		if(onlineVersion == -1)
        {
			//-1  mean that error occured during version file download, so we try to load bundles if there are any
			if (localVersion < MIN_COMPATIBLE_VERSION)
			{
				// Example: the download failed and the local version is 2, so a download is
				// forced; with version 4 and all files present, the cache is loaded.
				OnlineAssetBundles();
			}
			else
			{
				if (IsCachedAssetBundles())
				{
					OfflineAssetBundles();
				}
				else
				{
					OnlineAssetBundles();
				}
			}
		}
		else if (onlineVersion >= 0)
		{
			//version is downloaded compare with stored and download bundles if they are not equal
			Debug.Log("on" + onlineVersion);
			// Matching versions still trigger a download if any cached file is missing.
			if (onlineVersion == localVersion)
			{
				//offline bundles
				if (IsCachedAssetBundles())
				{
					OfflineAssetBundles();
				}
				else
				{
					OnlineAssetBundles();
				}
			}
			else
			{
				//online bundles
				OnlineAssetBundles();
			}
		}
	}

	private IEnumerator DownloadVersionFile(string path)
	{
		// Waits one frame at a time until FirebaseController has finished its setup.
		while(!Singleton<FirebaseController>.Instance.IsInitialized)
        {
			yield return null;
        }

		var url = String.Empty;
		// Then polls every frame until onlineVersion leaves its -10 start value.
		while (onlineVersion == -10)
		{
			yield return null;
		}
	}

	private IEnumerator DownloadAssetBundle(string path, int type, string filename)
	{
		Debug.Log("download " + path);
		yield return null;
	}

	public IEnumerator LoadFromStreamingAssets(int type, string filename)
	{
		WWW www = new WWW("jar:file://" + Application.dataPath + "!/assets/" + filename);
        yield return www;

		AssetBundle bundle = www.assetBundle;
		if (type == 0)
		{
			DatabaseManager.Instance.caseAssets = bundle;
		}
		else if (type == 1)
		{
			DatabaseManager.Instance.weaponAsset = bundle;
		}
		else if (type == 2)
		{
			DatabaseManager.Instance.stickerAsset = bundle;
		}

		// Each coroutine counts itself after assigning its bundle, so the third to finish,
		// whichever it is, does the final step.
		numOfLoaded++;

		www.Dispose();

        if (numOfLoaded >= 3)
		{
			//all bundles are loaded store version in cache 
			ObscuredPrefs.SetInt(KEY_VERSION, onlineVersion);
			result = ResultState.LoadedStreaming;
		}
    }
}
