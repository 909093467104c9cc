/*
 * Keeps the demand graph hidden until the player opens it. In the PrivateCloud round, Start
 * disables the DemandProfiles component and, after the frame ends, the graph camera; in any other
 * round it disables itself. Activate, once per scene, switches to the laptop view and re-enables
 * both.
 */
using UnityEngine;
using System.Collections;

public class OpsScreenActivator : MonoBehaviour {

    private Camera graphCamera;
    private CameraState destinationState;
    private CameraState startState;
    private DemandProfiles demandProfiles;
    private bool activating = false;
    private bool activated = false;
    public float activationTime = 2.0f;

    private IEnumerator Start() {

        // Both branches break, so the loop body runs once.
        while (true) {
            if (MissionStatus.Instance as ServerRoomMissionStatus && ((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud && !this.activated) {
                this.graphCamera = GameObject.Find("GraphCamera").GetComponent<Camera>();
                this.demandProfiles = (DemandProfiles)FindObjectOfType(typeof(DemandProfiles));
                this.demandProfiles.enabled = false;
                yield return new WaitForEndOfFrame();
                this.graphCamera.enabled = false;
                break;
            } else {
                this.enabled = false;
                break;
            }
        }
    }
    /// <summary>
    /// Relies on Start having found the camera and the profiles, and casts MissionStatus.Instance
    /// directly.
    /// </summary>
    public void Activate() {
        if (((ServerRoomMissionStatus)MissionStatus.Instance).round == ServerRoomLevel.PrivateCloud && !this.activated && !this.activating) {
            GUIManager.Instance.ChangeView(GameView.LaptopView);
            this.activating = false;
            this.activated = true;
            this.graphCamera.enabled = true;
            this.demandProfiles.enabled = true;
        }
    }
}
