/*
 * Colours one time unit of a service's demand: gray at start, blue once a deployment is chosen,
 * then green, yellow or red from the service's test result, and white while selected.
 * previousColor remembers the state colour so that a highlight can be undone. GoLive, sent by the
 * go-live line, re-tests the cube as live, after which highlighting no longer turns it white.
 */
using UnityEngine;
using Game;

public class ServiceDemandCube : MonoBehaviour {    
    private bool goneLive = false;
    private bool actioned;
    private bool selected = false;
    private Color startColor = Color.gray;
    private Color actionRequiredColor = Color.red;
    private Color otherOutcomeColor = Color.yellow;
    private Color bestOutcomeColor = Color.green;
    private Color highlightColor = Color.white;
    private Color actionedColor = Color.blue;
    private Color previousColor;
    private Game.CloudableService service;


    public bool GoneLive {
        get { return this.goneLive; }
    }

    public Game.CloudableService Service {
        set { this.service = value; }
        get { return this.service; }
    }

    public void Test() {
        // Resetting actioned lets a later deployment mark the cube blue again.
        Game.UpgradeResult result = this.service.TestUpgrade(this.goneLive);
        this.UpgradeResultToColor(result);
        this.actioned = false;
    }

    public void GoLive() {
        this.goneLive = true;
        this.Test();
    }

    private void UpgradeResultToColor(Game.UpgradeResult result) {
        Color resultColor;
        switch (result) {
            // Only Success gives green and PartialSuccess yellow; every other result shows red.
            case UpgradeResult.Success:
                resultColor = this.bestOutcomeColor;
                break;
            case UpgradeResult.PartialSuccess:
                resultColor = this.otherOutcomeColor;
                break;
            default:
                resultColor = this.actionRequiredColor;
                break;
        }
        // A selected, not-yet-live cube keeps its highlight. The result colour is kept to be
        // restored when the highlight is removed.
        if (this.goneLive || !this.selected)
            this.renderer.material.color = resultColor;
        this.previousColor = resultColor;
    }

    public void Action() {
        // Ignored for a live cube, or for one already actioned since its last test.
        if (!this.actioned && !this.goneLive) {
            this.renderer.material.color = this.actionedColor;
            this.previousColor = this.actionedColor;
            this.actioned = true;
        }
    }

    /// <summary>
    /// Turning off, or turning on an already-live cube, restores previousColor, the colour of the
    /// cube's latest state. Calling off twice restores the same colour again.
    /// </summary>
    public void Hightlight(bool on) {        
        if (on && !this.goneLive) {            
            this.selected = true;
            this.previousColor = this.renderer.material.color;
            this.renderer.material.color = this.highlightColor;
        } else {
            this.selected = false;
            this.renderer.material.color = previousColor;
        }
    }

    void Awake() {
        this.renderer.material.color = this.startColor;
        this.previousColor = this.startColor;
    }

    void OnMouseDown() {
        // Selection goes through the DemandProfiles setter, which moves the highlight to this
        // service's cubes.
        DemandProfiles.Instance.SelectedService = this;
    }
}
