using System.IO;

/// <summary>
/// Keeps the bundle folders (one per app version) in step with the installed version.
/// </summary>
public class AssetBundleVersioning
{
    public static void CleanupUnrequiredFolders(string parentPath, string version)
    {
        foreach (string folder in Directory.GetDirectories(parentPath))
        {
            if (Path.GetFileName(folder) != version)
            {
                Directory.Delete(folder, true);
            }
        }
    }

    /// <summary>
    /// Moves into the new version's folder each file of the old one that it lacks, then deletes the
    /// old folder.
    /// </summary>
    public static void ApplyAssetBundleDifference(string parentPath, string oldVersion, string newVersion)
    {
        string oldFolder = Path.Combine(parentPath, oldVersion);
        string newFolder = Path.Combine(parentPath, newVersion);
        if (!Directory.Exists(oldFolder))
        {
            return;
        }
        Directory.CreateDirectory(newFolder);
        foreach (string file in Directory.GetFiles(oldFolder))
        {
            string target = Path.Combine(newFolder, Path.GetFileName(file));
            if (!File.Exists(target))
            {
                File.Move(file, target);
            }
        }
        Directory.Delete(oldFolder, true);
    }
}
