using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the content trails read from the trails XML.
/// </summary>
public class ContentTrailManager : MonoBehaviour
{
	public TextAsset trailsXml;
	private List<ContentTrail> trails = new List<ContentTrail>();

	public List<ContentTrail> Trails { get { return trails; } }

	public ContentTrail GetDefaultTrailForLevel()
	{
		return null;
	}
}
