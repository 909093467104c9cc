/*
 * Holds the SmarterBuilding mission state. Awake parses four XML assets into the game state, the
 * service portfolio and the building, and records the building's initial power and revenue. A
 * coroutine started from Initialize then waits until the end of the frame, computes the total
 * power use, stores it as the initial power and opens the BeginRound view. Power use is recomputed
 * after every change to building assets, cabinets or offsite services. The collected-services list
 * only ever holds services sharing the first one's id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;

using UnityEngine;

using GameState = Game.GameState;
using Building = Game.Building;
using BuildingAsset = Game.BuildingAsset;
using NetworkModel = Game.NetworkModel;
using ServicePortfolio = Game.ServicePortfolio;
using Service = Game.Service;
using ICabinet = Game.ICabinet;
using App = Game.App;


public class SmarterBuildingMissionStatus : MissionStatus {
	public TextAsset networkXml;
	public TextAsset catalogueXml; // We need an instance of a catalogue to construct a game state.
	public TextAsset servicesXml;
	public TextAsset buildingXml;

	protected override void Awake() {
		base.Awake();
		// Singleton pattern: make sure that we're the one and only instance.
		if (MissionStatus.instance == this) {
			XmlDocument network = new XmlDocument();
			network.LoadXml(networkXml.text);
			XmlDocument catalogue = new XmlDocument();
			catalogue.LoadXml(catalogueXml.text);
			this.gameState = new GameState(network.DocumentElement, catalogue.DocumentElement, 0);
			XmlDocument services = new XmlDocument();
			services.LoadXml(servicesXml.text);
			this.servicePortfolio = new ServicePortfolio(services.DocumentElement);
			XmlDocument building = new XmlDocument();
			building.LoadXml(buildingXml.text);
			this.building = new Building(building.DocumentElement);
			// The building alone; initialPower, set later, also includes the cabinets and the
			// services they run.
			this.initialBuildingPower = this.building.PowerConsumption();
			this.initialBuildingRevenue = this.building.Revenue();
			this.sfsRoom = "SmarterBuilding";
		}
	}

	private GameState gameState;
	public GameState GameState {
		get {
			return gameState;
		}
	}

	private double initialBuildingRevenue;
	public double InitialBuildingRevenue {
		get {
			return initialBuildingRevenue;
		}
	}

	private double initialBuildingPower;
	public double InitialBuildingPower {
		get {
			return initialBuildingPower;
		}
	}

	private Building building;
	public Building Building {
		get {
			return building;
		}
	}

	protected override void Initialize() {
		base.Initialize();
		StartCoroutine(DelayedInitialize());
	}

	private double powerUsage;
	public float PowerUsage {
		get {
			return (float)this.powerUsage;
		}
	}

	private double initialPower;
	public float InitialPower {
		get {
			return (float)this.initialPower;
		}
	}

	/// <summary>
	/// A fixed value, shown by the HUD against PowerUsage and InitialPower.
	/// </summary>
	public float TargetPower {
		get {
			return 250.0f;
		}
	}

	/// <summary>
	/// Until this coroutine resumes, PowerUsage and InitialPower both read 0.
	/// </summary>
	private System.Collections.IEnumerator DelayedInitialize() {
		yield return new WaitForEndOfFrame();
		UpdatePowerUsage();
		this.initialPower = this.powerUsage;
		GUIManager.Instance.ChangeView(GameView.BeginRound);
	}

	public override void LoadNextLevel() {
		StartCoroutine(LoadLevel("SmarterBuildingDatacenter"));
	}

	private List<App> collectedServices = new List<App>();
	public ReadOnlyCollection<App> CollectedServices {
		get {
			return collectedServices.AsReadOnly();
		}
	}
	private ServicePortfolio servicePortfolio;
	public ServicePortfolio ServicePortfolio {
		get {
			return servicePortfolio;
		}
	}

	public override void LoadSavedGame() { }
	protected override void SaveGameData() { }
	protected override bool HaveSaveData() { return false; }
	public override string Instructions() { return ""; }
	public override void TweetLevelComplete() { }
	protected override bool IsBriefing() { return false; }

	public Service GetServiceById(String id) {
		return this.servicePortfolio.GetServiceById(id);
	}

	/// <summary>
	/// Total = each cabinet's own consumption + the portfolio power of every app it runs + the
	/// building. Example: cabinets at 10 and 20 running one app whose service uses 5, with a
	/// building at 100, give 135.
	/// </summary>
	private void UpdatePowerUsage() {
		powerUsage = 0;
		foreach (ICabinet c in this.gameState.Network.Cabinets) {
			powerUsage += c.PowerConsumption;
			foreach (App a in c.Apps) {
				powerUsage += this.servicePortfolio.GetServiceById(a.Id).PowerUsage;
			}
		}
		powerUsage += building.PowerConsumption();
	}

	public void TurnOffBuildingAsset(BuildingAsset asset) {
		asset.TurnOff();
		this.UpdatePowerUsage();
	}

	public void TurnOnBuildingAsset(BuildingAsset asset) {
		asset.TurnOn();
		this.UpdatePowerUsage();
	}
	
	/// <summary>
	/// Only a cabinet with no apps is removed from the network and its object destroyed; otherwise
	/// nothing changes and power is not recomputed.
	/// </summary>
	public void TurnOffCabinet(CabinetInfo cabinetInfo) {
		if (cabinetInfo.Cabinet.Apps.Count == 0) {
			this.gameState.Network.RemoveCabinet(cabinetInfo.Cabinet);
			Destroy(cabinetInfo.gameObject);
			this.UpdatePowerUsage();
		}
	}

	/// <summary>
	/// An App whose id differs from the first collected one is silently refused.
	/// </summary>
	public void CollectService(App collectedService) {
		if (this.CanCollect(collectedService.Id)) {
			collectedServices.Add(collectedService);
			collectedService.Collected = true;
		}
	}

	/// <summary>
	/// Each Collected flag is reset before the list is emptied.
	/// </summary>
	public void ClearCollectedServices() {
		foreach (App service in collectedServices) {
			service.Collected = false;
		}
		collectedServices.Clear();
	}

	/// <summary>
	/// The list is emptied and power recomputed only on Success; on any other result the collected
	/// services stay as they were.
	/// </summary>
	public NetworkModel.SendOffsiteResult SendServicesOffsite() {
		NetworkModel.SendOffsiteResult result = this.gameState.Network.SendServicesOffsite(servicePortfolio, collectedServices.ToArray());
		if (result == NetworkModel.SendOffsiteResult.Success) {
			this.UpdatePowerUsage();
			collectedServices.Clear();
		}
		return result;
	}

	/// <summary>
	/// Empty list → any id is accepted. If the first collected service is "A", then "A" is accepted
	/// and "B" refused.
	/// </summary>
	public bool CanCollect(String serviceId) {
		return collectedServices.Count == 0 || collectedServices[0].Id == serviceId;
	}

	public bool CanSendOffsite(String serviceId) {
		return this.gameState.Network.AllServicesCollected(serviceId);
	}
}
