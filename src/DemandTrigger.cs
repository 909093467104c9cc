/*
 * Holds the service and start time that GraphGenerator assigns to a demand step, and only logs
 * when a loss is triggered.
 */
using UnityEngine;
using Game;

public class DemandTrigger : MonoBehaviour {
    private CloudableService service;
    private int time;
    public CloudableService Service {
        set { this.service = value; }
    }
    public int Time {
        get { return this.time; }
        set { time = value; }
    }

    public void TriggerLoss(int t) {
        Debug.Log("Triggering Loss for " + service.Id + " at time " + t);
    }
}
