/*
 * Holds the camera, popup, highlight and mid-point state used when this object is clicked; a mouse
 * press on its collider calls Zoom, and the write-only Clickable property sets a flag.
 */
using UnityEngine;

public partial class ClickZoom : MonoBehaviour {
	
	private Vector3 cameraPosition;
	private Vector3 targetPosition;
	private bool zoomed;
	private bool zooming;
	
	public Transform globe;
	private MissionOverviewGUI popup;
	public Camera missionCamera;
	public Camera midPointCamera;
	
	private bool useMidPoint;
	private CameraState startState;
	private CameraState midPointState;
	private CameraState endState;
	private ClickZoom[] zooms;
	private bool clickable = true;
	public Transform highlight;
	private CircularText circularText;
	private PlanetGUI planetGUI;
	private MissionListClick missionListClick;
	
    private Vector3 backPoint;
	
	public bool Clickable {
		set { clickable = value; }
	}
	
	void OnMouseDown() {
		Zoom();
	}
}
