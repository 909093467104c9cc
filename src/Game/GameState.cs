/*
 * Wraps a BusinessState built from network XML, template XML and a starting budget. Network,
 * template and XML-writing access are forwarded to it.
 */
using System;
using System.Xml;

namespace Game
{
	[Serializable]
	public class GameState
	{
		private BusinessState businessState;
		public BusinessState BusinessState {get {return businessState;}}
		/// <summary>
		/// Both shortcuts read through businessState, so they reflect its current network and
		/// catalogue.
		/// </summary>
		public NetworkModel Network {get { return this.businessState.Network; }}
		public CabinetTemplateCatalogue CabinetTemplates {get {return businessState.CabinetTemplates;}}
		
		public GameState(XmlElement networkRoot, XmlElement templatesRoot, double initialBudget)
		{
			this.businessState = new BusinessState(networkRoot, templatesRoot, initialBudget);
		}
		
		public XmlElement InsertNetworkAsXml(XmlElement root)
		{
			return businessState.InsertNetworkAsXml(root);
		}
	}
}
