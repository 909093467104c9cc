/*
 * On any trigger entry, activates every listed object and then destroys its own GameObject, so it
 * fires only once.
 */
using UnityEngine;

public class GameplayTrigger: MonoBehaviour {
    public GameObject[] enableOnEntry;

    void OnTriggerEnter() {
        foreach(GameObject obj in enableOnEntry) {
            obj.active = true;
        }
        Destroy(gameObject);
    }
}
