// Stands in for Print.exe, which PdfPrinter.Print starts with the quoted paths of the page images
// to print. This stand-in prints nothing: it adds each file it was given, one a line, to
// printed.txt beside itself.
using System;
using System.IO;

namespace Print
{
	public static class Program
	{
		/// <summary>This program's folder; it may have been started by a Windows path, with backslashes.</summary>
		static string Folder { get { return Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar)); } }

		public static void Main(string[] args)
		{
			File.AppendAllLines(Path.Combine(Folder, "printed.txt"), args);
		}
	}
}
