using UnityEngine;
using Game;


public class PlayerClick : MonoBehaviour
{
	protected Camera playerCamera;
	protected CabinetAnalysisGUI cabinetAnalysis;
	protected MapNavigation map;
	protected HUDScript hud;
	protected Color selectedColor;

	private void Awake ()
	{
		cabinetAnalysis = (CabinetAnalysisGUI)FindObjectOfType(typeof(CabinetAnalysisGUI));
		map = (MapNavigation)FindObjectOfType(typeof(MapNavigation));
		hud = (HUDScript)FindObjectOfType(typeof(HUDScript));
	}

	// Use this for initialization
	private void Start ()
	{
		playerCamera = GetComponentInChildren<Camera> ();
	
		if (!playerCamera) {
			Debug.LogError (name + "No Player Camera");
		}
	}
	
	// Update is called once per frame
	protected virtual void Update ()
	{
		switch (((ServerRoomMissionStatus)MissionStatus.Instance).round) {
		case ServerRoomLevel.Consolidation:
			//ignore clicks if dialog is active, or when inside map or hud
			if (GUIManager.Instance.CurrentView == GameView.ExploreView && !GUIManager.Instance.ErrorDialogActive () && GUIManager.Instance.GetMouseButtonClicked (0) && !map.InMapViewport (Input.mousePosition) && !hud.InIgnoreRect (Input.mousePosition)) {
				RaycastHit hit;
				// Starting from all bits set, clearing layers 14 and 15 lets the ray pass through
				// those surfaces to the cabinets.
				int mask = -1;		//layer mask with all bits set
				mask &= ~(1 << 14);		//except board marker guides
				mask &= ~(1 << 15);	//and platform and cross section surfaces

				if (Physics.Raycast(playerCamera.ScreenPointToRay(Input.mousePosition), out hit, 10000.0f, mask)) {
					if (hit.collider.tag == "Cabinet" || hit.collider.tag == "CabinetPart") {
						AnimatedGlow glow;
						//if clicked object was not a cabinet itself, say cross-section, de-select and get cabinet root
						if (hit.collider.tag == "CabinetPart") {
							// A cabinet part's parent is taken as the cabinet root, so analysis
							// clones the whole cabinet.
							cabinetAnalysis.ToClone = hit.transform.parent.gameObject;
							glow = hit.transform.parent.GetComponentInChildren<AnimatedGlow> ();
						} else {
							cabinetAnalysis.ToClone = hit.collider.gameObject;
							glow = hit.transform.GetComponentInChildren<AnimatedGlow> ();
						}
						// Changes view before tinting; the clicked cabinet shows selectedColor,
						// which stays the default unless set elsewhere.
						GUIManager.Instance.ChangeView (GameView.CabinetAnalysisView);
						if (glow) {
							glow.SetCustomGlow (selectedColor);
						}
					} 
				}
			}
			break;
		case ServerRoomLevel.Virtualization:
			if (GUIManager.Instance.GetMouseButtonClicked(0) && GUIManager.Instance.CurrentView == GameView.ExploreView) {
				RaycastHit hit;
				// Only layer 16 is hit in this round, so cabinets and scenery cannot block piece
				// dragging.
				int playerOnlyMask = 1 << 16; //Player layer
				
				if (Physics.Raycast (playerCamera.ScreenPointToRay (Input.mousePosition), out hit, 10000.0f, playerOnlyMask) && hit.collider.gameObject != null) {
					GameObject go = hit.collider.gameObject;
					// Walks up the parents until some ancestor holds a DraggablePiece; stops at
					// the root with nothing done.
					while (go != null) {
						DraggablePiece dp = go.GetComponentInChildren<DraggablePiece> ();
						if (dp != null) {
							dp.OnMouseDown ();
							break;
						}
						if (go.transform.parent != null) {
							go = go.transform.parent.gameObject;
						} else {
							go = null;
						}
					}
				}
			}
			break;
		}
	}
}
