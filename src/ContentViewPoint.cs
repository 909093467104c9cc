/*
 * Holds one stop on a content trail: its title, URL, content type and the name of the scene object
 * marking its location, built from values or from an XML element. The scene Transform stays unset
 * until FindTransform resolves it under the target garden's object.
 */
using UnityEngine;
using System;
using System.Xml;

[Serializable]
public class ContentViewPoint {
	private string title;
	private Transform transform;
	private string location;
	private string url;
	private TrailContentType type;
	private ContentTrail trail;

	public ContentViewPoint(string title, string location, string url, TrailContentType type, ContentTrail trail) {
		this.title = title;
		this.location = location;
		this.url = url;
		this.type = type;
		this.trail = trail;
	}

	public ContentViewPoint(XmlElement root, ContentTrail trail) {
		this.trail = trail;

		// Attributes match by exact name and others are ignored; an absent one leaves its field at
		// the default, and content_type must name a TrailContentType member exactly, since
		// Enum.Parse throws otherwise.
		foreach (XmlAttribute attr in root.Attributes) {
			switch (attr.Name) {
			case "location":
				this.location = attr.Value;
				break;
			case "url":
				this.url = attr.Value;
				break;
			case "title":
				this.title = attr.Value;
				break;
			case "content_type":
				this.type = (TrailContentType)Enum.Parse(typeof(TrailContentType), attr.Value);
				break;
			default:
				break;
			}
		}
	}

	public string Title {
		get {
			return title;
		}
	}

	public Transform Transform {
		get {
			return transform;
		}
	}

	public string Location {
		get {
			return location;
		}
	}

	public string Url {
		get {
			return url;
		}
	}

	public TrailContentType Type {
		get {
			return type;
		}
	}

	public bool FindTransform() {
		GameObject go = GameObject.Find(trail.TargetGardenLevel);
		transform = go.transform.Find(location);
		return transform != null;
	}
}
