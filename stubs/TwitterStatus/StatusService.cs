// Stands in for the Twitter status service that Twitter.Tweet posts to: a loopback HTTP server
// that takes "status=<text>" posted with Basic authentication, records the status with its user
// and answers with the status as XML. Run it by hand (TwitterStatus.exe [url]) or start it from a
// test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Text;

namespace TwitterStatus
{
	public class StatusService : IDisposable
	{
		public const string DefaultUrl = "http://127.0.0.1:8089/1/statuses/update.xml";
		private readonly HttpListener listener = new HttpListener();
		private readonly List<KeyValuePair<string, string>> statuses = new List<KeyValuePair<string, string>>();

		/// <summary>Each status posted, with its user, in order.</summary>
		public List<KeyValuePair<string, string>> Statuses { get { lock (statuses) return new List<KeyValuePair<string, string>>(statuses); } }

		/// <summary>Listens on the host and port of the status URL.</summary>
		public StatusService(string url = DefaultUrl)
		{
			listener.Prefixes.Add(new Uri(url).GetLeftPart(UriPartial.Authority) + "/");
			listener.Start();
			listener.BeginGetContext(Answer, null);
		}

		private void Answer(IAsyncResult result)
		{
			HttpListenerContext context;
			try { context = listener.EndGetContext(result); }
			catch (Exception) { return; }
			listener.BeginGetContext(Answer, null);
			string auth = context.Request.Headers["Authorization"] ?? "";
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			string reply;
			if (!auth.StartsWith("Basic ") || !body.StartsWith("status="))
			{
				context.Response.StatusCode = 401;
				reply = "<hash><error>Could not authenticate you.</error></hash>";
			}
			else
			{
				string user = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6))).Split(':')[0];
				string status = Uri.UnescapeDataString(body.Substring(7).Replace('+', ' '));
				lock (statuses) statuses.Add(new KeyValuePair<string, string>(user, status));
				Console.WriteLine(user + ": " + status);
				reply = "<status><text>" + SecurityElement.Escape(status) + "</text><user><screen_name>" + SecurityElement.Escape(user) + "</screen_name></user></status>";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(reply);
			context.Response.ContentType = "application/xml";
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}

		public void Dispose() { listener.Close(); }

		public static void Main(string[] args)
		{
			using (new StatusService(args.Length > 0 ? args[0] : DefaultUrl))
			{
				Console.WriteLine("Status service on " + (args.Length > 0 ? args[0] : DefaultUrl) + "; Enter stops it.");
				Console.ReadLine();
			}
		}
	}
}
