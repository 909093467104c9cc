/*
 * An empty MonoBehaviour: attached to an object, it adds no state or behaviour.
 */
using UnityEngine;
using StateBehaviour;
using Game;
using StorageGame;
using Pdf;
using SmartFoxClientAPI;
using SmartFoxClientAPI.Data;

public class AppVirtualizationGUI : MonoBehaviour 
{
	
}
