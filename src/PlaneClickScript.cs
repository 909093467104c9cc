using UnityEngine;

public class PlaneClickScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Any raycast hit on any collider loads the scene, not just this plane.
		if (Input.GetButtonDown ("Fire1")) 
		{
			// Uses the first camera in Camera.allCameras, whichever that is.
			Ray ray = Camera.allCameras[0].ScreenPointToRay (Input.mousePosition);
			
			if (Physics.Raycast (ray) )
			{
				Application.LoadLevel("Hub");
			}
		}
	}
}
