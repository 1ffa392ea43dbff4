using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Where the asset bundles are kept on the device and served from. Paths and URLs end with '/'.
/// </summary>
[System.Serializable]
public class AssetBundleSettings
{
    public string server;
    public string debugserver;
    public List<string> serverBaseUrlList = new List<string>();
    public string platformFolder = "Android";
    public string localFolder = "AssetBundles";

    /// <summary>
    /// With parent, the folder that holds one folder per app version; else this version's folder.
    /// </summary>
    public string getLocalPathToAssetBundles(bool parent)
    {
        string path = Application.persistentDataPath + "/" + localFolder + "/";
        return parent ? path : path + GameController.VERSION + "/";
    }

    /// <summary>
    /// Level 0 is the server's root, level 1 its folder for this version and level 2 the
    /// platform's folder in it, where the bundles are. A null baseUrl means the chosen server.
    /// </summary>
    public string getURLToAssetBundles(string baseUrl, int level)
    {
        string url = (baseUrl ?? server ?? "").TrimEnd('/') + "/";
        if (level >= 1)
        {
            url += GameController.VERSION + "/";
        }
        if (level >= 2)
        {
            url += platformFolder + "/";
        }
        return url;
    }
}
