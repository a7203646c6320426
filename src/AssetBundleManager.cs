using System;
using System.Collections;
using UnityEngine;
using com.alnelio.edge;

/// <summary>
/// Downloads content asset bundles into the cache, versioned by the hashes in the platform
/// manifest, and keeps the last one loaded in bundleRef for the scene that uses it.
/// </summary>
public static class AssetBundleManager
{
	public class BundleRef
	{
		public AssetBundle assetBundle;
		public AssetBundleName name;

		public BundleRef(AssetBundleName _name)
		{
			name = _name;
		}
	}

	public static BundleRef bundleRef;
	public static bool downloading;
	private static AssetBundleManifest manifest;

	/// <summary>
	/// Fetches the manifest bundle, which lies beside the content bundles and is named after the
	/// platform folder, and keeps its manifest. On a failed download no manifest is kept.
	/// </summary>
	public static IEnumerator GetManifest(MonoBehaviour owner)
	{
		string url = AssetBundleUrls.GetUrl(AssetBundleName.junglesafari);
		url = url.Substring(0, url.LastIndexOf('/') + 1) + "android";

		using (WWW www = new WWW(url))
		{
			yield return www;

			if (www.error != null)
			{
				Debug.Log("manifest download failed : " + www.error);
				yield break;
			}

			AssetBundle bundle = www.assetBundle;
			manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			// The loaded manifest object stays usable after its bundle is unloaded.
			bundle.Unload(false);
		}
	}

	/// <summary>
	/// The bundle's current hash from the manifest, or the default hash, which matches no cached
	/// version, while no manifest has been fetched.
	/// </summary>
	public static Hash128 GetBundleHash(AssetBundleName _name)
	{
		if (manifest == null)
		{
			return new Hash128();
		}
		// Manifest entries are named by the last segment of the bundle's URL.
		string url = AssetBundleUrls.GetUrl(_name);
		return manifest.GetAssetBundleHash(url.Substring(url.LastIndexOf('/') + 1));
	}

	/// <summary>
	/// True when the current version of the bundle is in the cache.
	/// </summary>
	public static bool IsABDownloaded(AssetBundleName _name)
	{
		return Caching.IsVersionCached(AssetBundleUrls.GetUrl(_name), GetBundleHash(_name));
	}

	public static IEnumerator DownloadAssetBundle(AssetBundleName name, Action<float> downLoadInProgress = null, Action<bool> downloadFailed = null, Action downloadComplete = null)
	{
		downloading = true;

		// Drops any earlier reference and unloads its bundle before a new download starts.
		if (bundleRef != null)
		{
			if (bundleRef.assetBundle != null) bundleRef.assetBundle.Unload(true);
			bundleRef = null;
		}

		string url = AssetBundleUrls.GetUrl(name);
		Hash128 hash = GetBundleHash(name);

		while (!Caching.ready)
			yield return null;

		// Loads from the cache when this hash is cached there, else downloads and caches it.
		using (WWW www = WWW.LoadFromCacheOrDownload(url, hash))
		{
			if (downLoadInProgress != null)
			{
				// Polls progress every frame only when a progress callback exists; otherwise it
				// just waits for completion.
				while (www != null && !www.isDone)
				{
					downLoadInProgress(www.progress);
					yield return new WaitForEndOfFrame();
				}
			}
			else
			{
				yield return www;
			}

			if (www == null)
			{
				if (downloadFailed != null)
				{
					// true reports a null request, false reports a download error.
					downloadFailed(true);
				}
				downloading = false;
				yield break;
			}
			else if (www.error != null)
			{
				if (downloadFailed != null)
				{
					downloadFailed(false);
				}
				downloading = false;
				yield break;
			}

			// The bundle stays loaded: the scene switched to next loads its content from bundleRef.
			bundleRef = new BundleRef(name);
			bundleRef.assetBundle = www.assetBundle;

			if (downloadComplete != null)
			{
				downloadComplete();
			}
			downloading = false;
		}
	}

	/// <summary>
	/// Hands the age pack's gameplay prefab, which its bundle holds under the bundle's own name, to
	/// the callback before the first yield, so a scene's Start can instantiate it.
	/// </summary>
	public static IEnumerator GetCalroriaGameplay(Action<GameObject> success)
	{
		success(bundleRef.assetBundle.LoadAsset<GameObject>(bundleRef.name.ToString()));
		yield break;
	}

	/// <summary>
	/// Hands each learn game that MinigameManager.LearnGames names to the callback, loaded from the
	/// bundle kept in bundleRef, as the offline path loads them from Resources.
	/// </summary>
	public static void GetMinigames(Action<GameObject> success)
	{
		LearnGames[] games = Manager<MinigameManager>.Instance.LearnGames;
		for (int i = 0; i < games.Length; i++)
		{
			success(bundleRef.assetBundle.LoadAsset<GameObject>(games[i].ToString()));
		}
	}
}
