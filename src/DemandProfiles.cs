/*
 * Drives the demand timeline. Awake parses the services XML into a catalogue, then parses the
 * demands XML into a demand profile built against that catalogue. Start turns each demand into a
 * row of cubes, one per time unit, indexed by service id, and Update scrolls the cubes left unless
 * paused. Clicking a cube selects its service, and OnGUI then offers three upgrade buttons; a
 * chosen upgrade runs as a coroutine that waits the deploy time, applies it and recomputes spend,
 * budget, deployed count and score. Revenue is recomputed whenever a cube crosses the go-live
 * line, and the optimal figures are read once at load for comparison.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;
using Game;

public class DemandProfiles : MonoBehaviour {
    public TextAsset demandsXml;
    public TextAsset servicesXml;
    public Transform startPosition;
    public Transform serviceDemandCube;
    private int totalSpend;
    private double revenue;
    private int deployed;
    private int optimalSpend;
    private double optimalRevenue;
    private int optimalDeployed;
    /// <summary>
    /// Scroll rate in cube widths per second: at 0.167 a cube moves one width in about 6 seconds,
    /// so one demand time unit lasts about 6 seconds on screen.
    /// </summary>
    private float speed = 0.167f;
    private string msg = "";
    private string highRiskMsg = "High Risk Data cannot be stored in the Public Cloud";
    private string nonOptimumMsg = "Non optimum solution";

    private Transform[] demandCubes;

    private Game.DemandProfile demands;
    private Game.CloudableServiceCatalogue catalogue;

    /// <summary>
    /// Set in Awake; a clicked cube reaches this object through Instance.
    /// </summary>
    private static DemandProfiles instance;

    /// <summary>
    /// Maps each service id to its cubes in time order; DrawDemands fills it, and highlighting and
    /// deployment read it.
    /// </summary>
    private Dictionary<string, ServiceDemandCube[]> servicesAndCubes = new Dictionary<string, ServiceDemandCube[]>();
    private bool paused = false;
    private ServiceDemandCube selectedService;

    public int TotalSpend {
        get { return this.totalSpend; }
    }

    public double Revenue {
        get { return this.revenue; }
    }
    public int Deployed {
        get { return this.deployed; }
    }

    public int OptimalSpend {
        get { return this.optimalSpend; }
    }

    public double OptimalRevenue {
        get { return this.optimalRevenue; }
    }
    public int OptimalDeployed {
        get { return this.optimalDeployed; }
    }

    public static DemandProfiles Instance {
        get { return instance; }
    }

    /// <summary>
    /// Write-only. Removes the highlight from the previous selection's cubes, then highlights the
    /// new one's, in each case only if the clicked cube has not gone live. The value must not be
    /// null, since its GoneLive is read.
    /// </summary>
    public ServiceDemandCube SelectedService {        
        set {
            if (this.selectedService != null && !selectedService.GoneLive)
                this.HighlightServiceCubes(selectedService.Service.Id, false);
            selectedService = value;
            if (!selectedService.GoneLive)
                this.HighlightServiceCubes(selectedService.Service.Id, true);
        }
    }
    // Use this for initialization
    void Awake() {
        instance = this;
        
        // The catalogue is built first because the demand profile is constructed against it; the
        // optimal figures come from the catalogue alone.
        XmlDocument servicesDoc = new XmlDocument();
        servicesDoc.LoadXml(servicesXml.text);
        this.catalogue = new Game.CloudableServiceCatalogue(servicesDoc.DocumentElement);
        this.optimalDeployed = catalogue.OptimalSolutionsDeployed();
        this.optimalRevenue = catalogue.OptimalRevenue();
        this.optimalSpend = catalogue.OptimalInvestment();

        XmlDocument demandsDoc = new XmlDocument();
        demandsDoc.LoadXml(demandsXml.text);
        this.demands = new Game.DemandProfile(demandsDoc.DocumentElement, this.catalogue);
    }

    void Start() {
        this.DrawDemands();
    }

    // Update is called once per frame
    void Update() {
        if (!paused) {
            // Distance is frame time times speed times one cube width, so the scroll rate does not
            // depend on frame rate.
            float dx = serviceDemandCube.renderer.bounds.size.x * Time.deltaTime * speed;
            Vector3 by = -Vector3.right * dx;
            foreach (Transform t in demandCubes) {
                t.Translate(by);
            }
        }
        
    }

    /// <summary>
    /// Toggles, so a second call resumes. Pause stops only the scrolling in Update, so the wait of
    /// a running deployment keeps counting while paused.
    /// </summary>
    public void Pause() {
        this.paused = !paused;
    }

    public void DrawDemands() {
        List<Transform> demandCubes = new List<Transform>();
        // The bound is inclusive, so demands starting at EndTime are drawn too.
        for (int time = 0; time <= this.demands.EndTime; time++) {
            Debug.Log("Drawing demand for time: " + time);
            List<Game.ServiceDemand> serviceDemand = this.demands.GetDemandGivenTime(time);
            Debug.Log("Count " + serviceDemand.Count);
            foreach (Game.ServiceDemand d in serviceDemand) {

                // Dictionary.Add throws on a repeated service id, so each service may have only
                // one demand in the profile.
                this.servicesAndCubes.Add(d.service.Id, new ServiceDemandCube[d.duration]);
                for (int relativeTime = 0; relativeTime < d.duration; relativeTime++) {
                    // x is the demand's start time plus the offset within its duration, in cube
                    // widths; z is its level, in cube depths. Example: a demand at time 3, level
                    // 2, duration 2 gives cubes at x0+3w and x0+4w, both at z0+2d.
                    Vector3 position = new Vector3(startPosition.position.x + serviceDemandCube.renderer.bounds.size.x * (d.time + relativeTime), startPosition.position.y, startPosition.position.z + serviceDemandCube.renderer.bounds.size.z * (d.level));
                    Transform t = (Transform)Instantiate(serviceDemandCube, position, Quaternion.identity);
                    demandCubes.Add(t);
                    ServiceDemandCube sd = t.GetComponent<ServiceDemandCube>();
                    sd.Service = d.service;
                    t.name = d.service.Id;
                    this.servicesAndCubes[d.service.Id][relativeTime] = sd;
                }
            }
        }
        this.demandCubes = demandCubes.ToArray();
    }

    public void HighlightServiceCubes(String serviceId, bool on) {
        // Throws KeyNotFoundException for an id that has no drawn demand.
        ServiceDemandCube[] cubes = this.servicesAndCubes[serviceId];
        foreach (ServiceDemandCube cube in cubes) {
            cube.Hightlight(on);
        }
    }

    public void UpdateRevenue() {
        // Called from GoLiveLine each time a cube crosses it; revenue is taken from the catalogue
        // totals before the score is recomputed.
        this.revenue = this.catalogue.TotalRevenue();
        ((ServerRoomMissionStatus)MissionStatus.Instance).CalculateScore();
    }

    void OnGUI() {
        Vector3 position = Vector3.zero;
        Quaternion rotate = Quaternion.identity;
        // The layout below uses fixed coordinates for a 1024×768 screen, and the matrix scales
        // them, e.g. by 2 on a 2048×1536 screen.
        Vector3 scale = new Vector3((Screen.width / 1024.0f), (Screen.height / 768.0f), 1);
        GUI.matrix = Matrix4x4.TRS(position, rotate, scale);
        GUIStyle myStyle = new GUIStyle();
        myStyle.normal.textColor = Color.black;
        GUIStyle errorStyle = new GUIStyle();
        errorStyle.normal.textColor = Color.red;
        GUI.Label(new Rect(597, 129, 100, 30), "Test", myStyle);
        GUI.Label(new Rect(502, 129, 100, 30), "Go Live", myStyle);
        GUI.Label(new Rect(332, 384, 100, 30), "Base Load", myStyle);

        GUILayout.BeginArea(new Rect(150, 250, 200, 400));
        GUILayout.BeginArea(new Rect(0, 0, 200, 100));
        GUILayout.Label("Optimum Deployment", myStyle);
        GUILayout.Space(3);
        GUILayout.Label("Business Revenue:" + Formatter.FormatCurrency(this.optimalRevenue), myStyle);
        GUILayout.Label("Investment:" + Formatter.FormatCurrency(this.optimalSpend), myStyle);
        GUILayout.Label("Services Deployed:" + this.optimalDeployed, myStyle);
        GUILayout.EndArea();
        GUILayout.BeginArea(new Rect(0, 100, 200, 100));
        GUILayout.Label("Actual Deployment", myStyle);
        GUILayout.Space(3);
        GUILayout.Label("Business Revenue:" + Formatter.FormatCurrency(this.revenue), myStyle);
        GUILayout.Label("Investment:" + Formatter.FormatCurrency(this.totalSpend), myStyle);
        GUILayout.Label("Services Deployed:" + this.deployed, myStyle);
        GUILayout.EndArea();

        GUILayout.EndArea();
        string result = "";
        if (selectedService != null) {
            GUILayout.BeginArea(new Rect(322, 455, 375, 150));

            GUILayout.BeginHorizontal();
            GUILayout.Label("Service: " + this.selectedService.Service.Desc, myStyle);
            GUILayout.Space(5);
            if (selectedService.Service.AppliedUpgrade != UpgradeType.None) {
                GUILayout.Label("(" + selectedService.Service.AppliedUpgrade + ")", myStyle);
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.Label("Value: " + Formatter.FormatCurrency(this.selectedService.Service.Value), myStyle);
            GUILayout.Space(5);
            GUILayout.Label("Security: " + this.selectedService.Service.RequiredSecurity, myStyle);
            GUILayout.Space(5);
            switch (this.selectedService.Service.LastResult) {
                case UpgradeResult.PartialSuccess:
                    result = this.nonOptimumMsg;
                    break;
                case UpgradeResult.FailureNoUpgradeApplied:
                    result = "No Solution Deployed";
                    break;
                case UpgradeResult.FailureNeedSecure:
                    result = this.highRiskMsg;
                    break;
                default:
                    break;
            }

            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            UpgradeType applyUpgrade = UpgradeType.None;

            // The upgrade buttons appear only while the clicked cube has not gone live; each shows
            // that upgrade's cost and deploy time.
            if (!this.selectedService.GoneLive) {
                bool selected = false;
                GUILayout.BeginHorizontal();
                string upgradeLabel = string.Format("Private Cloud\nCost: {0} Time: {1}", Formatter.FormatCurrency(this.selectedService.Service.UpgradeCost(UpgradeType.PrivateCloud)), this.selectedService.Service.DeployTime(UpgradeType.PrivateCloud));
                if (GUIManager.Instance.LayoutButton(upgradeLabel)) {
                    applyUpgrade = UpgradeType.PrivateCloud;
                    selected = true;
                }
                upgradeLabel = string.Format("Public Cloud\nCost: {0} Time: {1}", Formatter.FormatCurrency(this.selectedService.Service.UpgradeCost(UpgradeType.PublicCloud)), this.selectedService.Service.DeployTime(UpgradeType.PublicCloud));
                if (GUIManager.Instance.LayoutButton(upgradeLabel)) {
                    applyUpgrade = UpgradeType.PublicCloud;
                    selected = true;
                }
                upgradeLabel = string.Format("Infrastructure\nCost: {0} Time: {1}", Formatter.FormatCurrency(this.selectedService.Service.UpgradeCost(UpgradeType.Infrastructure)), this.selectedService.Service.DeployTime(UpgradeType.Infrastructure));
                if (GUIManager.Instance.LayoutButton(upgradeLabel)) {
                    applyUpgrade = UpgradeType.Infrastructure;
                    selected = true;
                }
                GUILayout.EndHorizontal();
                if(selected)
                    GUIAudio.Instance.PlayButtonClick();
            }
            GUILayout.EndArea();
            if (applyUpgrade != UpgradeType.None) {
                // StartCoroutine runs DeployUpgrade up to its first yield at once, so it still
                // reads selectedService before the next line clears it. The field is cleared
                // directly, bypassing the setter, because the coroutine removes the highlight
                // itself.
                StartCoroutine(this.DeployUpgrade(applyUpgrade, this.selectedService.Service));
                this.selectedService = null;
            }
        }

        // Drawn every frame, whether or not anything is selected, so a deployment's msg stays
        // visible after the selection is cleared.
        GUILayout.BeginArea(new Rect(322, 520, 375, 20));
        GUILayout.BeginHorizontal();
        if (!string.IsNullOrEmpty(result)) {
            GUILayout.Label(result, errorStyle);
            GUILayout.Space(5);
        }
        GUILayout.Label(this.msg, errorStyle);
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

    }

    /// <summary>
    /// Marks the service's not-yet-live cubes as actioned and shows a message, then waits. After
    /// the wait it applies the upgrade and refreshes the totals and score, and it clears the
    /// message two seconds later.
    /// </summary>
    private IEnumerator DeployUpgrade(UpgradeType upgrade, Game.CloudableService service) {
        this.HighlightServiceCubes(this.selectedService.Service.Id, false);
        ServiceDemandCube[] cubes = this.servicesAndCubes[service.Id];
        foreach (ServiceDemandCube cube in cubes) {
            if (!cube.GoneLive) {
                cube.Action();
            }
        }
        this.msg = service.Desc + " " + upgrade + " selected";
        // The deploy time is in cube widths, so dividing by speed makes the wait match that many
        // cubes scrolling past: a deploy time of 2 waits about 12 seconds.
        yield return new WaitForSeconds((service.DeployTime(upgrade) / this.speed));
        service.ApplyUpgrade(upgrade);
        this.totalSpend = this.catalogue.TotalUpgradeSpend();
        ((HUDScript)FindObjectOfType(typeof(HUDScript))).FlashButton(new string[]{"Budget"});
        ((ServerRoomMissionStatus)MissionStatus.Instance).GameState.BusinessState.BudgetLeft = ((ServerRoomMissionStatus)MissionStatus.Instance).GetBudgetForRound(ServerRoomLevel.PrivateCloud) - this.totalSpend;
        this.deployed = this.catalogue.SolutionsDeployed();
        ((ServerRoomMissionStatus)MissionStatus.Instance).CalculateScore();
        yield return new WaitForSeconds(2);
        this.msg = "";
    }
}
