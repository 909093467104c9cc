/*
 * Marks the object's position with a magenta wire cube in the editor's Scene view.
 */
using UnityEngine;

public class WaypointGizmo : MonoBehaviour 
{
	void OnDrawGizmos()
	{
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube( transform.position, new Vector3( 0.2f, 0.2f, 0.2f ) );
	}
}
