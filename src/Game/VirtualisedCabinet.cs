using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Game
{
  [Serializable]
  public class VirtualisedCabinet : ICabinet
  {
    public string Id { get { return id; } }
    // A description of the cabinet, can be used to look it up in the templates
    public string Type { get { return template.Id; } }
    public string Model { get { return template.Model; } }
    // The area of the building the cabinet is placed in
    // It must be possible to find the area a cabinet needs to belong to
    // in the building data
    public string Location { get { return location; } set { location = value; } }

    // Maximum number of transactions per second the cabinet can process
    // "None" services like core switches have this is zero
    public double CapacityTransactionsPerSec { get { return template.CapacityTransactionsPerSec; } }
    // The number of transactions per second of running services
    public double UsedTransactionsPerSec { get { return usedTransactionsPerSec; } }
    /// <summary>
    /// With zero capacity this yields Infinity or NaN rather than throwing, since it is double
    /// division.
    /// </summary>
    public double UsedCapacityPercentage { get { return 100.0 * UsedTransactionsPerSec / CapacityTransactionsPerSec; } }
    // Infrastructure, Private Cloud or Public Cloud
    public string Platform { get { return ""; } }
    // Power the cabinet consumes
    public double PowerConsumption { get { return template.PowerConsumption; } }
    // Number of Servers
    public int Servers { get { return template.Servers; } }
    public double Tco { get { return template.Tco; } }
    public double Cost { get { return template.Cost; } }

    // How many apps the cabinet can simultaneously run
    public int AppCapacity { get { return appCapacity; } set { appCapacity = value; } }
    // Gives a read-only access to Apps
    public ReadOnlyCollection<App> Apps { get { return new ReadOnlyCollection<App>(apps); } }
    /// <summary>
    /// Clears the app's Cabinet even if the app was not in this cabinet's list.
    /// </summary>
    public void RemoveApp(App app)
    {
      apps.Remove(app);
      app.Cabinet = null;
    }
    /// <summary>
    /// Duplicate adds are ignored so an app appears at most once; the app's Cabinet is set to this
    /// cabinet.
    /// </summary>
    public void AddApp(App app)
    {
      if (apps.Contains(app))
        return;
      app.Cabinet = this;
      apps.Add(app);
    }

    public bool RunsAppId(string id)
    {
      foreach (var app in apps)
      {
        if (app.Id == id)
          return true;
      }

      return false;
    }

    private NetworkModel network;
    private VirtualisedCabinetTemplate template;
    private string id;
    private string location;
    private double usedTransactionsPerSec;
    /// <summary>
    /// Defaults to 3 and is not read from XML or the template.
    /// </summary>
    private int appCapacity = 3;
    // List of Apps running on this cabinet
    private List<App> apps = new List<App>();

    /// <summary>
    /// Unknown attributes are ignored and missing ones leave fields at their defaults; apps are not
    /// read here. The cast throws if "type" names a non-virtualised template, and template stays
    /// null if the id is unknown.
    /// </summary>
    public VirtualisedCabinet(XmlElement root, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
    {
      this.network = network;
      foreach (XmlAttribute attribute in root.Attributes)
      {
        switch (attribute.Name)
        {
          case "id":
            id = attribute.Value;
            break;
          case "type":
            template = (VirtualisedCabinetTemplate)cabinetTemplates.GetTemplateById(attribute.Value);
            break;
          case "location":
            location = attribute.Value;
            break;
          case "used_transactions_per_sec":
            usedTransactionsPerSec = Utils.CONVERT.ParseDouble(attribute.Value);
            break;
        }
      }
    }

    public VirtualisedCabinet(VirtualisedCabinetTemplate template, string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
    {
      this.network = network;
      this.template = template;
      this.id = id;
      this.location = location;

      this.usedTransactionsPerSec = usedTransactionsPerSec;
    }

    /// <summary>
    /// Takes ownership of the passed list itself, so later changes by the caller show up in this
    /// cabinet.
    /// </summary>
    public VirtualisedCabinet(VirtualisedCabinetTemplate template, string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates, List<App> apps) : this(template, id, location, usedTransactionsPerSec, network, cabinetTemplates)
    {
      this.apps = apps;
      foreach (var app in this.apps)
      {
        app.Cabinet = this;
      }
    }

    public XmlElement InsertAsXml(XmlElement root)
    {
      var cabinetElement = Utils.Xml.CreateElement(root, "cabinet");
      Utils.Xml.AddAttribute(cabinetElement, "id", id);
      Utils.Xml.AddAttribute(cabinetElement, "type", Type);
      Utils.Xml.AddAttribute(cabinetElement, "location", location);
      Utils.Xml.AddAttribute(cabinetElement, "used_transactions_per_sec", usedTransactionsPerSec);
      foreach (var app in apps)
      {
        app.InsertAsXml(cabinetElement);
      }
      return cabinetElement;
    }

    /// <summary>
    /// Writes only the id, for places that refer to a cabinet stored elsewhere.
    /// </summary>
    public XmlElement InsertReferenceAsXml(XmlElement root)
    {
      var cabinetElement = Utils.Xml.CreateElement(root, "cabinet");
      Utils.Xml.AddAttribute(cabinetElement, "id", id);
      return cabinetElement;
    }

    /// <summary>
    /// Adds the other cabinet's load and apps here without checking capacity; each moved app's
    /// Cabinet becomes this cabinet, but the source list is left untouched.
    /// </summary>
    public void AbsorbServicesFromCabinet(ICabinet cabinet)
    {
      usedTransactionsPerSec += cabinet.UsedTransactionsPerSec;

      // Apps of the source are read through a new read-only wrapper, so AddApp here does not
      // change the collection being enumerated.
      foreach (var app in cabinet.Apps)
      {
        AddApp(app);
      }
    }
  }
}
