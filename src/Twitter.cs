/*
 * Posts a status message over HTTP with Basic authentication and a form-encoded body, then logs
 * the service's reply or the web error.
 */
using System;
using System.Net;
using System.Text;
using UnityEngine;

/// <summary>
/// Posts status updates to the status service at statusUrl, with the user's credentials.
/// </summary>
public class Twitter : MonoBehaviour
{
	public string statusUrl = "http://api.twitter.com/1/statuses/update.xml";

	public void Tweet(string user, string password, string message)
	{
		using (var client = new WebClient())
		{
			client.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + password));
			client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
			try
			{
				// EscapeDataString percent-encodes the message, so an & or = inside it cannot
				// start another form field.
				string response = client.UploadString(statusUrl, "status=" + Uri.EscapeDataString(message));
				Debug.Log("Tweet posted: " + response);
			}
			catch (WebException e)
			{
				Debug.LogError("Tweet failed: " + e.Message);
			}
		}
	}
}
