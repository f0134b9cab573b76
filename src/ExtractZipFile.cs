using System.IO;
using System.IO.Compression;

/// <summary>
/// Unpacks a downloaded zip archive into a folder, replacing files already there.
/// </summary>
public static class ExtractZipFile
{
	public static void Run(string zipPath, string outFolder)
	{
		Directory.CreateDirectory(outFolder);
		ZipFile.ExtractToDirectory(zipPath, outFolder, true);
	}
}
