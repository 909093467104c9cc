/*
 * Models one service that can be moved to the cloud, with a value, a required security level and,
 * for each upgrade type, a cost and deploy time read from XML child elements. A caller applies an
 * upgrade, which adds its cost to the running spend, then calls TestUpgrade. Each live test books
 * one block's value as revenue or as lost revenue, depending on the result, and the result is kept
 * in LastResult.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Utils;

namespace Game
{
	public class CloudableService : IXmlSerialisable
	{
		private String id;
		private String desc;
		private double valuePerBlock;
		private double totalValue;
		private SecurityLevel security;
		private int upgradeSpend = 0;
		private double lostRevenue = 0;
		private double revenue = 0;
		private UpgradeType optimalUpgrade;
		private UpgradeType appliedUpgrade = UpgradeType.None;
		private Dictionary<UpgradeType, int> upgradeCosts = new Dictionary<UpgradeType, int>();		
		private Dictionary<UpgradeType, int> deployTimes = new Dictionary<UpgradeType, int>();
		private UpgradeResult lastResult = UpgradeResult.None;
		
		public String Id {get {return id;}}
		public String Desc {get {return desc;}}
		public double Value {get {return totalValue;}}
		public int UpgradeSpend {get {return upgradeSpend;}}
		public double LostRevenue {get {return lostRevenue;}}
		public double Revenue {get {return revenue;}}
		public SecurityLevel RequiredSecurity {get {return security;}}
		public bool NeedsSecure {get {return security != SecurityLevel.Low;}}
		public UpgradeType OptimalUpgrade {get { return optimalUpgrade; }}
		public UpgradeType AppliedUpgrade {get { return appliedUpgrade; }}
		
		/// <summary>
		/// Throws KeyNotFoundException for an upgrade type that had no child element in the XML;
		/// DeployTime behaves the same way.
		/// </summary>
		public int UpgradeCost(UpgradeType upgrade)
		{
			return upgradeCosts[upgrade];
		}

		public int DeployTime(UpgradeType upgrade)
		{
			return deployTimes[upgrade];
		}
		
		public void ApplyUpgrade(UpgradeType upgrade)
		{
			// An upgrade with no cost entry is still recorded as applied but adds nothing to the
			// spend. Applying several upgrades adds every cost, while only the last one is kept as
			// applied.
			if (this.upgradeCosts.ContainsKey(upgrade))
			{
				this.upgradeSpend += this.upgradeCosts[upgrade];
			}
			this.appliedUpgrade = upgrade;
		}
		
		public UpgradeResult LastResult {
			get { return this.lastResult; }
		}
		
		public UpgradeResult TestUpgrade(bool goneLive)
		{
			UpgradeResult result;
			
			// Checks run in order: nothing applied fails first, then public cloud for a service
			// needing Medium or High security. After that, an exact match with the optimal upgrade
			// succeeds, and any other applied upgrade is partial.
			if (this.appliedUpgrade == UpgradeType.None)
			{
				result = UpgradeResult.FailureNoUpgradeApplied;
			}
			else if (this.NeedsSecure && this.appliedUpgrade == UpgradeType.PublicCloud)
			{
				result = UpgradeResult.FailureNeedSecure;
			}
			else if (this.appliedUpgrade == this.optimalUpgrade)
			{
				result = UpgradeResult.Success;
			}
			else
			{
				result = UpgradeResult.PartialSuccess;
			}
			
			// Only live tests move money, and both Success and PartialSuccess count as earning.
			// With a value of 300 over 3 blocks, each live test adds 100 to revenue or to lost
			// revenue.
			if(goneLive  &&  result != UpgradeResult.PartialSuccess && result != UpgradeResult.Success)
			{
				this.lostRevenue += this.valuePerBlock;
			}
			else if (goneLive)
			{
				this.revenue += this.valuePerBlock;
			}
			
			this.lastResult = result;
			
			return result;
		}

		
		public CloudableService (XmlElement root)
		{
			this.id = Xml.GetAttribute(root, "id");
			
			String sec = Xml.GetAttribute(root, "security", "low");
			// A value other than low, med or high leaves security at the enum's default.
			switch(sec)
			{
				case "low" : this.security = SecurityLevel.Low; break;
				case "med" : this.security = SecurityLevel.Medium; break;
				case "high": this.security = SecurityLevel.High; break;
			}

			this.totalValue = Xml.GetAttribute(root, "value", 0);
			int blocks = Xml.GetAttribute(root, "blocks", 1);
			// The total is split evenly across blocks; since blocks defaults to 1, the whole value
			// is earned in a single live test.
			this.valuePerBlock = this.totalValue / blocks;
			
			this.desc = Xml.GetAttribute(root, "desc");
			
			foreach (XmlElement subelement in root.ChildNodes)
			{
				String type_id = Xml.GetAttribute(subelement, "id");
				
				UpgradeType upgrade;
				switch (type_id)
				{
					case "private"		: upgrade = UpgradeType.PrivateCloud; break;
					case "public"		: upgrade = UpgradeType.PublicCloud; break;
					case "infrastructure" :upgrade = UpgradeType.Infrastructure; break;
					default: upgrade = UpgradeType.None; break;
				}
				
				int cost = Xml.GetAttribute(subelement, "cost", 0);
				// A second child with the same id, or two unrecognised ids that both map to None,
				// makes Add throw ArgumentException.
				upgradeCosts.Add(upgrade, cost);

				int deploy = Xml.GetAttribute(subelement, "deploy", 0);	
				deployTimes.Add(upgrade, deploy);	
				
				bool optimal = Xml.GetAttribute(subelement, "optimal", false);
				// If several children are marked optimal, the last one wins.
				if (optimal)
				{
					this.optimalUpgrade = upgrade;
				}
			}

		}

		public XmlElement InsertAsXml(XmlElement root)
		{
			XmlElement el_root = Xml.CreateElement(root, "service");
			
			Xml.AddAttribute(el_root, "id", id);
			Xml.AddAttribute(el_root, "desc", desc);
			// Writes the per-block value and the optimal upgrade's name, which are not the
			// attributes the constructor reads. The name stays empty when no known upgrade type
			// matches.
			Xml.AddAttribute(el_root, "valuePerBlock", valuePerBlock);
			
			//write upgrade path
			String upgrade_path = "";
			switch (this.optimalUpgrade)
			{
				case UpgradeType.PrivateCloud : upgrade_path = "private"; break;
				case UpgradeType.PublicCloud : upgrade_path = "public"; break;
				case UpgradeType.Infrastructure : upgrade_path = "infrastructure"; break;
			}
			Xml.AddAttribute(el_root, "upgrade", upgrade_path);
			
			return el_root;
		}
	}
}
