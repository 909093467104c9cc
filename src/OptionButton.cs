/*
 * On click, sends SelectOption with this button's policyNumber to handlers on this object and its
 * parents.
 */
using UnityEngine;

public class OptionButton: MonoBehaviour {
    public PolicyNumber policyNumber;

    void OnMouseDown() {
        Debug.Log(name + " PRESSED");
        SendMessageUpwards("SelectOption", policyNumber);
    }
}
