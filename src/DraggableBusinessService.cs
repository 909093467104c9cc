/*
 * Lets the object be dragged with the mouse as seen through the given camera. On press it records
 * the ray distance to its own collider. While dragging, it places itself at that same distance
 * along the current mouse ray.
 */
using UnityEngine;

public class DraggableBusinessService : MonoBehaviour
{
    public Camera masterControlPanelCamera;

    private Vector3 originalPosition;
    private float distance;

    private void OnMouseDown()
    {
        RaycastHit cameraRayHitInfo;

        if (collider.Raycast(masterControlPanelCamera.ScreenPointToRay(Input.mousePosition), out cameraRayHitInfo, Mathf.Infinity))
        {
            originalPosition = transform.position;
            distance = cameraRayHitInfo.distance;
        }
    }

    private void OnMouseDrag()
    {
        Ray camRay = masterControlPanelCamera.ScreenPointToRay(Input.mousePosition);
        Vector3 newPos = camRay.GetPoint(distance);

        transform.position = newPos;
    }

    private void OnMouseEnter()
    {
    }

    private void OnMouseExit()
    {
    }
}
