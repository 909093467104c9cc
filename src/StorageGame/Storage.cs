/*
 * Describes one storage tier by its type, yearly growth fraction, capacity and cost per TB. It
 * converts itself to and from a storage XML element whose attributes carry those four values.
 */
using System;
using System.Xml;

using Utils;

namespace StorageGame
{
	public enum StorageType { Primary, Secondary }

	public class Storage : IXmlSerialisable
	{
		#region NON-XML MEMBERS

		private StorageType type;
		private double growthPercent, capacity, costPerTB;

		// Get-set methods

		public StorageType Type { get { return type; } }
		public double GrowthPercent { get { return growthPercent; } }
		public double Capacity { get { return capacity; } }
		public double CostPerTB { get { return costPerTB; } }

		/// <summary>
		/// This is the price of the present capacity only, with no growth applied.
		/// </summary>
		public double TotalCost
		{
			get {
				return capacity * costPerTB;
			}
		}

		#endregion

		#region CONSTRUCTORS

		public Storage(
			StorageType type,
			double growthPercent,
			double capacity,
			double costPerTB)
		{
			this.type = type;
			this.growthPercent = growthPercent;
			this.capacity = capacity;
			this.costPerTB = costPerTB;
		}

		public Storage(XmlElement root)
		{
			// Attributes are matched by name. Unknown ones are skipped, and absent ones keep their
			// defaults of Primary and zero.
			foreach (XmlAttribute attribute in root.Attributes)
			{
				switch (attribute.Name)
				{
					case "type":
						// Enum.Parse expects the enum name exactly as InsertAsXml writes it and
						// throws on any other name.
						type = (StorageType)Enum.Parse(typeof(StorageType), attribute.Value);
						break;
					case "growth":
						growthPercent = CONVERT.ParseDouble(attribute.Value);
						break;
					case "capacity":
						capacity = CONVERT.ParseDouble(attribute.Value);
						break;
					case "cost":
						costPerTB = CONVERT.ParseDouble(attribute.Value);
						break;
				}
			}
		}

		#endregion

		#region METHODS

		public XmlElement InsertAsXml(XmlElement root)
		{
			XmlElement storageNode = Xml.CreateElement(root, "storage");
			Xml.AddAttribute(storageNode, "type", type.ToString());
			Xml.AddAttribute(storageNode, "growth", growthPercent);
			Xml.AddAttribute(storageNode, "capacity", capacity);
			Xml.AddAttribute(storageNode, "cost", costPerTB);
			root.AppendChild(storageNode);

			return storageNode;
		}

		#endregion
	}
}
