using System.Collections;
using UnityEngine;

/// <summary>
/// Shows a video downloaded from a view point's URL.
/// </summary>
public class VideoContentViewer : IContentViewer
{
	private bool viewingContent;

	public override bool ViewingContent { get { return viewingContent; } }

	public override void ViewContent(string url)
	{
	}

	public override IEnumerator DownloadContent(string url)
	{
		yield break;
	}

	public override void Unload()
	{
	}
}
