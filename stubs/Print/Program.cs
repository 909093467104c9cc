// Stands in for Print.exe, which PdfPrinter.Print starts with the quoted paths of the page images
// to print. This stand-in prints nothing: it adds each file it was given, one a line, to
// printed.txt beside itself.
using System;
using System.IO;

namespace Print
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			File.AppendAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "printed.txt"), args);
		}
	}
}
