/*
 * Holds the fixed figures of a virtualised cabinet type and creates VirtualisedCabinet instances
 * of that type. The figures are read from the attributes of an XML element and written back under
 * the same attribute names, so a saved catalogue reads back unchanged. Cabinets keep a reference
 * to their template and read capacity, power, servers, cost and TCO from it instead of holding
 * copies.
 */
using System.Xml;
using System.Collections.Generic;

namespace Game
{
  public class VirtualisedCabinetTemplate : ICabinetTemplate
  {
    public string Id { get { return id; } }
    public string Model { get { return model; } }
    public double CapacityTransactionsPerSec { get { return capacityTransactionsPerSec; } }
    public double PowerConsumption { get { return powerConsumption; } }
    public int Servers { get { return servers; } }
    public double Tco { get { return tco; } }
    public double Cost { get { return cost; } }

    private string id;
    private string model;
    private double capacityTransactionsPerSec;
    private double powerConsumption;
    private int servers;
    private double tco;
    private double cost;

    /// <summary>
    /// The numeric attributes are read with zero as their fallback value, while id and model get
    /// none.
    /// </summary>
    public VirtualisedCabinetTemplate(XmlElement root)
    {
      id = Utils.Xml.GetAttribute(root, "id");
      model = Utils.Xml.GetAttribute(root, "model");
      capacityTransactionsPerSec = Utils.Xml.GetAttribute(root, "capacity_transactions_per_second", (double)0);
      powerConsumption = Utils.Xml.GetAttribute(root, "power_consumption", (double)0);
      servers = Utils.Xml.GetAttribute(root, "servers", 0);
      tco = Utils.Xml.GetAttribute(root, "tco", (double)0);
      cost = Utils.Xml.GetAttribute(root, "cost", (double)0);
    }

    public XmlElement InsertAsXml(XmlElement root)
    {
      // This element name is the one the catalogue reads back as a virtualised type.
      var cabinetTypeElement = Utils.Xml.CreateElement(root, "virtualised_cabinet_type");
      Utils.Xml.AddAttribute(cabinetTypeElement, "id", id);
      Utils.Xml.AddAttribute(cabinetTypeElement, "model", model);
      Utils.Xml.AddAttribute(cabinetTypeElement, "capacity_transactions_per_second", capacityTransactionsPerSec);
      Utils.Xml.AddAttribute(cabinetTypeElement, "power_consumption", powerConsumption);
      Utils.Xml.AddAttribute(cabinetTypeElement, "servers", servers);
      Utils.Xml.AddAttribute(cabinetTypeElement, "tco", tco);
      Utils.Xml.AddAttribute(cabinetTypeElement, "cost", cost);
      return cabinetTypeElement;
    }

    public ICabinet Instantiate(string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
    {
      // Passing this object as the template lets the cabinet take its figures from it.
      return new VirtualisedCabinet(this, id, location, usedTransactionsPerSec, network, cabinetTemplates);
    }

    public ICabinet Instantiate(string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates, List<App> apps)
    {
      // The cabinet keeps this same list object instead of copying it, and it sets each app's
      // Cabinet to the new cabinet.
      return new VirtualisedCabinet(this, id, location, usedTransactionsPerSec, network, cabinetTemplates, apps);
    }
  }
}
