/*
 * Holds a list of service storage records and answers whole-business questions by adding up each
 * service's own figures. These figures are current capacity per tier, capacity grown to a given
 * year, and cost for a given year, with optional overriding growth rates. It reads and writes
 * itself as the direct children of a given XML element, one child per service.
 */
using System.Xml;
using System.Xml.XPath;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Utils;

namespace StorageGame
{
	public class Business : IXmlSerialisable
	{
		#region GETTERS

		/// <summary>
		/// The view is read-only, so callers cannot add or remove services through it.
		/// </summary>
		public ReadOnlyCollection<BusinessServiceStorage> Services { get { return services.AsReadOnly(); } }

		#endregion

		#region MEMBERS

		List<BusinessServiceStorage> services = new List<BusinessServiceStorage>();

		#endregion

		#region CONSTRUCTORS

		public Business(params BusinessServiceStorage[] services)
		{
			this.services.AddRange(services);
		}

		public Business(XmlElement root)
		{
			// Every child of root is taken as one service, in document order, matching what
			// InsertAsXml writes.
			foreach (XmlElement childNode in root.ChildNodes)
				services.Add(new BusinessServiceStorage(childNode));
		}

		#endregion

		#region METHODS

		public XmlElement InsertAsXml(XmlElement root)
		{
			foreach (var service in services)
				service.InsertAsXml(root);

			// Returns the same root it was given rather than a new element, since the services are
			// appended straight into it.
			return root;
		}

		public double GetStorageCapacityByType(StorageType type)
		{
			// Only the present capacities are summed here, with no growth applied.
			double capacity = 0.0d;

			foreach (BusinessServiceStorage service in services)
			{
				switch (type)
				{
					case StorageType.Primary:
						capacity += service.PrimaryStorage.Capacity;
						break;
					case StorageType.Secondary:
						capacity += service.SecondaryStorage.Capacity;
						break;
				}
			}

			return capacity;
		}

		public double GetPredictedCapacityForYear(StorageType type, int year)
		{
			double capacity = 0.0d;

			foreach (var service in services)
				capacity += service.CapacityForYear(year, type);

			return capacity;
		}

		public double GetPredictedCostForYear(int year)
		{
			double cost = 0.0d;

			foreach (var service in services)
				cost += service.TotalCostForYear(year);

			return cost;
		}

		public double GetPredictedCapacityForYear(StorageType type, int year, double altGrowthPc)
		{
			double capacity = 0.0d;

			foreach (var service in services)
				capacity += service.CapacityForYear(year, type, altGrowthPc);

			return capacity;
		}

		public double GetPredictedCostForYear(int year, double altPrimaryGrowthPc, double altSecondaryGrowthPc)
		{
			double cost = 0.0d;

			foreach (var service in services)
				cost += service.TotalCostForYear(year, altPrimaryGrowthPc, altSecondaryGrowthPc);

			return cost;
		}

		#endregion
	}
}
