/*
 * Owns the cabinet template catalogue, the network built from it and the remaining budget. It
 * sells cabinets by deducting a template's cost from that budget and then creating the cabinet.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Game
{
	[Serializable]
	public class BusinessState
	{
		private NetworkModel network;
		private double budgetLeft;
		private CabinetTemplateCatalogue cabinetTemplates;
		
		public NetworkModel Network {get {return network;}}
		public double BudgetLeft {get {return budgetLeft;} set {budgetLeft = value;}}
		public CabinetTemplateCatalogue CabinetTemplates {get {return cabinetTemplates;}}
		
		public BusinessState(XmlElement networkRoot, XmlElement cabinetsRoot, double initialBudget)
		{
			// The catalogue must exist before the network, because the network's constructor
			// builds its cabinets from these templates.
			cabinetTemplates = new CabinetTemplateCatalogue(cabinetsRoot);
			network = new NetworkModel(networkRoot, cabinetTemplates);
			budgetLeft = initialBudget;
		}
		
		public XmlElement InsertNetworkAsXml(XmlElement root)
		{
			return network.InsertAsXml(root);
		}
		
		public ICabinet BuyCabinet(ICabinetTemplate template, String id, String location, double usedTransactionsPerSec)
		{
			// A budget exactly equal to the cost is enough: with 500 left and a cost of 500 the
			// purchase goes through and leaves 0. On refusal the budget is unchanged and null is
			// returned. The new cabinet is not added to the network here.
			if (budgetLeft >= template.Cost)
			{
				budgetLeft -= template.Cost;
				return template.Instantiate(id, location, usedTransactionsPerSec, network, cabinetTemplates);
			}
			
			return null;
		}

		/// <summary>
		/// Same budget rule as above; the given app list is handed to the new cabinet as its own.
		/// </summary>
		public ICabinet BuyCabinet(ICabinetTemplate template, String id, String location, double usedTransactionsPerSec, System.Collections.Generic.List<App> apps)
		{
			if (budgetLeft >= template.Cost)
			{
				budgetLeft -= template.Cost;
				return template.Instantiate(id, location, usedTransactionsPerSec, network, cabinetTemplates, apps);
			}
			
			return null;
		}
				
	}
}
