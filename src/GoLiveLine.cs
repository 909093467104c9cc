/*
 * When a collider tagged ServiceDemand enters, sends GoLive to that cube, then has DemandProfiles
 * recompute revenue.
 */
using UnityEngine;

public class GoLiveLine : MonoBehaviour {

    private DemandProfiles profiles;

    void Awake() {
        this.profiles = (DemandProfiles)FindObjectOfType(typeof(DemandProfiles));
    }

    void OnTriggerEnter(Collider c) {
        Debug.Log(c.name + " has entered " + name);
        if (c.tag == "ServiceDemand") {
            c.gameObject.SendMessage("GoLive");
            this.profiles.UpdateRevenue();
        }

    }


}
