using UnityEngine;

public class Click : MonoBehaviour {
	
	// Use this for initialization
	void Start () {	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetButtonDown("Fire1")) {
			// Only the first camera is used; any collider hit loads the level.
			Ray ray = Camera.allCameras[0].ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray)) {
				Application.LoadLevel("MyFirstLevel");
			}
		}
	}
}
