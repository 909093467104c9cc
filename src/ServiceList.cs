/*
 * Loads the service catalogue from XML when it wakes and exposes it as Portfolio, with the latest
 * awakened copy reachable through the static Instance. It also looks up a GraphGenerator in the
 * scene and logs an error if none exists. The three private coroutines each wait a set time, five,
 * two or one seconds, then log a message naming the service's Id.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using Game;
using UnityEngine;

public class ServiceList : MonoBehaviour
{
	public TextAsset servicesXml;
	private GraphGenerator graphGenerator;
	private CloudableServiceCatalogue portfolio;
	private static ServiceList instance;
	
	public CloudableServiceCatalogue Portfolio {
		get {
			return portfolio;
		}
	}
	
	public static ServiceList Instance {
		get {
			return instance;
		}
	}
	
	void Awake() {
		instance = this;
		
		XmlDocument serviceXmlDoc = new XmlDocument();		
		
		serviceXmlDoc.LoadXml(servicesXml.text);
		portfolio = new CloudableServiceCatalogue(serviceXmlDoc.DocumentElement);
		
		graphGenerator = (GraphGenerator) FindObjectOfType(typeof(GraphGenerator));
		if(!graphGenerator) {
			Debug.LogError("No Graph Generator");
		}
	}
	
	private IEnumerator UpgradeInfrastructure(CloudableService service) {
		yield return new WaitForSeconds(5);
		
		Debug.Log("Redrawing capacity graph for infrastructure upgrade for " + service.Id);
	}
	
	private IEnumerator ImplementPrivateCloud(CloudableService service) {
		yield return new WaitForSeconds(2);
		
		Debug.Log("Redrawing capacity graph for private cloud upgrade for " + service.Id);
	}
	
	private IEnumerator ImplementPublicCloud(CloudableService service) {
		yield return new WaitForSeconds(1);
		
		Debug.Log("Redrawing capacity graph for public cloud upgrade for " + service.Id);
	}
}
