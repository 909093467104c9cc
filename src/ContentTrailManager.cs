using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Holds the content trails read from the trails XML.
/// </summary>
public class ContentTrailManager : MonoBehaviour
{
	public TextAsset trailsXml;
	private List<ContentTrail> trails = new List<ContentTrail>();

	public List<ContentTrail> Trails { get { return trails; } }

	void Awake()
	{
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(trailsXml.text);
		foreach (XmlElement trail in doc.DocumentElement.ChildNodes)
		{
			trails.Add(new ContentTrail(trail));
		}
	}

	/// <summary>
	/// The first trail that leads to the loaded garden, or null when none does.
	/// </summary>
	public ContentTrail GetDefaultTrailForLevel()
	{
		foreach (ContentTrail trail in trails)
		{
			if (trail.TargetGardenLevel == Application.loadedLevelName)
			{
				return trail;
			}
		}
		return null;
	}
}
