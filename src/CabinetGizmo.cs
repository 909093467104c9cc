/*
 * Draws editor gizmos: a cyan 1 by 2.2 by 1 wire box centred 1.1 along the object's up axis, and a
 * red one-unit line along its forward axis.
 */
using UnityEngine;

public class CabinetGizmo : MonoBehaviour {

	void OnDrawGizmos(){
		Gizmos.color = Color.cyan;
		Vector3 drawGizmo =  this.transform.position + this.transform.up*1.1f;
		Vector3 scaleGizmo = new Vector3(1,2.2f,1);

		
		Gizmos.DrawWireCube(drawGizmo,scaleGizmo);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(transform.position,transform.position+transform.forward);
	}

}
