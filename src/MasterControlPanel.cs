using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;
using Game;

public class MasterControlPanel : MonoBehaviour
{
	public Transform activeCabinetLocation;	
	private CabinetFactory factory;
	
	private Transform currentActiveCabinet;
	private List<Transform> currentActiveBusinessServices = new List<Transform>();
	private string catalogueText = "";
	private string serviceText = "";
	
	private List<GameObject> mountedCabinets = new List<GameObject>();
	
	public Rect catalogueRect;
	public Rect serviceRect;
	public Rect decomissionRect;
	
	public Transform businessService;
	
	public string CatalogueText {		
		set { catalogueText = value; }
	}
	
	public string ServiceText {		
		set { serviceText = value; }
	}
	
	/// <summary>
	/// Callers get a read-only wrapper, so changes go through AddMountedCabinet only.
	/// </summary>
	public ReadOnlyCollection<GameObject> MountedCabinets {
		get {
			return new ReadOnlyCollection<GameObject>(mountedCabinets);
		}
	}
	
	void Awake() {
		factory = (CabinetFactory)FindObjectOfType(typeof(CabinetFactory));
	}
	
	void OnGUI() {
		GUI.Window(10, catalogueRect, CatalogueWindow, "");
		GUI.Window(11, serviceRect, ServiceWindow, "");
		if (currentActiveCabinet) {
			GUI.Window(12, decomissionRect, DecomissionWindow, "");
		}
	}
	
	//For Server Room Missions.  Adds a server that was mounted in a previous round
	public void AddMountedCabinet (GameObject mountedCabinet) {
		if (!mountedCabinets.Contains(mountedCabinet)) {			
			mountedCabinets.Add(mountedCabinet);
			mountedCabinet.SetActiveRecursively(false);
		}					
	}

	//Sets the active server
	public void SetActiveCabinet(global::Game.ICabinet cabinet) {
		DestroyActiveCabinet();		
		currentActiveCabinet = factory.InstantiateCabinet(cabinet, 
												GameObject.Find(cabinet.Location), 
												activeCabinetLocation, 
												this.transform);
		// the copy is named apart, so a lookup by Id finds the room cabinet, never the panel's copy
		currentActiveCabinet.name = "Panel " + cabinet.Id;
		//Analysis trigger needed for cabinet on scale
		Destroy(currentActiveCabinet.GetComponentInChildren<AnalysisTrigger>().gameObject);
	}
	
	public void CatalogueWindow(int winId) {		
		// Inset 5 on each side, with 20 at the top and 10 at the bottom, clears the window title
		// bar; a 200x100 window gives a 190x70 area.
		Rect catalogueArea = new Rect(5,20,catalogueRect.width - 10, catalogueRect.height - 30);		
		GUILayout.BeginArea(catalogueArea);
		GUILayout.Label(catalogueText);    
		GUILayout.EndArea();	
	}
	
	public void ServiceWindow(int winId) {		
		Rect serviceArea = new Rect(5,20,serviceRect.width - 10, serviceRect.height - 30);		
		GUILayout.BeginArea(serviceArea);		
		GUILayout.Label(serviceText);    
		GUILayout.EndArea();			
	}
	
	public void DecomissionWindow(int windId) {
		Rect decommConstraints = new Rect(5,20,decomissionRect.width - 10, decomissionRect.height - 30);		
		GUILayout.BeginArea(decommConstraints);
		// Decommissions the room cabinet the panel's copy shows, found by Id while
		// currentActiveCabinet still refers to the copy (unless a merge took it already), then
		// destroys the copy.
		if (GUIManager.Instance.LayoutButton("Decomission")) {
			GameObject roomCabinet = GameObject.Find(currentActiveCabinet.GetComponent<CabinetInfo>().Cabinet.Id);
			if (roomCabinet) {
				((ServerRoomMissionStatus)MissionStatus.Instance).DecomissionCabinet(roomCabinet);
			}
			DestroyActiveCabinet();		
		}
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Does nothing when no cabinet is active; business service entries already destroyed elsewhere
	/// are skipped.
	/// </summary>
	void DestroyActiveCabinet() {
		//Destroy only if there is a server mounted
		if (currentActiveCabinet) {
			Destroy(currentActiveCabinet.gameObject);
			foreach(Transform bs in currentActiveBusinessServices) {
				if (bs) {
					Debug.Log("Destroying " + bs.name);
					Destroy(bs.gameObject);
				}				
			}
			currentActiveBusinessServices.Clear();
		}
	}
	
	//Instead of creating a whole new cabinet, just loop through list
	//and make the cabinet active that has a matching ItemId
	public void ShowCabinet(string id) {
		foreach (GameObject g in mountedCabinets) {
			if (g.GetComponent<CabinetInfo>().Cabinet.Id == id) {				
				g.SetActiveRecursively(true);			
				break;
			}
		}
	}
}
