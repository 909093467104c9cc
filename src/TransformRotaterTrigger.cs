/*
 * While the pointer is over this object, turns toRotate about its local forward axis in proportion
 * to the ray hit's distance from this object. Leaving restores the starting rotation.
 */
using UnityEngine;

public class TransformRotaterTrigger : MonoBehaviour 
{
  public Transform toRotate;
  Quaternion originalRotation;
 
  void Start() 
  {
    if (!toRotate)
    {
      Debug.LogError("NO Rotate Transform");
    }
    else
    {
      originalRotation = toRotate.rotation;	
    }
  }

  void OnMouseOver() 
  {
		Ray ray = Camera.main.ScreenPointToRay (new Vector3( Input.mousePosition.x, Input.mousePosition.y));

		RaycastHit hit;
		if (Physics.Raycast (ray, out hit)) 
    {
			float dist = Vector3.Distance(hit.point, transform.position);
			float dx = 0.0f;
			if(dist != 0)
				dx = dist / renderer.bounds.size.y;
			// Resetting first keeps the angle from adding up each frame; a hit one renderer-height
			// away gives 60 degrees.
			toRotate.rotation = originalRotation;
			toRotate.Rotate(Vector3.forward, 60 * dx);
		}
	}
  
  void OnMouseExit() 
  {
    toRotate.rotation = originalRotation;
	}
}
