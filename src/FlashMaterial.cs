/*
 * Blinks this object by switching its renderer on or off every flashTime seconds.
 */
using UnityEngine;

public class FlashMaterial: MonoBehaviour {
    public float flashTime = 0.5f;
    /// <summary>
    /// Starting at -10 makes the first Update toggle at once when flashTime is under 10.
    /// </summary>
    private float lastFlash = -10f;

    void Update() {
        if(Time.time - lastFlash > flashTime) {
            renderer.enabled = !renderer.enabled;
            lastFlash = Time.time;
        }
    }

}
