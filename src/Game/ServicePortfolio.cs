/*
 * Every child element of the XML root becomes a Service, in document order. Lookup by id returns
 * the first match or null; NetworkModel.SendServicesOffsite uses it for impact checks.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Game
{
	public class ServicePortfolio
	{
		public ReadOnlyCollection<Service> Services {get {return services.AsReadOnly();}}
		private List<Service> services = new List<Service>();
		
		public ServicePortfolio (XmlElement root)
		{
			foreach (XmlElement child in root.ChildNodes)
			{
				services.Add(new Service(child));
			}
		}
		
		public Service GetServiceById(String id)
		{
			foreach (Service service in services)
			{
				if (service.Id == id)
				{
					return service;
				}
			}
			return null;
		}
	}
}
