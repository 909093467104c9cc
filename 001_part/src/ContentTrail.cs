using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// A trail of content view points that leads to a garden.
/// </summary>
public class ContentTrail
{
	private string trailName;
	private string targetGardenLevel;
	private Color color;
	private List<ContentViewPoint> viewPoints = new List<ContentViewPoint>();

	public ContentTrail(XmlElement root)
	{
	}

	public string TrailName { get { return trailName; } }
	public string TargetGardenLevel { get { return targetGardenLevel; } }
	public Color Color { get { return color; } }
	public List<ContentViewPoint> ViewPoints { get { return viewPoints; } }
}
