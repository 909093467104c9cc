/*
 * A cabinet whose fixed specs come from its template and whose own state is an id, a location, a
 * current load and a list of apps. Each app's Cabinet reference is kept pointing back here as apps
 * are added, removed or absorbed. The cabinet can write itself to XML in full or as an id-only
 * reference.
 */
using System;
using System.Xml;
using System.Collections.ObjectModel;
using Utils;

namespace Game
{
	[Serializable]
	public class NormalCabinet : ICabinet, IXmlSerialisableWithReference, IXmlSerialisable
	{
		private NetworkModel network;
		private NormalCabinetTemplate template;
		private String id;
		private String location;
		private double usedTransactionsPerSec;
		private int appCapacity = 3;
		private System.Collections.Generic.List< App > apps = new System.Collections.Generic.List< App >();

		public String Id {get { return id; }}
  		public String Type {get { return template.Id; }}
  		public String Model {get { return template.Model; }}
 	    public String Location {get { return location; } set { location = value;}}
  		public double CapacityTransactionsPerSec {get { return template.CapacityTransactionsPerSec; }}
		public double UsedTransactionsPerSec {get { return usedTransactionsPerSec; }}
		/// <summary>
		/// Load as a percentage of template capacity: 300 used out of 1200 gives 25.
		/// </summary>
		public double UsedCapacityPercentage {get { return ((double) 100 * UsedTransactionsPerSec / CapacityTransactionsPerSec); }}
		public String Platform {get { return template.Platform; }}
  		public double PowerConsumption {get { return template.PowerConsumption; }}
  		public int Servers {get { return template.Servers; }}
  		public double Tco {get { return template.Tco; }}
  		public double Cost {get { return template.Cost; }}
		public int AppCapacity {get {return appCapacity;} set {appCapacity = value;}}
		public ReadOnlyCollection<App> Apps {get { return new ReadOnlyCollection<App>(apps); }}

		public void RemoveApp(App app)
		{
			apps.Remove(app);
			// Cabinet is cleared even if the app was not in this list.
			app.Cabinet = null;
		}
		
		public void AddApp(App app)
		{
			// An app already present is skipped, so adding it twice neither duplicates it nor
			// changes anything.
			if (!apps.Contains(app))
			{
				app.Cabinet = this;
				apps.Add(app);
			}
		}
		
		public bool RunsAppId(String id)
		{
			foreach (App app in apps)
			{
				// Collected apps are ignored, so a cabinet holding only a collected copy of the id
				// returns false.
				if (!app.Collected)
				{
					if (app.Id == id)
						return true;
				}
			}

			return false;
		}
		
		public NormalCabinet(XmlElement root, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
		{
			this.network = network;
			
			foreach (XmlAttribute attr in root.Attributes)
			{
				switch (attr.Name)
				{
					case "id": id = attr.Value; break;
     				// The catalogue's template is cast to NormalCabinetTemplate, which throws if
     				// it is another kind. Without a type attribute the template stays null, and
     				// every property that reads it throws.
     				case "type": template = (NormalCabinetTemplate)cabinetTemplates.GetTemplateById(attr.Value); break;
     				case "location": location = attr.Value; break;
  					case "used_transactions_per_sec": usedTransactionsPerSec = CONVERT.ParseDouble(attr.Value); break;
				}
			}
			
			// Every child element is read as an App held by this cabinet. A comment or text child
			// would fail the XmlElement cast.
			foreach (XmlElement element in root.ChildNodes)
			{
				
			    App app = new App(element);
			    app.Cabinet = this;
				apps.Add(app);
				
			}
		}
				
		public NormalCabinet(NormalCabinetTemplate template, String id, String location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates)
		{
			this.network = network;
			this.template = template;
			this.id = id;
			this.location = location;
			this.usedTransactionsPerSec = usedTransactionsPerSec;
		}
		
		public NormalCabinet(NormalCabinetTemplate template, String id, String location, double usedTransactionsPerSec, NetworkModel network, CabinetTemplateCatalogue cabinetTemplates, System.Collections.Generic.List<App> apps)
			: this(template, id, location, usedTransactionsPerSec, network, cabinetTemplates)
		{
			// The caller's list itself becomes this cabinet's app list, not a copy, so later
			// changes through either reference affect both.
			this.apps = apps;
			foreach (App app in this.apps)
			{
				app.Cabinet = this;
			}
		}
		
		public XmlElement InsertAsXml(XmlElement root)
		{
			XmlElement el_root = Utils.Xml.CreateElement(root, "cabinet");
     		Utils.Xml.AddAttribute(el_root, "id", id);
      		Utils.Xml.AddAttribute(el_root, "type", Type);
     		Utils.Xml.AddAttribute(el_root, "location", location);
  			Utils.Xml.AddAttribute(el_root, "used_transactions_per_sec", usedTransactionsPerSec);
					
			foreach (App app in apps)
			{
				app.InsertAsXml(el_root);
			}
			
			return el_root;
		}
		
		public XmlElement InsertReferenceAsXml(XmlElement root)
		{
			XmlElement el_root = Utils.Xml.CreateElement(root, "cabinet");
     		Utils.Xml.AddAttribute(el_root, "id", id);
			
			return el_root;
		}

		public void AbsorbServicesFromCabinet(ICabinet cabinet)
		{
			// Loads add up: 400 here plus 300 from the source gives 700. The source's own load and
			// list are left as they were, while each absorbed app's Cabinet now points here.
			usedTransactionsPerSec += cabinet.UsedTransactionsPerSec;
			
			foreach (App app in cabinet.Apps)
			{
				AddApp(app);
			}
		}
	}
}
