/*
 * When the object's collider is clicked, passes its CabinetInfo cabinet to the MasterControlPanel
 * that was found once in Awake.
 */
using UnityEngine;

public class CabinetSelector : MonoBehaviour {

       MasterControlPanel mcp;

       void Awake(){
              mcp = (MasterControlPanel)FindObjectOfType(typeof(MasterControlPanel));   
       }

       void OnMouseDown(){
              Debug.Log(this.name + " has been clicked in mcp view");
            mcp.SetActiveCabinet(GetComponent<CabinetInfo>().Cabinet);
        }
}
