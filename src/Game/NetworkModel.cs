/*
 * Holds the data centre's cabinets and the applications moved offsite, and sums power, server
 * count and TCO across cabinets on each read. It carries out the moves between them: consolidating
 * cabinets, moving apps into a cabinet and sending apps offsite. It is loaded from XML with
 * cabinet children built through the template catalogue, and written back with cabinets first,
 * then offsite apps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Utils;

namespace Game
{
	[Serializable]
	public class NetworkModel : IXmlSerialisable
	{
		private List<ICabinet> cabinets;
		private int maxCabinets;
		public ReadOnlyCollection<ICabinet> Cabinets {get {return new ReadOnlyCollection<ICabinet>(cabinets);}}
		public ReadOnlyCollection<App> OffsiteServices {get {return this.offsiteServices.AsReadOnly();}}
		
		public double PowerConsumption
		{
			get
			{
				double totalPower = 0.0;
				
				foreach (ICabinet cabinet in cabinets)
				{
					totalPower += cabinet.PowerConsumption;
				}
				
				return totalPower;
			}
		}
		
		public int Servers
		{
			get
			{
				int totalServers = 0;
				
				foreach (ICabinet cabinet in cabinets)
				{
					totalServers += cabinet.Servers;
				}
				
				return totalServers;
			}
		}
		
		public double TCO
		{
			get
			{
				double totalTco = 0.0;
				
				foreach (ICabinet cabinet in cabinets)
				{
					totalTco += cabinet.Tco;
				}
				
				return totalTco;
			}
		}
		private List<App> offsiteServices = new List<App>();
		
		/// <summary>
		/// Cabinet count divided by the capacity attribute, which defaults to 100: 25 cabinets out
		/// of 100 gives 0.25.
		/// </summary>
		public double UtilisationFraction {get {return (double)cabinets.Count / (double)maxCabinets;}}
		
		public NetworkModel(XmlElement root, CabinetTemplateCatalogue cabinetTemplates)
		{
			cabinets = new List<ICabinet>();
			
			maxCabinets = Utils.Xml.GetAttribute(root, "capacity_cabinets", 100);
      		
			foreach (XmlElement element in root.ChildNodes)
			{
				switch (element.Name)
				{
					case "cabinet" : 
						cabinets.Add(cabinetTemplates.InstantiateCabinet(element, this));
						break;
					case "application" :
						// An application outside any cabinet has been sent offsite.
						offsiteServices.Add(new App(element));
						break;
				}
			}
		}
		
		public XmlElement InsertAsXml(XmlElement root)
		{
			Utils.Xml.AddAttribute(root, "capacity_cabinets", maxCabinets);
			foreach (ICabinet cabinet in cabinets)
			{
				cabinet.InsertAsXml(root);
			}
			foreach (App service in offsiteServices)
			{
				service.InsertAsXml(root);
			}
			
			return root;
		}

		public void AddCabinet(ICabinet cabinet)
		{
			cabinets.Add(cabinet);
		}
		
		public void RemoveCabinet(ICabinet cabinet)
		{
			cabinets.Remove(cabinet);
		}
		
		public ICabinet GetCabinetById(String id)
		{
			foreach (ICabinet cabinet in cabinets)
			{
				if (cabinet.Id == id)
				{
					return cabinet;
				}
			}
			
			return null;
		}
		
		public enum ConsolidationResult  
		{
			Success = 0,
			FailedBecauseSourcesExceedAvailableCapacity = 1,
			FailedBecauseInsufficientBudgetToBuyCabinet = 2,
		}
	
		public ConsolidationResult ConsolidateCabinets(ICabinet destination, params ICabinet[] sourceCabinets)
		{
			double transactionsToConsolidate = 0;
			foreach(ICabinet source in sourceCabinets)
			{
				if (source != null)
				{
					transactionsToConsolidate += source.UsedTransactionsPerSec;
				}
			}
			
			// All-or-nothing: free room is capacity minus current use. With capacity 1000, use 600
			// and sources of 250 and 200, the 450 needed exceeds the 400 free and nothing moves.
			// Null sources are skipped in both passes.
			if (transactionsToConsolidate > (destination.CapacityTransactionsPerSec - destination.UsedTransactionsPerSec))
			{
				return ConsolidationResult.FailedBecauseSourcesExceedAvailableCapacity;
			}
			else
			{
				foreach(ICabinet source in sourceCabinets)
				{
					if (source != null)
					{
						// The source cabinets stay in the network; only their load and apps are
						// taken on.
						destination.AbsorbServicesFromCabinet(source);
					}
				}
				
				return ConsolidationResult.Success;
			}
		}
		
		public void VirtualizeApps(ICabinet destination, params App[] apps)
		{
			foreach (App app in apps)
			{
				// RemoveApp clears the app's Cabinet, so calling it after AddApp would leave the
				// app in the destination with no cabinet set. Each app must already have a
				// cabinet.
				app.Cabinet.RemoveApp(app);
				destination.AddApp(app);
			}
		}

		/// <summary>
		/// True when no cabinet holds an uncollected app with this id, including when no app has it
		/// at all. Offsite apps are not checked.
		/// </summary>
		public bool AllServicesCollected(String appId)
		{
			bool allCollected = true;
			
			foreach (ICabinet cabinet in cabinets)
			{
				foreach (App app in cabinet.Apps)
				{
					if (app.Id == appId  &&  !app.Collected)
					{
						allCollected = false;
					}
				}
			}
			
			return allCollected;
		}
		
		public enum SendOffsiteResult
		{
			Success = 0,
			FailedBecauseHighImpact = 1,
		}
		
		public SendOffsiteResult SendServicesOffsite(ServicePortfolio servicePortfolio, params App[] services)
		{
			SendOffsiteResult result = SendOffsiteResult.Success;
			
			// This pass checks every app before any is moved, so one high-impact app blocks the
			// whole batch. An id missing from the portfolio makes the lookup return null and the
			// check throw.
			foreach (App service in services)
			{
				if (servicePortfolio.GetServiceById(service.Id).BusinessImpact == BusinessImpact.High)
				{
					result = SendOffsiteResult.FailedBecauseHighImpact;
					break;
				}
			}
			
			if (result == SendOffsiteResult.Success)
			{
				foreach (App service in services)
				{
					service.Cabinet.RemoveApp(service);
					this.offsiteServices.Add(service);
				}
			}
			
			return result;
		}
		
	} //class
}
