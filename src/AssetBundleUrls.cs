/*
 * Maps enum keys to fixed download addresses for content bundles and minigame bundles. The static
 * constructor fills both dictionaries once, on first access to the class, so GetUrl never sees an
 * empty table. Each GetUrl overload is picked by the argument's enum type and reads its own
 * dictionary through the indexer. A key with no entry therefore throws KeyNotFoundException
 * instead of returning null.
 */
using System.Collections.Generic;

public static class AssetBundleUrls {

    /// <summary>
    /// Keyed by AssetBundleName and filled only by AddUrl; nothing here reassigns it or removes
    /// entries after construction.
    /// </summary>
    private static Dictionary<AssetBundleName, string> assetBundleUrls = new Dictionary<AssetBundleName, string>();
    /// <summary>
    /// Keyed by MinigameName and filled only by AddMinigameUrl.
    /// </summary>
    private static Dictionary<MinigameName, string> minigameBundleUrls = new Dictionary<MinigameName, string>();

    /// <summary>
    /// Runs once before any member is used. If an Add here throws, for example on a duplicate key,
    /// type initialization fails and every later access to the class throws
    /// TypeInitializationException.
    /// </summary>
    static AssetBundleUrls() {
        AddUrl();
        AddMinigameUrl();
    }

    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each MinigameName value may appear only once;
    /// the last path segment repeats the enum name exactly.
    /// </summary>
    static void AddMinigameUrl() {
        minigameBundleUrls.Add(MinigameName.coloringbookbundlegame, @"http://assets.example/EdgeRevamp/android/coloringbookbundlegame");
        minigameBundleUrls.Add(MinigameName.connectdotsbundlegame, @"http://assets.example/EdgeRevamp/android/connectdotsbundlegame");
        minigameBundleUrls.Add(MinigameName.matchpairbundlegame, @"http://assets.example/EdgeRevamp/android/matchpairbundlegame");
        minigameBundleUrls.Add(MinigameName.memorymatchbundlegame, @"http://assets.example/EdgeRevamp/android/memorymatchbundlegame");
        minigameBundleUrls.Add(MinigameName.puzzlebundlegame, @"http://assets.example/EdgeRevamp/android/puzzlebundlegame");
    }

