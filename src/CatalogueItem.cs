using UnityEngine;

/// <summary>
/// A catalogue entry that shows its text on hover and can be dragged as a copy in the control-panel
/// view.
/// </summary>
public class CatalogueItem : MonoBehaviour {
    public Camera masterControlPanelCamera;
    private Transform draggableCopy;
    private MasterControlPanel mcp;
    private Transform serverRoom;

    private float distance = Mathf.Infinity;
    public string catalogueText = "";

	private CabinetFactory factory;

    void Awake(){
        mcp = (MasterControlPanel)FindObjectOfType(typeof(MasterControlPanel));   
        if(masterControlPanelCamera == null){
            Debug.LogError("No mainControlPanelCamera");
        }
    }

    void OnMouseOver(){
        mcp.CatalogueText = catalogueText;
    }

    void OnMouseExit(){
        mcp.CatalogueText = "";
    }

    void OnMouseDown(){
        RaycastHit catalogueObjectHit;

        // The copy is only made when the ray from the control-panel camera hits this collider; with
        // no hit, the drag and the release have no copy to move or destroy.
        if(collider.Raycast(masterControlPanelCamera.ScreenPointToRay(Input.mousePosition),out catalogueObjectHit,Mathf.Infinity)){
            // We copy what has been clicked to be displayed in the MCP
            draggableCopy = (Transform) Instantiate(transform,transform.position,transform.rotation);
         
            // The hit distance fixes how far along the camera ray the copy follows during the
            // drag.
            distance = catalogueObjectHit.distance;
            
        }
    }

    void OnMouseDrag(){
        
        Ray dragRay = masterControlPanelCamera.ScreenPointToRay(Input.mousePosition);

        // Keeps the copy at the same depth from the camera as the original click point.
        if(draggableCopy)
            draggableCopy.position = dragRay.GetPoint(distance);
        
    }

    void OnMouseUp(){
        RaycastHit[] raycasts = Physics.RaycastAll(masterControlPanelCamera.ScreenPointToRay(Input.mousePosition));
        
        foreach(RaycastHit hit in raycasts){
            if(hit.transform.tag == "MountPoint"){
            }
        }
        // Destroy in all paths where a copy was made
        if(draggableCopy)
            Destroy(draggableCopy.gameObject);
    }
}
