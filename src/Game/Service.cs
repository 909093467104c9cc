/*
 * A service's id, business impact and r, g, b colour, built from values or from XML attributes.
 * Power usage is a fixed 2 for every service.
 */
using System;

namespace Game
{
	
	public class Service
	{
		private String id;
		private BusinessImpact businessImpact;
		private float r;
		private float g;
		private float b;
		
		public String Id {get {return id;}}
		public BusinessImpact BusinessImpact {get {return businessImpact;}}
		public float R {get {return r;}}
		public float G {get {return g;}}
		public float B {get {return b;}}
		
		public int PowerUsage {get {return 2;}}
		
		public Service(String id, BusinessImpact businessImpact, float r, float g, float b)
		{
			this.id = id;
			this.businessImpact = businessImpact;
			this.r = r;
			this.g = g;
			this.b = b;
		}
		
		public Service(System.Xml.XmlElement root)
		{
			foreach (System.Xml.XmlAttribute attr in root.Attributes)
			{
				switch (attr.Name)
				{
					case "id":
						this.id = attr.Value;
						break;
					case "r":
						this.r = (float) Utils.CONVERT.ParseDouble(attr.Value);
						break;
					case "g":
						this.g = (float) Utils.CONVERT.ParseDouble(attr.Value);
						break;
					case "b":
						this.b = (float) Utils.CONVERT.ParseDouble(attr.Value);
						break;
					case "impact":
					    // Enum.Parse matches names case-sensitively and throws ArgumentException
					    // for an unknown name. Absent attributes leave id null and the colour
					    // components 0.
					    this.businessImpact = (BusinessImpact) System.Enum.Parse(typeof(BusinessImpact), attr.Value);
						break;
				}
			}
		}
	}
}
