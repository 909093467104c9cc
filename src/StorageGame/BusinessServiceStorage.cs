/*
 * Models one service with a primary and a secondary storage tier and projects its capacity and
 * cost year by year. CapacityForYear compounds a tier's starting capacity by its growth fraction.
 * TotalCostForYear prices either the whole starting capacity (year 1) or only the capacity added
 * since the previous year. Overloads that take alternative growth rates use them in place of each
 * tier's stored rate. The XML constructor and InsertAsXml read and write a service element that
 * holds one storage child per tier.
 */
using System;
using System.Xml;

using Utils;

namespace StorageGame
{
	public class BusinessServiceStorage : IXmlSerialisable
	{
		#region NON-XML MEMBERS

		private string id;

		private Storage primaryStorage;
		private Storage secondaryStorage;

		public string Id { get { return id; } }
		public Storage PrimaryStorage { get { return primaryStorage; } }
		public Storage SecondaryStorage { get { return secondaryStorage; } }

		public double TotalCostOfStorage
		{
			get {
				double result = 0.0d;

				result += primaryStorage.CostPerTB * primaryStorage.Capacity;
				result += secondaryStorage.CostPerTB * secondaryStorage.Capacity;

				return result;
			}
		}

		#endregion

		#region CONSTRUCTORS

		public BusinessServiceStorage(string id, Storage primaryStorage, Storage secondaryStorage)
		{
			this.id = id;

			this.primaryStorage = primaryStorage;
			this.secondaryStorage = secondaryStorage;
		}

		public BusinessServiceStorage(XmlElement root)
		{
			// Unknown attributes are ignored, and a missing id leaves Id null.
			foreach (XmlAttribute attribute in root.Attributes)
			{
				switch (attribute.Name)
				{
					case "id":
						this.id = attribute.Value;
						break;
				}
			}

			foreach (XmlElement childNode in root.ChildNodes)
			{
				Storage storage = new Storage(childNode);

				// The tier is chosen by each child's type attribute, so child order does not
				// matter, and a later child of the same type replaces an earlier one.
				switch (storage.Type)
				{
					case StorageType.Primary:
						primaryStorage = storage;
						break;
					case StorageType.Secondary:
						secondaryStorage = storage;
						break;
				}
			}
		}

		#endregion

		#region METHODS

		public double TotalCostForYear(int year)
		{
			if (year == 1)
				return TotalCostOfStorage;
			else
			{
				// Later years cost only the growth since the previous year. With capacity 100,
				// growth 0.1 and 2 per TB, year 3 gives (121 - 110) * 2 = 22.
				double
					PyC = CapacityForYear(year, StorageType.Primary) * primaryStorage.CostPerTB,
					PyPC = CapacityForYear(year - 1, StorageType.Primary) * primaryStorage.CostPerTB,
					SyC = CapacityForYear(year, StorageType.Secondary) * secondaryStorage.CostPerTB,
					SyPC = CapacityForYear(year - 1, StorageType.Secondary) * secondaryStorage.CostPerTB;

				return (PyC + SyC) - (PyPC + SyPC);
			}
		}

		public double TotalCostForYear(int year, double altPrimaryGrowthPc, double altSecondaryGrowthPc)
		{
			if (year == 1)
				return TotalCostOfStorage;
			else
			{
				// This uses the same incremental pricing as TotalCostForYear(int), but each tier
				// grows by its own supplied rate instead of the stored one.
				double
					PyC = CapacityForYear(year, StorageType.Primary, altPrimaryGrowthPc) * primaryStorage.CostPerTB,
					PyPC = CapacityForYear(year - 1, StorageType.Primary, altPrimaryGrowthPc) * primaryStorage.CostPerTB,
					SyC = CapacityForYear(year, StorageType.Secondary, altSecondaryGrowthPc) * secondaryStorage.CostPerTB,
					SyPC = CapacityForYear(year - 1, StorageType.Secondary, altSecondaryGrowthPc) * secondaryStorage.CostPerTB;

				return (PyC + SyC) - (PyPC + SyPC);
			}
		}

		/// <summary>
		/// Both tiers together, each grown as CapacityForYear(year, type) grows it.
		/// </summary>
		public double CapacityForYear(int year)
		{
			return CapacityForYear(year, StorageType.Primary) + CapacityForYear(year, StorageType.Secondary);
		}

		public double CapacityForYear(int year, StorageType type)
		{
			double r = 0.0d;

			double
				capacity = 0.0d,
				growth = 0.0d;

			switch (type)
			{
				case StorageType.Primary:
					capacity = primaryStorage.Capacity;
					growth = primaryStorage.GrowthPercent;
					break;
				case StorageType.Secondary:
					capacity = secondaryStorage.Capacity;
					growth = secondaryStorage.GrowthPercent;
					break;
			}

			// Year 1 yields the starting capacity and each further year multiplies by 1 + growth,
			// so growth is a fraction (0.1 means 10%). For example, 100 becomes 110 in year 2 and
			// 121 in year 3. A year of 0 or less returns 0.
			for (int i = 0; i < year; i++)
			{
				if (i == 0)
					r += capacity;
				else
					r += r * growth;
			}

			return r;
		}

		public double CapacityForYear(int year, StorageType type, double altGrowthPc)
		{
			double r = 0.0d;

			double
				capacity = 0.0d;

			switch (type)
			{
				case StorageType.Primary:
					capacity = primaryStorage.Capacity;
					break;
				case StorageType.Secondary:
					capacity = secondaryStorage.Capacity;
					break;
			}

			// This is the same compounding as above, with altGrowthPc applied to both years' worth
			// of growth instead of the tier's stored rate.
			for (int i = 0; i < year; i++)
			{
				if (i == 0)
					r += capacity;
				else
					r += r * altGrowthPc;
			}

			return r;
		}

		public XmlElement InsertAsXml(XmlElement root)
		{
			XmlElement serviceNode = Xml.CreateElement(root, "service");

			Xml.AddAttribute(serviceNode, "id", id);

			// Primary is written before secondary, but the reader picks tiers by type, so this
			// order is not relied on when loading.
			primaryStorage.InsertAsXml(serviceNode);
			secondaryStorage.InsertAsXml(serviceNode);

			root.AppendChild(serviceNode);

			return serviceNode;
		}

		#endregion
	}
}
