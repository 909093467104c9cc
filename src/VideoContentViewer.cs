using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Shows a video from a view point's URL on this object's renderer, its sound through this
/// object's AudioSource. As with the PDF pages, a standalone build uses a copy under the data
/// folder when there is one instead of downloading.
/// </summary>
public class VideoContentViewer : IContentViewer
{
	private MovieTexture movie;
	private bool viewingContent;

	public override bool ViewingContent { get { return viewingContent; } }

	public override void ViewContent(string url)
	{
		viewingContent = true;
		StartCoroutine(DownloadAndPlay(url));
	}

	private IEnumerator DownloadAndPlay(string url)
	{
		yield return StartCoroutine(DownloadContent(url));
		if (movie)
		{
			movie.Play();
			audio.Play();
		}
	}

	/// <summary>
	/// Loads the video and shows its first frame; does nothing if one is already held.
	/// </summary>
	public override IEnumerator DownloadContent(string url)
	{
		if (movie == null)
		{
			string local = Application.dataPath + "\\AssetBundles\\Video\\" + url.Substring(url.LastIndexOf('/') + 1);
			if (Application.platform != RuntimePlatform.WindowsWebPlayer && Application.platform != RuntimePlatform.OSXWebPlayer && File.Exists(local))
			{
				url = "file://" + local;
			}

			WWW video = new WWW(url);
			yield return video;

			if (video.error == null)
			{
				movie = video.movie;
				renderer.material.mainTexture = movie;
				audio.clip = movie.audioClip;
			}
			else
			{
				Debug.Log(video.error);
			}
		}
	}

	public override void Unload()
	{
		if (movie)
		{
			Debug.Log("Unloading Content for " + name);
			movie.Stop();
			audio.Stop();
			movie = null;
		}
		viewingContent = false;
	}
}
