/*
 * Caches the player's child camera, then on each left click in explore view casts a ray through
 * the cursor and logs any hit on a PdfDisplay-tagged collider.
 */
using UnityEngine;

public class GardenPlayerClick : MonoBehaviour 
{
	private Camera playerCam;
	
	// Use this for initialization
	void Start () 
	{
		playerCam = GameObject.FindWithTag("Player").GetComponentInChildren<Camera>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetMouseButtonDown(0) && GUIManager.Instance.CurrentView == GameView.ExploreView)
		{
			Debug.Log("MOUSE CLICK");
			RaycastHit hit;
			if(Physics.Raycast(playerCam.ScreenPointToRay(Input.mousePosition), out hit) && hit.transform.tag == "PdfDisplay")
			{
				Debug.Log("CLICKED PDF DISPLAY");
			}
		}
	}
}
