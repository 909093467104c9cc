/*
 * Loads the Hub scene on a Fire1 press, except a press seen on the first frame, which is ignored.
 */
using UnityEngine;

public class SplashScreenScript : MonoBehaviour {
    bool justStarted;
    bool waitingForButtonRelease;

    void Start() {
        this.waitingForButtonRelease = false;
        this.justStarted = true;
    }

    void Update() {
        bool anyButtonStatus = Input.GetButtonDown("Fire1");
        // GetButtonDown is true only on the frame the button went down, so waiting normally clears
        // on the next frame.
        if (justStarted) {
            this.waitingForButtonRelease = anyButtonStatus;
            this.justStarted = false;
        }
        else if (waitingForButtonRelease && !anyButtonStatus) {
            this.waitingForButtonRelease = false;
        }
        else if (!waitingForButtonRelease) {
            if (anyButtonStatus) {
                Application.LoadLevel("Hub");
            }
        }
    }
}
