using UnityEngine;
using System.Collections;

/// <summary>
/// Base for scene objects that show downloaded content; Unload is called on every instance before a
/// level change.
/// </summary>
public abstract class IContentViewer : MonoBehaviour 
{
    public abstract bool ViewingContent { get; }

	public abstract void ViewContent(string url);
	
	// Download the asset bundle with the url provided
	public abstract IEnumerator DownloadContent(string url);
	
	public abstract void Unload();
}
