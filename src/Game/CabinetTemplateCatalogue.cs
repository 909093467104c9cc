/*
 * Holds the cabinet templates read from an XML element, writes them back out, and turns saved
 * cabinet elements into cabinets. Each template is identified by its id, and cabinets name a
 * template through their type attribute.
 */
using System.Xml;
using System.Collections.Generic;

namespace Game
{
  public class CabinetTemplateCatalogue : Utils.IXmlSerialisable
  {
    private List<ICabinetTemplate> templates;

    public CabinetTemplateCatalogue(XmlElement root)
    {
      templates = new List<ICabinetTemplate>();

      foreach (XmlElement element in root.ChildNodes)
      {
        // Child elements with any other name are ignored, so they are dropped when the catalogue
        // is written back.
        switch (element.Name)
        {
          case "normal_cabinet_type":
            templates.Add(new NormalCabinetTemplate(element));
            break;
          case "virtualised_cabinet_type":
            templates.Add(new VirtualisedCabinetTemplate(element));
            break;
        }
      }
    }

    public XmlElement InsertAsXml(XmlElement root)
    {
      var element = Utils.Xml.CreateElement(root, "cabinet_types");
      // Templates are written in the order they were read, and each one picks its own element
      // name.
      foreach (var template in templates)
      {
        template.InsertAsXml(element);
      }
      return element;
    }

    /// <summary>
    /// With duplicate ids the first template read wins; null is returned when no id matches.
    /// </summary>
    public ICabinetTemplate GetTemplateById(string id)
    {
      foreach (var template in templates)
      {
        if (template.Id == id)
          return template;
      }

      return null;
    }

    public ICabinet InstantiateCabinet(XmlElement root, NetworkModel network)
    {
      var id = Utils.Xml.GetAttribute(root, "id");
      var type = Utils.Xml.GetAttribute(root, "type");
      var location = Utils.Xml.GetAttribute(root, "location");
      // Passes 0.0 as the fallback value for the load attribute.
      var usedTransactionsPerSec = Utils.Xml.GetAttribute(root, "used_transactions_per_sec", 0.0);

      List<App> apps = new List<App>();
      // Every child element of the cabinet element is read as an App, in document order.
      foreach (XmlElement element in root.ChildNodes)
      {
        var app = new App(element);
        apps.Add(app);
      }

      // The type attribute must name a template held here, because the lookup gives null for an
      // unknown id.
      var template = GetTemplateById(type);

      var newCabinet = template.Instantiate(id, location, usedTransactionsPerSec, network, this, apps);
      return newCabinet;
    }
  }
}
