/*
 * Accumulates lossPerSecond each second while toggled above capacity; for example, 100 over 3
 * seconds adds 300.
 */
using UnityEngine;

public class Loss : MonoBehaviour {
    private bool aboveCapacity;
    private double totalLoss;
    public double lossPerSecond = 100;

    void Update() {
        if (this.aboveCapacity) {
            this.totalLoss += this.lossPerSecond * Time.deltaTime;
        }
    }

    public void ToggleLoss() {
        if (this.aboveCapacity) {
            this.aboveCapacity = false;
        } else {
            this.aboveCapacity = true;
        }
    }
}
