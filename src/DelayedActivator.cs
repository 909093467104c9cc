/*
 * Activates one assigned object a set number of seconds after this component starts, 12.5 by
 * default.
 */
using UnityEngine;

public class DelayedActivator: MonoBehaviour {

    public GameObject objectToActivate;
    public float activationDelay = 12.5f;

    void Start() {
        // Invoke names the method by string, so renaming DelayedActivation stops the call without
        // an error at compile time.
        Invoke("DelayedActivation", activationDelay);
    }

    void DelayedActivation() {
        objectToActivate.active = true;
    }
}