    /// <summary>
    /// For staging and production environment
    /// </summary>
    static void AddUrl() {
        // The last path segment does not always match the enum name: junglesafari maps to "js" and
        // wondersoftheworld to "wow". Addresses must be looked up here, not built from the enum
        // name.
        assetBundleUrls.Add(AssetBundleName.junglesafari, @"http://assets.example/EdgeRevamp/android/js");
        assetBundleUrls.Add(AssetBundleName.dino, @"http://assets.example/EdgeRevamp/android/dino");
        assetBundleUrls.Add(AssetBundleName.digits, @"http://assets.example/EdgeRevamp/android/digits");
        assetBundleUrls.Add(AssetBundleName.cricket, @"http://assets.example/EdgeRevamp/android/cricket");
        assetBundleUrls.Add(AssetBundleName.gentlegiants, @"http://assets.example/EdgeRevamp/android/gentlegiants");
        assetBundleUrls.Add(AssetBundleName.majesticbeasts, @"http://assets.example/EdgeRevamp/android/majesticbeasts");
        assetBundleUrls.Add(AssetBundleName.savanahgrazers, @"http://assets.example/EdgeRevamp/android/savanahgrazzers");
        assetBundleUrls.Add(AssetBundleName.mightydinosaurs, @"http://assets.example/EdgeRevamp/android/mightydino");
        assetBundleUrls.Add(AssetBundleName.dinobites, @"http://assets.example/EdgeRevamp/android/dinobites");
        assetBundleUrls.Add(AssetBundleName.jurassicwonders, @"http://assets.example/EdgeRevamp/android/jurassicwonders");
        assetBundleUrls.Add(AssetBundleName.underwater, @"http://assets.example/EdgeRevamp/android/underwater");
        assetBundleUrls.Add(AssetBundleName.aquaticamigos, @"http://assets.example/EdgeRevamp/android/aquaticamigos");
        assetBundleUrls.Add(AssetBundleName.deepseawonders, @"http://assets.example/EdgeRevamp/android/deepseawonders");
        assetBundleUrls.Add(AssetBundleName.marinemarvels, @"http://assets.example/EdgeRevamp/android/marinemarvels");
        assetBundleUrls.Add(AssetBundleName.wondersoftheworld, @"http://assets.example/EdgeRevamp/android/wow");
        assetBundleUrls.Add(AssetBundleName.ancientwonders, @"http://assets.example/EdgeRevamp/android/ancientwonders");
        assetBundleUrls.Add(AssetBundleName.heritagestructures, @"http://assets.example/EdgeRevamp/android/heritagestructure");
        assetBundleUrls.Add(AssetBundleName.iconicmonuments, @"http://assets.example/EdgeRevamp/android/iconicmonument");
        assetBundleUrls.Add(AssetBundleName.legendarylandmarks, @"http://assets.example/EdgeRevamp/android/legendarylandmarks");
        assetBundleUrls.Add(AssetBundleName.modernwonders, @"http://assets.example/EdgeRevamp/android/modernwonders");
        assetBundleUrls.Add(AssetBundleName.bellalin, @"http://assets.example/EdgeRevamp/android/bellalin");
        // Each of the four calroria entries has its own bundle; their segments repeat the enum
        // suffixes.
        assetBundleUrls.Add(AssetBundleName.calroria_2_3, @"http://assets.example/EdgeRevamp/android/calroria_2_3");
        assetBundleUrls.Add(AssetBundleName.calroria_3_4, @"http://assets.example/EdgeRevamp/android/calroria_3_4");
        assetBundleUrls.Add(AssetBundleName.calroria_4_5, @"http://assets.example/EdgeRevamp/android/calroria_4_5");
        assetBundleUrls.Add(AssetBundleName.calroria_5_6, @"http://assets.example/EdgeRevamp/android/calroria_5_6");
        assetBundleUrls.Add(AssetBundleName.birds, @"http://assets.example/EdgeRevamp/android/birds");
        assetBundleUrls.Add(AssetBundleName.transport, @"http://assets.example/EdgeRevamp/android/transport");
        assetBundleUrls.Add(AssetBundleName.colorfulclownfish, @"http://assets.example/EdgeRevamp/android/colorfulclownfish"); 
        assetBundleUrls.Add(AssetBundleName.grandelephant, @"http://assets.example/EdgeRevamp/android/grandelephant");
        assetBundleUrls.Add(AssetBundleName.majesticgiraffe, @"http://assets.example/EdgeRevamp/android/majesticgiraffe");
        assetBundleUrls.Add(AssetBundleName.roaringlion, @"http://assets.example/EdgeRevamp/android/roaringlion");
        assetBundleUrls.Add(AssetBundleName.scarydino, @"http://assets.example/EdgeRevamp/android/scarydino");
        assetBundleUrls.Add(AssetBundleName.spikydino, @"http://assets.example/EdgeRevamp/android/spikydino");
        assetBundleUrls.Add(AssetBundleName.oceansurferturtle, @"http://assets.example/EdgeRevamp/android/oceansurferturtle");
        assetBundleUrls.Add(AssetBundleName.spectaculartajmahal, @"http://assets.example/EdgeRevamp/android/spectaculartajmahal");
        assetBundleUrls.Add(AssetBundleName.talldinodiplodocus, @"http://assets.example/EdgeRevamp/android/talldinodiplodocus");
        // Any AssetBundleName value not added above has no address, and GetUrl throws for it.
        assetBundleUrls.Add(AssetBundleName.flashcards, @"http://assets.example/EdgeRevamp/android/flashcards");
    }

    /// <summary>
    /// Indexer lookup: returns the stored string or throws KeyNotFoundException for an unmapped
    /// name.
    /// </summary>
    public static string GetUrl(AssetBundleName _name) {
        return assetBundleUrls[_name];
    }

    /// <summary>
    /// Same behaviour for minigames, resolved at compile time by the MinigameName argument type.
    /// </summary>
    public static string GetUrl(MinigameName _name) {
        return minigameBundleUrls[_name];
    }
}
