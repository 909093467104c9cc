/*
 * Loads the cloudable services from XML, keeping only "service" children. It sums spend, revenue,
 * lost revenue, value and optimal cost across the whole list for scoring.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Collections.ObjectModel;

namespace Game
{
	public class CloudableServiceCatalogue : Utils.IXmlSerialisable
	{
		private List<CloudableService> services;

		/// <summary>
		/// Each read wraps the live list in a new read-only view, so later changes to the catalogue
		/// show through it.
		/// </summary>
		public ReadOnlyCollection<CloudableService> Services {get { return new ReadOnlyCollection<CloudableService>(services);}}
	
		public CloudableServiceCatalogue(XmlElement root)
		{
			services = new List<CloudableService>();
			
			foreach (XmlElement element in root.ChildNodes)
			{
				switch (element.Name)
				{
					case "service" : 
						services.Add(new CloudableService(element));
						break;
				}
			}
		}
		
		public XmlElement InsertAsXml(XmlElement root)
		{
			// Each service appends its own element directly under root, and root is returned with
			// them added.
			foreach (CloudableService service in services)
			{
				service.InsertAsXml(root);
			}

			return root;
		}
		
		/// <summary>
		/// Linear search that returns the first match, or null when no id matches.
		/// </summary>
		public CloudableService GetServiceById(String id)
		{
			foreach (CloudableService service in services)
			{
				if (service.Id == id)
				{
					return service;
				}
			}
			
			return null;
		}

		public int TotalUpgradeSpend()
		{
			int cost = 0;
			
			foreach (CloudableService service in services)
			{
				cost += service.UpgradeSpend;
			}
			
			return cost;
		}

		public double TotalLostRevenue()
		{
			double lost = 0;
			
			foreach (CloudableService service in services)
			{
				lost += service.LostRevenue;
			}

			return lost;
		}
		
		public double TotalRevenue()
		{
			double rev = 0;
			
			foreach (CloudableService service in services)
			{
				rev += service.Revenue;
			}

			return rev;
		}		
		
		public double OptimalRevenue()
		{
			double rev = 0;
			
			foreach (CloudableService service in services)
			{
				rev += service.Value;
			}
			
			return rev;
		}

		public int SolutionsDeployed()
		{
			int deployed = 0;
			
			foreach (CloudableService service in services)
			{
				if (service.AppliedUpgrade != UpgradeType.None) deployed++;
			}
			
			return deployed;
		}
		
		public int OptimalSolutionsDeployed()
		{
			// Counts every service, as if each one had its optimal upgrade deployed.
			return services.Count;
		}
		
		public int OptimalInvestment()
		{
			int investment = 0;
			
			foreach (CloudableService service in services)
			{
				// Throws KeyNotFoundException if a service's optimal upgrade has no cost entry.
				investment += service.UpgradeCost(service.OptimalUpgrade);
			}
			
			return investment;
		}
	}
}
