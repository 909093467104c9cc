using System;
using System.IO;
using UnityEngine;
using System.Diagnostics;
using System.Text.RegularExpressions;
using AdobePrinting;

public class PdfPrinter
{
	/// <summary>
	/// Points to the PNG folder under the data path, with forward slashes turned into backslashes
	/// for Windows.
	/// </summary>
	static string PngFolderPath ()
	{
		string fullPath = Application.dataPath + "\\PNG\\";
		return Regex.Replace (fullPath, "/", "\\\\");
	}
	
	/// <summary>
	/// Always false outside the Windows player and editor.
	/// </summary>
	public static bool AdobeInstalled ()
    {
		bool result = false;
		if (Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor) {
			result = AdobePrinter.AdobeInstalled ();
		}
		return result;
    }

	public static void PrintWithAdobe (string fileName)
	{
		AdobePrinter.PrintWithAdobe (fileName);
	}
	
	/// <summary>
	/// Saves each page as a PNG named title-index and passes all the quoted paths to Print.exe.
	/// </summary>
	public static void Print (string title, params Texture2D[] pages)
	{
		// Get all the Command line args for concatting into print.exe
		string arguments = "";
		
		// Save each to PNG
		// attach to command line args for print.exe
		int pageNumber = 0;
		foreach (var page in pages) {
			var pageAsPNG = page.EncodeToPNG ();
			// With the title "Guide", three pages become Guide-0.png, Guide-1.png and Guide-2.png.
			string pngName = string.Format ("{0}-{1}.png", title, pageNumber);
			LocalPNGSave (pageAsPNG, pngName);
			arguments += "\"" + PngFolderPath () + pngName + "\" ";
			pageNumber++;
		}
		
		//only print on Windows, and only if print.exe is present
		if ((Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) &&
			File.Exists(Application.dataPath + "\\Print\\Print.exe")) {
			//start print.exe with these command line args
			Process printProcess = new Process ();
			printProcess.StartInfo.FileName = Application.dataPath + "\\Print\\Print.exe";
			printProcess.StartInfo.Arguments = arguments;
			printProcess.Start ();
			printProcess.Dispose ();
		}else{
			UnityEngine.Debug.LogError("No Print.exe Found");
		}
	}
	
	static void LocalPNGSave (byte[] bytes, string pngName)
	{
		string path = PngFolderPath () + pngName;
		Directory.CreateDirectory (PngFolderPath ());
		File.WriteAllBytes (path, bytes);
	}
	
	static void DeleteTempPNGs (string[] tempPngs)
	{
	}
}
