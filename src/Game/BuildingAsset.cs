/*
 * Holds a building's id, power draw and revenue, built either from values or from an XML element's
 * attributes. It also carries an on/off flag that starts on and is toggled by TurnOff and TurnOn.
 */
using System;
using System.Xml;
using Utils;

namespace Game
{
	public class BuildingAsset
	{		
		private String id;
		private double powerConsumption;
		private double revenue;
		
		public String Id {get {return id;}}
		public double PowerConsumption {get {return powerConsumption;}}
		public double Revenue {get {return revenue;}}
		public bool Active {get {return active;}}
		private bool active = true;
		
		public BuildingAsset(String id, double powerConsumption, double revenue)
		{
			this.id = id;
			this.powerConsumption = powerConsumption;
			this.revenue = revenue;
		}
		
		/// <summary>
		/// Unrecognised attributes are ignored, and a missing attribute leaves its field at the
		/// default, null or 0.
		/// </summary>
		public BuildingAsset(XmlElement root)
		{
			foreach (XmlAttribute attr in root.Attributes)
			{
				switch (attr.Name)
				{
					case "id": id = attr.Value; break;
					case "power_consumption": powerConsumption = CONVERT.ParseDouble(attr.Value); break;
					case "revenue": revenue = CONVERT.ParseDouble(attr.Value); break;
				}
			}
		}
		
		public void TurnOff()
		{
			active = false;
		}
				
		public void TurnOn()
		{
			active = true;
		}
		
	}
}
