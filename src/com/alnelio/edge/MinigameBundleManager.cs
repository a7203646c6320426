/*
 * Static helpers that fetch minigame asset bundles through Unity's cache, keyed by url and a
 * version built from the app version. DownloadAssetBundle only fills the cache and reports
 * progress, failure or completion through callbacks. GetMinigameBundleGO loads a bundle, pulls out
 * its prefab and hands it to MinigameManager. The static downloading flag marks a download in
 * flight.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace com.alnelio.edge
{
	public class MinigameBundleManager
	{
		public class MinigameAssetBundleRef
		{
			public AssetBundle assetBundle;
			public MinigameName name;
			public int version;
			public string url;

			public MinigameAssetBundleRef(string strUrl, int intVersion, MinigameName _name)
			{
				url = strUrl;
				version = intVersion;
				name = _name;
			}
		};

		public static MinigameAssetBundleRef bundleRef;
		public static bool downloading;
		public static MinigameName m_selectedBundle;
		public static WWW www;
		private static AssetBundle bundle;

		public static bool IsABDownloaded(MinigameName _name)
		{
			string url = AssetBundleUrls.GetUrl(_name);
			// The key is the PlayerPrefKeys member named after the minigame plus Version.
			// Enum.Parse throws if no such member exists, and a stored -1 means not downloaded.
			int version = PlayerPrefManager.GetPlayerPrefInt((PlayerPrefKeys)Enum.Parse(typeof(PlayerPrefKeys), _name.ToString() + "Version"));
			if (version == -1)
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		public static int GetLatestABVersion()
		{
			// Dots are dropped, so app version 1.2.3 gives 123, and int.Parse throws on any
			// non-digit left over.
			string appVersion = Application.version.Replace(".", string.Empty);
			return int.Parse(appVersion);
		}

		public static IEnumerator GetMinigameBundleGO(MinigameName name, System.Action<GameObject> success)
		{
			string url = AssetBundleUrls.GetUrl(name);
			int version = GetLatestABVersion();

			// Unload(true) also destroys objects loaded from the previous bundle, including the
			// prefab handed out last time.
			if (bundle != null) bundle.Unload(true);
			while (!Caching.ready) yield return null;

			using (www = WWW.LoadFromCacheOrDownload(url, version))
			{
				// Wait for download to complete
				yield return www;
			
				// Create asset bundle
				bundle = www.assetBundle;
				// A failed download or cache load gives no bundle: nothing is loaded or handed on.
				if (bundle == null)
				{
					Debug.Log("minigame bundle load failed : " + www.error);
					yield break;
				}

				// The cast goes by numeric value, so MinigameGOName must list its members in the
				// same order as MinigameName. Underscores in the member name become spaces in the
				// asset name, e.g. A_B gives A B.
				MinigameGOName game_id = (MinigameGOName)name;
				string go_name = game_id.ToString();
				GameObject go = bundle.LoadAsset<GameObject>(go_name.Replace('_',' '));

				Manager<MinigameManager>.Instance.SetMinigameGO(name, go);
				success(go);
			}
		}

		public static IEnumerator DownloadAssetBundle(MinigameName name, Action<float> downLoadInProgress = null, Action< bool> downloadFailed = null, Action downloadComplete = null)
		{
			m_selectedBundle = name;
			downloading = true;
			
			if (bundleRef != null)
			{
				if (bundleRef.assetBundle != null) bundleRef.assetBundle.Unload(true);
				bundleRef = null;
			}
		
			string url = AssetBundleUrls.GetUrl(name);
			int version = GetLatestABVersion();
		
			while (!Caching.ready)
				yield return null;
		
			using (www = WWW.LoadFromCacheOrDownload(url, version))
			{
				if (downLoadInProgress != null)
				{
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
		
				// A null www reports true to downloadFailed and a www error reports false. Both
				// paths clear downloading so later clicks can start a new download.
				if (www == null)
				{
					if (downloadFailed != null)
					{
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
		
				bundleRef = new MinigameAssetBundleRef(url, version, name);
				bundleRef.assetBundle = www.assetBundle;
		
				if (downloadComplete != null)
				{
					downloadComplete();
				}
				Manager<MinigameManager>.Instance.EnableAllMinigameButtons();
				downloading = false;
		
		
				// The loaded bundle is released at once. Its data stays in the cache under url and
				// version, which is what IsVersionCached checks and what GetMinigameBundleGO loads
				// from.
				if (bundleRef!=null && bundleRef.assetBundle != null) bundleRef.assetBundle.Unload(true);
			}
		}
	}
}
