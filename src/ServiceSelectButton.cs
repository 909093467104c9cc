/*
 * On a click, sends the GameObject's own name up the hierarchy as the service id for
 * SelectService.
 */
using UnityEngine;

public class ServiceSelectButton : MonoBehaviour {
    void OnMouseDown()
    {
        Debug.Log(this.name + " PRESSED");
        SendMessageUpwards("SelectService", this.name);
    }
}
