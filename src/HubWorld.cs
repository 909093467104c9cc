/*
 * After a level loads, checks every two seconds until SmartFox reports a connection, then joins
 * the Hub room.
 */
using UnityEngine;
using System.Collections;

public class HubWorld : MonoBehaviour
{
	string sfsHub = "Hub";
	
	public HubWorld ()
	{

	}
	
	IEnumerator OnLevelWasLoaded ()
	{
		while (!SmartFox.Instance.Connected) {
			yield return new WaitForSeconds(2);
		}
		Debug.Log("Joining Smart Fox Hub");
		SmartFox.Instance.Connection.JoinRoom(sfsHub);
	}
}
