/*
 * Holds one application's id, shape, grid position, flip state, cabinet link, collected flag and
 * optional color. The constructor reads these from an XML element's attributes, and InsertAsXml
 * writes them back as an "application" element. A color survives this round trip only when
 * hasColor is set, either by three valid channels in the XML or by assigning Color.
 */
using Utils;
using System.Xml;

namespace Game
{
	public class App : IXmlSerialisable
	{
		private bool collected = false;
		public bool Collected { 
			get {
				return this.collected;
			}
			set {
				this.collected = value;
			}
		}

        private string id;
        public string Id { get => id; }

        private string shape;
		public string Shape { get => shape; }

        private int x;
        public int X { get => x; 
			set {
				this.x = value;
			} 
		}

        private int y;
		public int Y { get => y;
			set {
				this.y = value;
			} 
		}

        private bool flipped = false;
        public bool Flipped { get => flipped;
			set {
				this.flipped = value;
			}
		}

		/// <summary>
		/// Cabinet and Collected are neither read from nor written to XML, so they must be set
		/// after construction.
		/// </summary>
		private ICabinet cabinet;
		public ICabinet Cabinet { get => cabinet;
			set {
				this.cabinet = value;
			}
		}

		private RGB color;
		public RGB Color { get => this.color;
			set {
				this.color = value;
				this.hasColor = true;
			}
		}

		private bool hasColor = false;
		public bool HasColor {  get => this.hasColor; }

		public App(XmlElement root)
		{
			// -1 marks a channel as absent; any missing or negative channel leaves the app
			// uncolored, e.g. r=0.5 and g=0.2 without b gives no color.
			float r = -1;
			float g = -1;
			float b = -1;
			foreach (XmlAttribute attr in root.Attributes)
			{
				// Unknown attribute names are ignored, and a missing id or shape leaves that field
				// null.
				switch (attr.Name)
				{
					case "x":
						this.x = CONVERT.ParseInt(attr.Value);
						break;
					case "y":
						this.y = CONVERT.ParseInt(attr.Value);
						break;
					case "shape":
						this.shape = attr.Value;
						break;
					case "flipped":
						this.flipped = CONVERT.ParseBool(attr.Value);
						break;
					case "r":
						r = (float)CONVERT.ParseDouble(attr.Value);
						break;
					case "g":
						g = (float)CONVERT.ParseDouble(attr.Value);
						break;
					case "b":
						b = (float)CONVERT.ParseDouble(attr.Value);
						break;
					case "id":
						this.id = attr.Value;
						break;
				}
			}
			if (r >= 0 && g >= 0 && b >= 0)
			{
				this.color = new RGB(r, g, b);
				this.hasColor = true;
			}
		}

		public XmlElement InsertAsXml(XmlElement root)
		{
			XmlElement app = Utils.Xml.CreateElement(root, "application");
            Utils.Xml.AddAttribute(app, "id", this.id);
            Utils.Xml.AddAttribute(app, "shape", this.shape);
            Utils.Xml.AddAttribute(app, "x", this.x);
            Utils.Xml.AddAttribute(app, "y", this.y);
			Utils.Xml.AddAttribute(app, "flipped", this.flipped);
			// Channels are written only when hasColor is set, so an uncolored app reads back as
			// uncolored.
			if (this.hasColor)
			{
				Utils.Xml.AddAttribute(app, "r", (double)this.color.r);
				Utils.Xml.AddAttribute(app, "g", (double)this.color.g);
				Utils.Xml.AddAttribute(app, "b", (double)this.color.b);
			}
			return app;
		}

		public struct RGB
		{
			public float r;
			public float g;
			public float b;

			public RGB(float r, float g, float b)
			{
				this.r = r;
				this.g = g;
				this.b = b;
			}
		}
	}
}
