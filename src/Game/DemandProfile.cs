/*
 * Reads timed demand entries from XML and groups them by their start time. It keeps the distinct
 * times sorted so callers can step through demand changes in order and fetch what starts at each
 * time.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using Utils;

namespace Game
{
	
	public class DemandProfile : IXmlSerialisable
	{
		private Dictionary<int, List<ServiceDemand>> demandChangesByTime = new Dictionary<int, List<ServiceDemand>>();
		private List<int> sortedTimes;

		public DemandProfile (XmlElement root, CloudableServiceCatalogue services)
		{
			foreach (XmlElement element in root.ChildNodes)
			{
				switch (element.Name)
				{
					case "demand" : 
						int time = Xml.GetAttribute(element, "t", 0);
						
						if (!demandChangesByTime.ContainsKey(time))
						{
							demandChangesByTime.Add(time, new List<ServiceDemand>());
						}
						
						// The time is read again for the struct; duration defaults to 1 and level
						// to 0. An unknown service id leaves the demand's service null, and
						// InsertAsXml then throws on demand.service.Id.
						demandChangesByTime[time].Add(new ServiceDemand(	Xml.GetAttribute(element, "t", 0), 
																		Xml.GetAttribute(element, "d", 1), 
																		Xml.GetAttribute(element, "level", 0),
																		services.GetServiceById(Xml.GetAttribute(element, "service"))) );
						break;
				}
			}
			
			this.sortedTimes = new List<int>(demandChangesByTime.Keys);
			this.sortedTimes.Sort();
		}
		
		public XmlElement InsertAsXml(XmlElement root)
		{
			foreach (int time in sortedTimes)
			{
				List<ServiceDemand> demandsNewAtTime = demandChangesByTime[time];
				
				foreach (ServiceDemand demand in demandsNewAtTime)
				{
					XmlElement demand_root = Xml.CreateElement(root, "demand");
					Xml.AddAttribute(demand_root, "t", demand.time);
					Xml.AddAttribute(demand_root, "d", demand.duration);
					Xml.AddAttribute(demand_root, "level", demand.level);
					Xml.AddAttribute(demand_root, "service", demand.service.Id);
				}
			}
			
			return root;
		}
		
		public List<ServiceDemand> GetDemandGivenTime(int time)
		{
			List<ServiceDemand> demands = new List<ServiceDemand>();
			if (demandChangesByTime.ContainsKey(time))
			{
				// Returns the profile's own list, so a caller's changes alter the profile. A time
				// with no entries gets a fresh empty list.
				demands = demandChangesByTime[time];
			}
			
			return demands;
		}
		
		public ReadOnlyCollection<int> GetTimesOfDemandLevelChanges()
		{
			return new ReadOnlyCollection<int>(sortedTimes);
		}

		/// <summary>
		/// The last sorted time; throws ArgumentOutOfRangeException when the XML had no demand
		/// elements.
		/// </summary>
		public int EndTime {get {return sortedTimes[sortedTimes.Count-1];}}
	}
}
