// Stand-in for the Google Play OBB downloader plug-in (expansion files looked up in the folder named by OBB_EXPANSION_PATH).
using System.IO;
using UnityEngine;

public static class GooglePlayDownloader
{
	/// <summary>Environment variable naming the expansion-file folder; unset means no external storage.</summary>
	public const string PathVariable = "OBB_EXPANSION_PATH";

	public static string GetExpansionFilePath()
	{
		string path = System.Environment.GetEnvironmentVariable(PathVariable);
		return string.IsNullOrEmpty(path) ? null : path;
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		return FindObb(expansionFilePath, "main.");
	}

	public static string GetPatchOBBPath(string expansionFilePath)
	{
		return FindObb(expansionFilePath, "patch.");
	}

	/// <summary>Would start the store download; here it is only logged (copy a main.*.obb into the folder to finish it).</summary>
	public static void FetchOBB()
	{
		Debug.Log("GooglePlayDownloader.FetchOBB");
	}

	private static string FindObb(string folder, string prefix)
	{
		if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
			return null;
		string[] files = Directory.GetFiles(folder, prefix + "*.obb");
		System.Array.Sort(files, System.StringComparer.Ordinal);
		return files.Length > 0 ? files[0] : null;
	}
}
