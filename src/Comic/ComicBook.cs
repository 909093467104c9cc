/*
 * Builds an in-memory comic book from XML: the book makes one frame per child element, and each
 * frame makes one text entry per child element. Attribute values are parsed into read-only
 * properties, and unknown attributes are ignored.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;

namespace Comic {
public class ComicBookFrame {
    private String id;
    public String Id {
        get { return id; }
    }

    private float width;
    public float Width {
        get { return width; }
    }
    
    private int frameNumber;
    public int FrameNumber {
        get { return frameNumber; }
    }

    private float height;
    public float Height {
        get { return height; }
    }

    /// <summary>
    /// Texts wraps this live list in a new read-only view on each call.
    /// </summary>
    private List<FrameText> texts = new List<FrameText>();
    public ReadOnlyCollection<FrameText> Texts {
        get { return texts.AsReadOnly(); }
    }
    
    public ComicBookFrame(XmlElement root) {
        id = Utils.Xml.GetAttribute(root, "id");
        width = Utils.Xml.GetAttribute(root, "width", 0.0f);
        height = Utils.Xml.GetAttribute(root, "height", 0.0f);
        frameNumber = Utils.Xml.GetAttribute(root, "number", 1);

        // Attributes present on the element are parsed again here and overwrite the values read
        // above.
        foreach (XmlAttribute at in root.Attributes) {
        	switch(at.Name) {
        		case "id": id = at.Value; break;
        		case "width": width = (float)Utils.CONVERT.ParseDouble(at.Value); break;
        		case "height": height = (float)Utils.CONVERT.ParseDouble(at.Value); break;
        		case "number": frameNumber = Utils.CONVERT.ParseInt(at.Value); break;
        	}
        }
 
        // Every child node must be an element, because the foreach cast throws
        // InvalidCastException on a comment or text node.
        foreach (XmlElement elem in root.ChildNodes)
            texts.Add(new FrameText(elem));
    }
}

public class ComicBook {
	private String id;
	public String Id {
		get { return id; }
	}

	/// <summary>
	/// Frames returns this list itself, so callers can change it.
	/// </summary>
	private List<ComicBookFrame> frames = new List<ComicBookFrame>();	
	public List<ComicBookFrame> Frames {
		get { return frames; }
	}

	public ComicBook(XmlElement root) {
		// A missing id attribute makes the indexer return null, and reading Value then throws.
		id = root.Attributes["id"].Value;

		foreach (XmlElement elem in root.ChildNodes)
			frames.Add(new ComicBookFrame(elem));
	}
}

public enum TextType {
	Text,
	Button
}

public class FrameText {
	private String text;
	public String Text {
		get { return text; }
	}
	
	private float x;
	public float X {
		get { return x; }
	}

	private float y;
	public float Y {
		get { return y; }
	}

	private float width;
	public float Width {
		get { return width; }
	}

	private float height;
	public float Height {
		get { return height; }
	}

	private TextType type;
	public TextType Type {
		get { return type; }
	}

	private String font;
	public String Font {
		get { return font; }
	}

	public FrameText(XmlElement root) {
		// Absent attributes keep their defaults: 0 for the numbers, null for font and Text for
		// type.
		foreach (XmlAttribute at in root.Attributes) {
			switch(at.Name) {
				case "x": x = (float)Utils.CONVERT.ParseDouble(at.Value); break;
				case "y": y = (float)Utils.CONVERT.ParseDouble(at.Value); break;
				case "width": width = (float)Utils.CONVERT.ParseDouble(at.Value); break;
				case "height": height = (float)Utils.CONVERT.ParseDouble(at.Value); break;
				// Enum.Parse is case-sensitive here, so "Button" parses but "button" throws
				// ArgumentException.
				case "type": type = (TextType)Enum.Parse(typeof(TextType), at.Value); break;
				case "font": font = at.Value; break;
			}
		}

		// InnerText joins the text of all descendant nodes.
		text = root.InnerText;
	}
}
}
