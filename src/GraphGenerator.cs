/*
 * Lays out one band per portfolio service along startPoint's forward axis. Each band has a demand
 * line carrying a demand trigger and a change point, a selector icon and a capacity line. Update
 * then scrolls the demand and capacity lines left until the configured time runs out. Start aligns
 * the marker line with the start point before drawing, and hides the icon template afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
public class GraphGenerator : MonoBehaviour {
    public int startTime;
    public int endTime = 24;
    /// <summary>
    /// Seconds per tick; Update stops after endTime × tickLength seconds, which is 240 with the
    /// defaults.
    /// </summary>
    public int tickLength = 10;
    /// <summary>
    /// Gap between a band's demand line and its capacity line, in demand-piece depths.
    /// </summary>
    public int capacity = 15;

    public Transform startPoint;
    public Transform horizontalDemandGraphPiece;
    public Transform verticalDemandGraphPiece;
    public Transform capacityGraphPiece;
    public Transform timelineMarker;
    public Transform markerLine;
    public Transform icon;
    public Transform iconStartPoint;
    public Transform demandChangePoint;
    public Transform demandTargetPoint;
    private float elapsedTime;
    private Transform capacityLine;
    private Transform[] demandLines;
    private Dictionary<string, Vector3> capacityStartPoints = new Dictionary<string, Vector3>();
    private Dictionary<string, Transform> capacityLines = new Dictionary<string, Transform>();
    void Start() {
        this.markerLine.position = new Vector3(this.startPoint.position.x, this.markerLine.position.y, this.markerLine.position.z);
        this.DrawDemands();
        // The template is hidden only after DrawDemands has cloned it, so the clones stay active.
        icon.gameObject.SetActiveRecursively(false);
    }

    public Vector3 CapacityLinePosition(string serviceId) {
        // Throws KeyNotFoundException for a service id that has no band.
        return this.capacityLines[serviceId].transform.position;
    }

    public void DrawDemands() {
        Vector3 currentPoint = this.startPoint.position;
        Vector3 iconCurrentPoint = this.iconStartPoint.position;

        // One demand line per service, filled below and scrolled by Update.
        this.demandLines = new Transform[ServiceList.Instance.Portfolio.Services.Count];
        int counter = 0;
        foreach (Game.CloudableService service in ServiceList.Instance.Portfolio.Services) {
            Debug.Log("Drawing Graph For " + service.Id);
            // The band's demand line carries its demand step and change point, which meet the
            // marker line at the start time; the icon selects the service. The capacity line
            // starts where the band's capacity starts.
            this.demandLines[counter] = (Transform)Instantiate(this.horizontalDemandGraphPiece, currentPoint, Quaternion.identity);
            DemandTrigger step = ((Transform)Instantiate(this.verticalDemandGraphPiece, currentPoint, Quaternion.identity)).GetComponent<DemandTrigger>();
            step.transform.parent = this.demandLines[counter];
            step.Service = service;
            step.Time = this.startTime;
            DemandChangePoint change = ((Transform)Instantiate(this.demandChangePoint, currentPoint, Quaternion.identity)).GetComponent<DemandChangePoint>();
            change.transform.parent = this.demandLines[counter];
            change.Target = this.demandTargetPoint;
            change.PositionMarker = this.timelineMarker;
            ((Transform)Instantiate(this.icon, iconCurrentPoint, Quaternion.identity)).GetComponent<ServiceSelector>().Service = service;
            // Band pitch: with a piece depth of 1 and capacity 15, the capacity line sits at +15
            // and the next band starts 30 further on, at +45, matching the icons' spacing of 45.
            currentPoint += this.startPoint.forward * this.horizontalDemandGraphPiece.renderer.bounds.size.z * this.capacity;
            this.capacityStartPoints[service.Id] = currentPoint;
            this.capacityLines[service.Id] = (Transform)Instantiate(this.capacityGraphPiece, currentPoint, Quaternion.identity);
            currentPoint += this.startPoint.forward * this.horizontalDemandGraphPiece.renderer.bounds.size.z * 30;
            iconCurrentPoint += this.startPoint.forward * this.horizontalDemandGraphPiece.renderer.bounds.size.z * 45;
            counter++;
        }

    }
    void Update() {
        // Moves one demand-piece width per second, independent of frame rate.
        Vector3 by = -Vector3.right * this.horizontalDemandGraphPiece.renderer.bounds.size.x * Time.deltaTime;
        foreach (Transform t in demandLines) {
            t.Translate(by);
        }
        foreach (Transform t in capacityLines.Values) {
            t.Translate(by);
        }
        this.elapsedTime += Time.deltaTime;
        if (this.elapsedTime >= this.endTime * this.tickLength) {
            // Disabling the component stops Update, which leaves the lines where they are.
            this.enabled = false;
        }

    }
}
