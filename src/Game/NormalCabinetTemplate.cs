/*
 * Describes one cabinet model's fixed specs, read from and written to XML under matching attribute
 * names. It also acts as the factory for NormalCabinet instances that share it. Cost is only read
 * here; BusinessState deducts it when buying.
 */
using System;
using System.Xml;

namespace Game
{

	public class NormalCabinetTemplate : ICabinetTemplate, Utils.IXmlSerialisable
	{
		private String id;
		private String model;
		private double capacityTransactionsPerSec;
		private String platform;
		private double powerConsumption;
		private int servers;
		private double tco;
		private double cost;

		public String Id {get { return id; }}
		public String Model {get { return model; }}
		public double CapacityTransactionsPerSec {get { return capacityTransactionsPerSec; }}
		public String Platform {get { return platform; }}
		public double PowerConsumption {get { return powerConsumption; }}
		public int Servers {get { return servers; }}
		public double Tco {get { return tco; }}
		public double Cost {get { return cost; }}

		public NormalCabinetTemplate(XmlElement root)
		{
			// Missing numeric attributes fall back to 0.
			id = Utils.Xml.GetAttribute(root, "id");
			model = Utils.Xml.GetAttribute(root, "model");
			// The int overload drops any fraction of the parsed value, so a capacity of 150.7 becomes
			// 150.
			capacityTransactionsPerSec = Utils.Xml.GetAttribute(root, "capacity_transactions_per_second", 0);
			platform = Utils.Xml.GetAttribute(root, "platform");
			powerConsumption = Utils.Xml.GetAttribute(root, "power_consumption", 0d);
			// The int overload truncates the server count in the same way.
			servers = Utils.Xml.GetAttribute(root, "servers", 0);
			tco = Utils.Xml.GetAttribute(root, "tco", 0d);
			cost = Utils.Xml.GetAttribute(root, "cost", 0d);
		}

		public XmlElement InsertAsXml(XmlElement root)
		{
			// Writes the same attribute names the constructor reads, so the output can be loaded
			// back. Capacity and server count come back whole after the int parse.
			XmlElement el_root = Utils.Xml.CreateElement(root, "normal_cabinet_type");
			Utils.Xml.AddAttribute(el_root, "id", id);
			Utils.Xml.AddAttribute(el_root, "model", model);
			Utils.Xml.AddAttribute(el_root, "capacity_transactions_per_second", capacityTransactionsPerSec);
			Utils.Xml.AddAttribute(el_root, "platform", platform);
			Utils.Xml.AddAttribute(el_root, "power_consumption", powerConsumption);
			Utils.Xml.AddAttribute(el_root, "servers", servers);
			Utils.Xml.AddAttribute(el_root, "tco", tco);
			Utils.Xml.AddAttribute(el_root, "cost", cost);

			return el_root;
		}

		public ICabinet Instantiate(String id, String location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
		{
			// Each cabinet keeps a reference to this template and reads its specs from here rather
			// than copying them.
			return new NormalCabinet(this, id, location, usedTransactionsPerSec, network, cabinetTemplates);
		}

		public ICabinet Instantiate(String id, String location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates, System.Collections.Generic.List<App> apps)
		{
			// The given app list becomes the new cabinet's own, and each app's Cabinet is pointed
			// at that cabinet.
			return new NormalCabinet(this, id, location, usedTransactionsPerSec, network, cabinetTemplates, apps);
		}

	}
}
