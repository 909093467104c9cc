/*
 * Describes a cabinet type through its fixed figures and two factories that create a cabinet of
 * that type, with or without an initial app list.
 */
using System.Collections.Generic;

namespace Game
{
  public interface ICabinetTemplate : Utils.IXmlSerialisable
  {
    string Id { get; }
    string Model { get; }
    double CapacityTransactionsPerSec { get; }
    double PowerConsumption { get; }
    int Servers { get; }
    double Tco { get; }
    double Cost { get; }

    ICabinet Instantiate(string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates);
    ICabinet Instantiate(string id, string location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates, List<App> apps);
  }
}
