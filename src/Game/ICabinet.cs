using System;
using Utils;
using System.Collections.ObjectModel;

namespace Game
{
  /// <summary>
  /// Common view of a placed cabinet, whatever its template kind.
  /// </summary>
  public interface ICabinet : IXmlSerialisableWithReference
  {
    string Id { get; }
    // A description of the cabinet, can be used to look it up in the templates
    string Type { get; }
    string Model { get; }
    // The area of the building the cabinet is placed in
    // It must be possible to find the area a cabinet needs to belong to
    // in the building data
    string Location { get; set; }

    // Maximum number of transactions per second the cabinet can process
    // "None" services like core switches have this is zero
    double CapacityTransactionsPerSec { get; }
    // The number of transactions per second of running services
    double UsedTransactionsPerSec { get; }
    /// <summary>
    /// 100 times used over capacity, e.g. 150 of 300 gives 50.
    /// </summary>
    double UsedCapacityPercentage { get; }
    // Infrastructure, Private Cloud or Public Cloud
    string Platform { get; }
    // Power the cabinet consumes
    double PowerConsumption { get; }
    double Tco { get; }
    double Cost { get; }
    int Servers { get; }

    // How many apps the cabinet can simultaneously run
    int AppCapacity { get; }
    // Gives a read-only access to Apps
    ReadOnlyCollection<App> Apps { get; }
    void RemoveApp(App app);
    void AddApp(App app);


    // Is the app or service running on this cabinet?
    bool RunsAppId(string appId);

    /// <summary>
    /// Merges another cabinet's load and apps into this one.
    /// </summary>
    void AbsorbServicesFromCabinet(ICabinet cabinet);
  }
}
