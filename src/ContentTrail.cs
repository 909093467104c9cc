using System.Collections.Generic;
using System.Globalization;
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

	/// <summary>
	/// Reads a "trail" element: its name, the level of the garden it leads to and its colour as six
	/// hex digits ("3366FF"); each child element is a view point, in trail order.
	/// </summary>
	public ContentTrail(XmlElement root)
	{
		trailName = root.GetAttribute("name");
		targetGardenLevel = root.GetAttribute("level");
		int rgb = int.Parse(root.GetAttribute("color"), NumberStyles.HexNumber);
		color = new Color((rgb >> 16 & 255) / 255f, (rgb >> 8 & 255) / 255f, (rgb & 255) / 255f);
		foreach (XmlElement viewPoint in root.ChildNodes)
		{
			viewPoints.Add(new ContentViewPoint(viewPoint, this));
		}
	}

	public string TrailName { get { return trailName; } }
	public string TargetGardenLevel { get { return targetGardenLevel; } }
	public Color Color { get { return color; } }
	public List<ContentViewPoint> ViewPoints { get { return viewPoints; } }
}
