// Stand-in for the Google Play expansion-file (OBB) downloader plug-in (a device service). The
// device's expansion folder is <persistentDataPath>/Android/obb/<identifier>; the main/patch OBB is a
// file "main.*.<identifier>.obb" / "patch.*.<identifier>.obb" there. FetchOBB "downloads" the main
// file, i.e. writes it (empty) into that folder.
using System.IO;
using System.Linq;
using UnityEngine;

public static class GooglePlayDownloader
{
	/// <summary>The expansion folder (made when missing).</summary>
	public static string GetExpansionFilePath() =>
		Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "Android", "obb", Application.identifier)).FullName;

	public static string GetMainOBBPath(string expansionFilePath) => Find(expansionFilePath, "main");
	public static string GetPatchOBBPath(string expansionFilePath) => Find(expansionFilePath, "patch");

	static string Find(string folder, string kind) =>
		Directory.Exists(folder) ? Directory.GetFiles(folder, $"{kind}.*.{Application.identifier}.obb").FirstOrDefault() : null;

	public static void FetchOBB()
	{
		var file = Path.Combine(GetExpansionFilePath(), $"main.{Application.version}.{Application.identifier}.obb");
		File.WriteAllBytes(file, new byte[0]);
		Debug.Log($"GooglePlayDownloader: downloaded {file}.");
	}
}
