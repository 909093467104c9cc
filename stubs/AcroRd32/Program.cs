// Stands in for Adobe Reader (AcroRd32.exe) as AdobePrinter starts it: "/p "file"" prints the file
// on the default printer. This stand-in prints nothing: it adds a line "print <file>" to
// printed.txt beside itself.
using System;
using System.IO;

namespace AcroRd32
{
	public static class Program
	{
		/// <summary>This program's folder; it may have been started by a Windows path, with backslashes.</summary>
		static string Folder { get { return Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', Path.DirectorySeparatorChar)); } }

		public static int Main(string[] args)
		{
			if (args.Length != 2 || args[0] != "/p") return 1;
			File.AppendAllText(Path.Combine(Folder, "printed.txt"), "print " + args[1] + Environment.NewLine);
			return 0;
		}
	}
}
