/*
 * Models a building as an identified list of assets, built either from given assets or from an XML
 * element. It answers id lookups and sums power use and revenue over the assets that are currently
 * active.
 */
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Game
{
  public class Building
  {
    public string Id { get { return id; } }

    /// <summary>
    /// The returned collection is a read-only view over the live list, so it reflects assets added
    /// later but cannot change them.
    /// </summary>
    public ReadOnlyCollection<BuildingAsset> Assets { get { return assets.AsReadOnly(); } }

    private string id;
    private List<BuildingAsset> assets = new List<BuildingAsset>();

    public Building(string id, params BuildingAsset[] assets)
    {
      this.id = id;
      foreach (var asset in assets)
      {
        this.assets.Add(asset);
      }
    }

    public Building(XmlElement root)
    {
      // Id defaults to "Building" when the attribute is absent; every child element becomes an
      // asset, and comments and text between them are passed over.
      id = Utils.Xml.GetAttribute(root, "id", "Building");
      foreach (XmlElement asset in root.SelectNodes("*"))
      {
        assets.Add(new BuildingAsset(asset));
      }
    }

    /// <summary>
    /// Returns the first asset with a matching id, so with duplicate ids the earlier one wins;
    /// returns null when none matches.
    /// </summary>
    public BuildingAsset GetAreaById(string id)
    {
      foreach (var asset in assets)
      {
        if (asset.Id == id)
          return asset;
      }

      return null;
    }

    /// <summary>
    /// Inactive assets are skipped: active assets using 5 and 3 plus an inactive one using 10 give
    /// 8. No active assets give 0.0.
    /// </summary>
    public double PowerConsumption()
    {
      double totPower = 0.0;
      foreach (var asset in assets)
      {
        if (asset.Active)
        {
          totPower += asset.PowerConsumption;
        }
      }

      return totPower;
    }

    public double Revenue()
    {
      double totRevenue = 0.0;
      foreach (var asset in assets)
      {
        if (asset.Active)
        {
          totRevenue += asset.Revenue;
        }
      }

      return totRevenue;
    }
  }
}
