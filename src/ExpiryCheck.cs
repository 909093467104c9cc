/*
 * On waking, loads the expired scene once local time reaches the fixed expiry date.
 */
using UnityEngine;

public class ExpiryCheck : MonoBehaviour
{
	System.DateTime expiryDate = new System.DateTime(2018, 07, 14);
	string expiredScene = "expired";
	
	void Awake() {
		if ( System.DateTime.Now >= expiryDate )
			Application.LoadLevel( expiredScene );
	}
}
