/*
 * Runs the server-room mission through its rounds: it builds a GameState from network and
 * catalogue XML assets, maps each round to a scene, and on every scene load resets the round
 * budget and runs Initialize, then a deferred DelayedInitialize that either restores a saved
 * position or snapshots the network so the round can be restarted. During play the player carries
 * cabinets in a fixed-size array. ConsolidateCabinets merges those cabinets into one bought
 * cabinet, and VirtualizeApps moves apps into a new virtualised cabinet; each of them
 * decommissions emptied cabinets, rescores on success and ends the phase once the cabinet count
 * falls to its threshold. Saving writes a network file, a round and position file and a
 * round-start network file, and HaveSaveData requires all three. Per-round targets, budgets and
 * metric visibility come from switch tables keyed on the round field.
 */
using UnityEngine;
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Game;
using Utils;

/// <summary>
/// Mission status for the ServerRoom level: extends MissionStatus to create the non-generic
/// behaviour of the level plus Game State tracking for the level:
/// </summary>
public class ServerRoomMissionStatus : MissionStatus
{
    /// <summary>
    /// Game State tracking: use the serialization methods for the Network Model to restore from a file
    /// and send/receive from SFS
    /// </summary>
    public TextAsset networkXml;
    /// <summary>
    /// Parsed again as the second GameState argument each time a GameState is built: in Awake,
    /// SkipToRound, LoadSavedGame and RestartRound.
    /// </summary>
    public TextAsset catalogueXml;

    // briefing XML
    public TextAsset consolidationBriefing;
    public TextAsset virtualizationBriefing;
    public TextAsset cloudBriefing;

    // round instructions
    public TextAsset consolidationInstructions;
    public TextAsset virtualizationInstructions;
    public TextAsset cloudInstructions;

    // network XML for each round
    public TextAsset virtualizationXml;
    /// <summary>
    /// Together with virtualizationXml, read only by SkipToRound; in normal play a round keeps the
    /// network the previous round left behind.
    /// </summary>
    public TextAsset cloudXml;

    // ID of the cabinet templates used for consolidation and virtualisation
    public string consolidateTemplateId = "E";
    /// <summary>
    /// Both ids are resolved once in Awake through GetTemplateById; an unknown id only logs an
    /// error and leaves the template null.
    /// </summary>
    public string virtualizeTemplateId = "E";
    // Thresholds for calculating high and low utilisations
    public float highUtilisationPercent = 70.0f;
    public float lowUtilisationPercent = 30.0f;

    /// <summary>
    /// Set in Awake on the singleton instance only; ConsolidateCabinets buys from
    /// consolidateTemplate and VirtualizeApps instantiates from virtualizeTemplate.
    /// </summary>
    private ICabinetTemplate consolidateTemplate;
    private ICabinetTemplate virtualizeTemplate;
    /// <summary>
    /// The three file names are joined to saveDataDir by plain string concatenation, so saveDataDir
    /// must already end with a path separator.
    /// </summary>
    private string networkSaveFile = "DatacenterNetwork.xml";
    private string roundStartNetworkSaveFile = "DatacenterNetworkLevelStart.xml";
    private string roundSaveFile = "DatacenterRound.xml";
    /// <summary>
    /// Network snapshot taken at round start, either built in DelayedInitialize for a fresh round
    /// or loaded from roundStartNetworkSaveFile on restore; RestartRound rebuilds the GameState
    /// from it and a non-briefing SaveGameData writes it out, so both need it to be set.
    /// </summary>
    private XmlDocument beginLevelGameState = null;
    /// <summary>
    /// Filled in Awake on the singleton only; LoadRound and RestartRound index it directly, so a
    /// round with no entry throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ServerRoomLevel, string> roundLevelNames = new Dictionary<ServerRoomLevel, string>();
    private Transform serverRoom = null;// transform of the 'serverroom' gameobject, where cabinets are instantiated
    
    /// <summary>
    /// Cached once it is found, so the briefing text is set and played only once per instance.
    /// </summary>
    private MissionBriefingGUI briefingGUI;
    
    // keep a reference to the DemandProfiles component in the Laptop
    private DemandProfiles demandProfiles = null;

    /// <summary>
    /// NextLevel advances this by adding one to its integer value, so the declaration order of
    /// ServerRoomLevel is the order of play.
    /// </summary>
    public ServerRoomLevel round = ServerRoomLevel.MissionBriefing;	// which Round is active? See ServerRoomLevel Constants

    ////////////////////////////////
    // Game State data
    ////////////////////////////////
    private GameState gameState;
    /// <summary>
    /// Counter behind GetNewCabinetId; it is post-incremented, so the ids run new_cabinet_0,
    /// new_cabinet_1 and so on, and Awake resets it to 0.
    /// </summary>
    private int newCabinetId = 0;
    /// <summary>
    /// Written only by CalculateScore and reset to 0 in Initialize for each loaded scene.
    /// </summary>
    private int levelScore = 0;
    /// <summary>
    /// Pre-incremented in VirtualizeApps, so the first virtualised cabinet is named "New Cabinet
    /// 1".
    /// </summary>
    private int newVirtualizedCabinetId = 0;

    /// <summary>
    /// Length of collectedCabinets, which is allocated in Awake; the collection loops use this
    /// value as their bound, so it must not change after Awake.
    /// </summary>
    public int maxCabinets = 6;

    public GameState GameState
    {
        get { return gameState; }
    }
    public int LevelScore
    {
        get { return levelScore; }
    }
    /// <summary>
    /// Example: from Consolidation it returns the enum value declared right after it; LoadNextLevel
    /// loads whatever this returns.
    /// </summary>
    public ServerRoomLevel NextLevel()
    {
        return (ServerRoomLevel)((int)round + 1);
    }

    // store a (fixed size) array of cabinets collected throughout the level
    private ICabinet[] collectedCabinets;

    // keep the inital power and TCO
    private float initialPower;
    /// <summary>
    /// initialTCO and initialPower are captured once in Awake from the starting network and never
    /// recaptured, so every round's score measures savings since the mission began.
    /// </summary>
    private float initialTCO;
    /// <summary>
    /// Array.Clone makes a shallow copy: callers cannot replace the slots, but they share the
    /// cabinet objects themselves.
    /// </summary>
    public ICabinet[] CollectedCabinets
    {
        get { return (ICabinet[])collectedCabinets.Clone(); }
    }
    public float InitialTCO
    {
        get { return this.initialTCO; }
    }
    /// <summary>
    /// Only Consolidation and Virtualization have their own text; every other round,
    /// MissionBriefing included, falls through to cloudInstructions.
    /// </summary>
    public override string Instructions()
    {
        switch (this.round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return this.consolidationInstructions.text;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return this.virtualizationInstructions.text;
                }
            default:
                {
                    return this.cloudInstructions.text;
                }
        }
    }
    /// <summary>
    /// The Virtualization branch and the default branch return the same value; CalculateScore
    /// divides the TCO saving by this target.
    /// </summary>
    public float TargetTCO(ServerRoomLevel level)
    {
        switch (level)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 6528000f;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 8544000f;
                }
            default:
                {
                    return 8544000f;
                }
        }
    }
    /// <summary>
    /// Uses the current round; CalculateScore calls this form for the denominator and the
    /// explicit-level form for the Virtualization gates.
    /// </summary>
    public float TargetTCO()
    {
        return TargetTCO(this.round);
    }
    /// <summary>
    /// Power score is the power saved divided by initialPower minus this target, so hitting the
    /// target exactly scores 1 and saving more scores above 1.
    /// </summary>
    public float TargetPower(ServerRoomLevel level)
    {
        switch (level)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 774f;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 190f;
                }
            default:
                {
                    return 190f;
                }
        }
    }
    public float TargetPower()
    {
        return TargetPower(this.round);
    }
    /// <summary>
    /// Unlike its sibling targets, this one has no overload taking a level and reads only the
    /// current round.
    /// </summary>
    public float TargetCO2()
    {
        switch (this.round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 1006f;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 249f;
                }
            default:
                {
                    return 249f;
                }
        }
    }
    /// <summary>
    /// Expressed as a percentage; CalculateScore divides it by 100 to compare it with the network's
    /// 0..1 UtilisationFraction.
    /// </summary>
    public float TargetDCU(ServerRoomLevel level)
    {
        switch (level)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 52f;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 21f;
                }
            default:
                {
                    return 21f;
                }
        }
    }
    public float TargetDCU()
    {
        return TargetDCU(this.round);
    }
    /// <summary>
    /// Last agility value that was reported; GetAgility compares against it so the HUD flashes only
    /// when the value changes.
    /// </summary>
    private int currentAgility = 1;
    /// <summary>
    /// Derived from the live cabinet count. Example: in Virtualization with 35 cabinets, 35 is not
    /// below 30 but is below 40, so 3 is returned; if the previous value was 4 the Agility button
    /// flashes and 3 is stored. When the value changes a HUDScript must exist in the scene.
    /// </summary>
    public int GetAgility()
    {
        int newAgility = 1;
        switch (this.round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    if (this.gameState.Network.Cabinets.Count < 60)
                    {
                        newAgility = 2;
                    }
                    else
                    {
                        newAgility = 1;
                    }
                    break;
                }
            case ServerRoomLevel.Virtualization:
                {
                    if (this.gameState.Network.Cabinets.Count < 30)
                    {
                        newAgility = 4;
                    }
                    else
                    {
                        if (this.gameState.Network.Cabinets.Count < 40)
                        {
                            newAgility = 3;
                        }
                        else
                        {
                            newAgility = 2;
                        }
                    }
                    break;
                }
            default:
                {
                    newAgility = 5;
                    break;
                }
        }
        if (newAgility != this.currentAgility)
        {
            this.currentAgility = newAgility;
            HUDScript hud = (HUDScript)GameObject.FindObjectOfType(typeof(HUDScript));
            hud.FlashButton(new string[] { "Agility" });
        }
        return newAgility;
    }
    /// <summary>
    /// Each value is the highest that GetAgility can return in the same round: 2, 4 and 5.
    /// </summary>
    public int TargetAgility()
    {
        switch (this.round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 2;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 4;
                }
            default:
                {
                    return 5;
                }
        }
    }
    protected override bool IsBriefing()
    {
        return round == ServerRoomLevel.MissionBriefing;
    }

    /// <summary>
    /// Returns the platform of the first occupied slot in slot order, or null when no cabinet is
    /// carried.
    /// </summary>
    public string CollectedPlatform()
    {
        string platform = null;
        for (int i = 0; i < maxCabinets; i++)
        {
            if (collectedCabinets[i] != null)
            {
                platform = collectedCabinets[i].Platform;
                break;
            }
        }
        return platform;
    }

    /// <summary>
    /// True while at least one slot is empty, which is the same condition CollectCabinet needs in
    /// order to succeed.
    /// </summary>
    public bool CanCollectCabinet()
    {
        for (int i = 0; i < maxCabinets; i++)
        {
            if (collectedCabinets[i] == null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Puts the cabinet in the first empty slot; when all slots are full it returns false and
    /// changes nothing. It does not check whether toCollect is already held.
    /// </summary>
    public bool CollectCabinet(ICabinet toCollect, CabinetInfo cabinetInfo)
    {
        bool success = false;
        for (int i = 0; i < maxCabinets; i++)
        {
            if (collectedCabinets[i] == null)
            {
                collectedCabinets[i] = toCollect;
                success = true;
                break;
            }
        }
        if (success)
        {
            // Unity's bool conversion treats a missing or destroyed component as false, and then
            // the component is looked up from the GameObject named by the cabinet Id.
            if (!cabinetInfo)
            {
                cabinetInfo = GameObject.Find(toCollect.Id).GetComponent<CabinetInfo>();
            }
            cabinetInfo.Collected = true;
        }
        return success;
    }

    /// <summary>
    /// Empties the first slot whose Id matches, then looks up the GameObject by Id whether or not a
    /// slot matched, so that object must exist in the scene.
    /// </summary>
    public void DiscardCabinet(ICabinet toDiscard)
    {
        // find the reference to the cabinet
        for (int i = 0; i < maxCabinets; i++)
        {
            if (collectedCabinets[i] != null && collectedCabinets[i].Id == toDiscard.Id)
            {
                collectedCabinets[i] = null;
                break;
            }
        }
        // set the discarded status on the monobehaviour
        CabinetInfo cabinetInfo = GameObject.Find(toDiscard.Id).GetComponent<CabinetInfo>();
        cabinetInfo.Collected = false;
    }

    /// <summary>
    /// Clearing slot i inside the loop is fine, because DiscardCabinet empties the first matching
    /// slot and the earlier slots are already empty.
    /// </summary>
    public void ClearCollected()
    {
        for (int i = 0; i < maxCabinets; i++)
        {
            if (collectedCabinets[i] != null)
            {
                DiscardCabinet(collectedCabinets[i]);
            }
        }
    }

    /// <summary>
    /// Example: with the counter at 3 this returns new_cabinet_3 and leaves the counter at 4.
    /// </summary>
    private string GetNewCabinetId()
    {
        string id = String.Format("new_cabinet_{0}", newCabinetId++);
        return id;
    }

    /// <summary>
    /// Answers if we have collected enough cabinets to consolidate, at least two
    /// </summary>
    /// <returns></returns>
    public bool HaveEnoughCabinetsToConsolidate()
    {
        return GetNumberOfCollectedCabinets() > 1;
    }

    /// <summary>
    /// Walks the whole array and counts occupied slots, so gaps left by discards are skipped.
    /// </summary>
    public int GetNumberOfCollectedCabinets()
    {
        int count = 0;
        foreach (ICabinet c in collectedCabinets)
        {
            if (c != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Buys a cabinet from consolidateTemplate, asks the network model to merge the carried
    /// cabinets into it, then on success decommissions the originals, mounts the new cabinet and
    /// adds it to the network. On failure the cabinet's cost is refunded. The phase-end check runs
    /// whatever the result, and scoring and HUD flashes follow only on success.
    /// </summary>
    public Game.NetworkModel.ConsolidationResult ConsolidateCabinets()
    {
        // buy a new cabinet from the current template:
        // if it fails because of lack of budget fail
        var newCabinet = gameState.BusinessState.BuyCabinet(
            consolidateTemplate, 
            GetNewCabinetId(),
            "location",
            /* cost is now covered by the employee median cost */ 0d); 
        // A null cabinet means the purchase failed and nothing else has changed, so no rollback is
        // needed; GetNewCabinetId has already advanced, so that id number is skipped.
        if (newCabinet == null)
        {
            return Game.NetworkModel.ConsolidationResult.FailedBecauseInsufficientBudgetToBuyCabinet;
        }
        // first consolidate the cabinets in the model
        Game.NetworkModel.ConsolidationResult result = gameState.Network.ConsolidateCabinets(newCabinet, collectedCabinets);
        // if we succeed, decommission our cabinets and instantiate a new object representing the new cabinet
        if (result == Game.NetworkModel.ConsolidationResult.Success)
        {
            // decommission cabinets
            for (int i = 0; i < collectedCabinets.Length; i++)
            {
                // Walks the full array length rather than maxCabinets; the two are equal because
                // Awake sizes the array with maxCabinets.
                if (collectedCabinets[i] != null)
                {
                    GameObject go = GameObject.Find(collectedCabinets[i].Id);
                    if (go) // could have been end-of-range decommissioned already
                    {
                        DecomissionCabinet(go);
                    }
                    // The slot is cleared even when the object is already gone, so the carried
                    // array is empty after a successful consolidation.
                    collectedCabinets[i] = null;
                }
            }
            // add the new cabinet
            GameObject spawnObj = CabinetFactory.Instance.GetVacantMountPoint();
            CabinetFactory.Instance.InstantiateCabinetOnMount(newCabinet, spawnObj, serverRoom);
            // Added to the model only after a successful merge, so a failed attempt leaves the
            // network count unchanged.
            gameState.Network.AddCabinet(newCabinet);
        }
        else
        {
            // the new cabinet is not kept, so its price goes back to the budget
            gameState.BusinessState.BudgetLeft += newCabinet.Cost;
        }

        // Example: consolidating 6 carried cabinets into 1 takes a 55-cabinet network to 50, which
        // ends the phase; this check also runs after a failed consolidation.
        if (this.gameState.Network.Cabinets.Count <= 50)
        {
            this.EndPhase(true);
        }

        // calculate score
        if (result == Game.NetworkModel.ConsolidationResult.Success)
        {
            // The score is recomputed after the network change, so the progress message and the
            // flashed metrics show the merged state.
            CongratulationsMessage();
            CalculateScore();
            HUDScript hud = (HUDScript)GameObject.FindObjectOfType(typeof(HUDScript));
            hud.FlashButton(new string[] { "DCU", "CO2", "Budget", "Power", "TCO" });
        }
        return result;
    }

    /* skip to a round of the game:
     * create the game state from the network text asset of the given round,
     * then load that round using the LoadRound() method
     */
    public void SkipToRound(ServerRoomLevel skipTo)
    {
        // we no longer have current state, so we may create it from the current state text assets
        XmlDocument xmlNetworkState = new XmlDocument();
        // The catalogue is parsed fresh, and the GameState built below replaces the previous one
        // entirely.
        XmlDocument xmlCatalogue = new XmlDocument();
        xmlCatalogue.LoadXml(this.catalogueXml.text);
        // which network state to load for the given round
        switch (skipTo)
        {
            case ServerRoomLevel.Consolidation:
                {
                    xmlNetworkState.LoadXml(this.networkXml.text);
                    break;
                }
            case ServerRoomLevel.Virtualization:
                {
                    xmlNetworkState.LoadXml(this.virtualizationXml.text);
                    break;
                }
            case ServerRoomLevel.PrivateCloud:
                {
                    xmlNetworkState.LoadXml(this.cloudXml.text);
                    break;
                }

        }
        // For MissionBriefing or any other unlisted value the network document stays empty, so its
        // DocumentElement is null when passed here.
        this.gameState = new GameState(xmlNetworkState.DocumentElement, xmlCatalogue.DocumentElement, GetBudgetForRound(skipTo));
        this.LoadRound(skipTo);
    }

    /// <summary>
    /// Rebuilds the network from the saved file with a zero budget, because OnLevelWasLoaded resets
    /// the budget for the round after its scene loads. Setting useSavedData makes DelayedInitialize
    /// restore the position instead of starting fresh. The round id is read back with Enum.Parse
    /// from the name SaveGameData wrote with ToString.
    /// </summary>
    public override void LoadSavedGame()
    {
        XmlDocument networkSaveDoc = new XmlDocument();
        networkSaveDoc.Load(saveDataDir + networkSaveFile);
        XmlDocument xmlCatalogue = new XmlDocument();
        xmlCatalogue.LoadXml(this.catalogueXml.text);
        this.gameState = new GameState(networkSaveDoc.DocumentElement, xmlCatalogue.DocumentElement, 0);
        XmlElement roundElement = this.GetRoundElement();
        if (roundElement != null)
        {
            Debug.Log(roundElement.InnerXml);
            string roundTag = roundElement.Attributes["id"].Value;
            useSavedData = true;
            LoadRound((ServerRoomLevel)Enum.Parse(typeof(ServerRoomLevel), roundTag));
        }
        else
        {
            // With no round element nothing is loaded and the current scene stays as it is.
            Debug.LogError("ServerRoomLevel Element Not found");
        }
    }

    /// <summary>
    /// Loads the round file from disk on each call and returns its first child named round, or null
    /// when there is none.
    /// </summary>
    private XmlElement GetRoundElement()
    {
        XmlDocument roundDoc = new XmlDocument();
        roundDoc.Load(saveDataDir + roundSaveFile);
        XmlElement result = null;
        foreach (XmlElement element in roundDoc.DocumentElement.ChildNodes)
        {
            if (element.Name == "round")
            {
                result = element;
                break;
            }
        }
        return result;
    }
    #region Restore Round
    /// <summary>
    /// Resets useSavedData first, so later scene loads start fresh. Each value defaults to the
    /// player's current transform, so an attribute missing from the file leaves that component
    /// unchanged. It then loads the round-start snapshot, marks the round Running, shows the
    /// explore view, and starts the timer before pausing.
    /// </summary>
    private void RestoreRoundPosition()
    {
        Debug.Log("Restoring ServerRoomLevel Position");
        useSavedData = false;
        XmlElement roundElement = GetRoundElement();
        Debug.Log("Got opuirnd element");
        float x = 0;
        float y = 0;
        float z = 0;
        float qx = 0;
        float qy = 0;
        float qz = 0;
        float qw = 0;
        // <round time="909" player_position_x="299.8713" player_position_y="-1" player_position_z="240.9566" player_rotation_x="-0" player_rotation_y="-0.848088" player_rotation_z="0" player_rotation_w="0.5298512"></round>
        x = player.transform.position.x;
        y = player.transform.position.y;
        z = player.transform.position.z;
        qx = player.transform.rotation.x;
        qy = player.transform.rotation.y;
        qz = player.transform.rotation.z;
        qw = player.transform.rotation.w;

        // Attributes not matched below, such as id, are ignored.
        foreach (XmlAttribute attr in roundElement.Attributes)
        {
            switch (attr.Name)
            {
                case "player_position_x":
                    {
                        x = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_position_y":
                    {
                        y = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_position_z":
                    {
                        z = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_rotation_x":
                    {
                        qx = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_rotation_y":
                    {
                        qy = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_rotation_z":
                    {
                        qz = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "player_rotation_w":
                    {
                        qw = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
                case "time":
                    {
                        // Restores the elapsed time directly on the timer, so the round continues
                        // from its saved time.
                        timer.ElapsedTime = (float)CONVERT.ParseDouble(attr.Value);
                        break;
                    }
            }
        }

        Debug.Log("about to set player scanPosition");
        player.transform.position = new Vector3(x, y, z);
        // The four components are assigned raw, so they must form a unit quaternion, which holds
        // for values written from a transform rotation.
        player.transform.rotation = new Quaternion(qx, qy, qz, qw);

        // load our round save state
        Debug.Log("about to load restart level state");
        this.beginLevelGameState = new XmlDocument();
        // Needed so that RestartRound and the next SaveGameData have a snapshot after a restore,
        // since the fresh-round branch of DelayedInitialize is skipped.
        this.beginLevelGameState.Load(saveDataDir + roundStartNetworkSaveFile);

        Debug.Log("changing game phase");
        // Set directly to Running, skipping the Setup phase a fresh round enters, because the save
        // was made during play.
        this.roundPhase = RoundPhase.Running;
        Debug.Log("changing game view");

        GUIManager.Instance.ChangeView(GameView.ExploreView);
        Debug.Log("pausing game");
        // the timer runs from its saved time, so the pause that follows has a running timer to stop
        timer.StateMachine.ChangeState(new TimerRunningState());
        Pause();
    }
    #endregion
    /// <summary>
    /// Writes the network under a network root element, then writes a mission document whose round
    /// child holds the round id and, outside the briefing, the time and player pose. The directory
    /// is created before the first write, and the round file is written last.
    /// </summary>
    protected override void SaveGameData()
    {
        XmlDocument saveDoc = new XmlDocument();
        XmlElement networkSaveElement = saveDoc.CreateElement("network");
        saveDoc.AppendChild(networkSaveElement);
        gameState.Network.InsertAsXml(networkSaveElement);
        Debug.Log("Directory " + saveDataDir);
        // write to file
        if (!Directory.Exists(saveDataDir))
        {
            Debug.Log("Creating Directory");
            Directory.CreateDirectory(saveDataDir);
        }
        saveDoc.Save(saveDataDir + networkSaveFile);

        // write current round + elapsed time to file
        XmlDocument roundSaveDoc = new XmlDocument();
        XmlElement missionElement = roundSaveDoc.CreateElement("mission");
        roundSaveDoc.AppendChild(missionElement);
        XmlElement ele = roundSaveDoc.CreateElement("round");
        missionElement.AppendChild(ele);

        // attach round
        ele.SetAttribute("id", this.round.ToString());
        // A briefing save records only the round id and removes any round-start file, so
        // HaveSaveData then reports no save.
        if (!IsBriefing())
        {
            // attach time
            ele.SetAttribute("time", this.timer.ElapsedTime.ToString());
            // attach position
            ele.SetAttribute("player_position_x", player.transform.position.x.ToString());
            ele.SetAttribute("player_position_y", player.transform.position.y.ToString());
            ele.SetAttribute("player_position_z", player.transform.position.z.ToString());
            // attach rotation
            ele.SetAttribute("player_rotation_x", player.transform.rotation.x.ToString());
            ele.SetAttribute("player_rotation_y", player.transform.rotation.y.ToString());
            ele.SetAttribute("player_rotation_z", player.transform.rotation.z.ToString());
            ele.SetAttribute("player_rotation_w", player.transform.rotation.w.ToString());

            // this is hacky, i know
            this.beginLevelGameState.Save(saveDataDir + roundStartNetworkSaveFile);
        }
        else
        {
            // File.Delete does nothing when the file is absent, so repeated saves during the
            // briefing are harmless.
            File.Delete(saveDataDir + roundStartNetworkSaveFile);
        }
        roundSaveDoc.Save(saveDataDir + roundSaveFile);
    }

    /// <summary>
    /// Per-frame update
    /// </summary>
    protected override void Update()
    {
        if (paused)
        {
        }

        base.Update();
    }

    /// <summary>
    /// In the private-cloud round the DemandProfiles singleton is paused first, and then the base
    /// pause runs.
    /// </summary>
    public override void Pause()
    {
        if (round == ServerRoomLevel.PrivateCloud)
        {
            DemandProfiles.Instance.Pause();
        }
        base.Pause();
    }

    /// <summary>
    /// Globals for each round...
    /// </summary>
    /// <returns></returns>
    public double GetBudgetForRound(ServerRoomLevel round)
    {
        switch (round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    return 2.5e6;
                }
            case ServerRoomLevel.Virtualization:
                {
                    return 0; // no buying in this round
                }
            case ServerRoomLevel.PrivateCloud:
                {
                    return 405000;
                }
        }
        return 0;
    }
    /// <summary>
    /// Load a round:
    /// set the current round and load its scene
    /// </summary>
    /// <param name="load">The round to be loaded</param>
    public void LoadRound(ServerRoomLevel load)
    {
        if (!IsBriefing())
        {
            GUIManager.Instance.ChangeView(GameView.Loading);
        }
        this.round = load;
        
        paused = false;
        StartCoroutine(LoadLevel(this.roundLevelNames[load]));
    }

    /// <summary>
    /// Moves to the next enum value through NextLevel and loads it.
    /// </summary>
    public override void LoadNextLevel()
    {
        Debug.Log("load next level");
        this.LoadRound(this.NextLevel());
    }

    /// <summary>
    /// Replays the current round from the snapshot taken at its start, using the round's budget;
    /// the round value is unchanged and the same scene is loaded again.
    /// </summary>
    public void RestartRound()
    {
        XmlDocument xmlCatalogue = new XmlDocument();
        xmlCatalogue.LoadXml(this.catalogueXml.text);
        paused = false;
        this.gameState = new GameState(this.beginLevelGameState.DocumentElement,
            xmlCatalogue.DocumentElement, GetBudgetForRound(round));
        StartCoroutine(LoadLevel(this.roundLevelNames[round]));
    }

    /// <summary>
    /// Virtualize Apps: create a new VirtualizedCabinet, add Apps to it, replacing their 
    /// old Cabinet if their is
    /// </summary>
    /// <param name="appCapacity"></param>
    /// <param name="apps"></param>
    public void VirtualizeApps(int appCapacity, params App[] apps)
    {
        // get a list of all the cabinets involved
        ICabinet[] affectedCabinets = new ICabinet[apps.Length];
        // The original cabinets are captured before the move, so they can still be checked for
        // emptiness afterwards.
        for (int i = 0; i < apps.Length; i++)
            affectedCabinets[i] = apps[i].Cabinet;

        // create a new VirtualizedCabinet, from the template
        newVirtualizedCabinetId++;
        // Named "New Cabinet " plus the counter; the cast below requires the template to produce a
        // VirtualisedCabinet.
        ICabinet vCabinet = virtualizeTemplate.Instantiate("New Cabinet " +
            newVirtualizedCabinetId, "location", /* covered by employee median cost*/ 0d, 
            gameState.Network, gameState.CabinetTemplates);
        ((VirtualisedCabinet)vCabinet).AppCapacity = appCapacity;
        // this will move our apps to their new Cabinet
        gameState.Network.VirtualizeApps(vCabinet, apps);
        // Added to the network before scoring, so CalculateScore sees the new cabinet alongside
        // the removals.
        gameState.Network.AddCabinet(vCabinet);

        // MARK ICABINET DECOMISSIONED!
        // decomission any empty cabinets: assumes same physical look for each (not necessarily true)
        bool cabinetDecommisioned = false;
        // A cabinet shared by several apps appears once per app in this array.
        foreach (ICabinet c in affectedCabinets)
        {
            if (c.Apps.Count < 1)
            {
                GameObject go = GameObject.Find(c.Id);
                if (go) // could have been end-of-range decommissioned already
                {
                    this.DecomissionCabinet(go);
                    cabinetDecommisioned = true;
                }
            }
        }
        // Scoring and the flashes follow only a physical removal, so virtualising into a cabinet
        // that still holds other apps leaves the score unchanged.
        if (cabinetDecommisioned)
        {
            CongratulationsMessage();
            CalculateScore();
            HUDScript hud = (HUDScript)GameObject.FindObjectOfType(typeof(HUDScript));
            hud.FlashButton(new string[] { "DCU", "CO2", "Power", "TCO" });
        }

        // physically instantiate the mesh and put in group
        GameObject spawnPoint = CabinetFactory.Instance.GetVacantMountPoint();
        // Location is set from the mount point's name before the cabinet is instantiated on it.
        vCabinet.Location = spawnPoint.name;
        CabinetFactory.Instance.InstantiateCabinetOnMount(vCabinet, spawnPoint, serverRoom);
        // Example: a 21-cabinet network that loses two emptied cabinets and gains one virtualised
        // cabinet ends at 20, which ends the phase.
        if (this.gameState.Network.Cabinets.Count <= 20)
        {
            this.EndPhase(true);
        }
    }

    private void CongratulationsMessage()
    {
        // Example: a UtilisationFraction of 0.42 is shown as 42 at the end of the message.
        GUIManager.Instance.ProgressMessage = "Congratulations! You have reduced the number of Operational Cabinets to " + (this.gameState.Network.UtilisationFraction*100).ToString();
    }
    /// <summary>
    /// Remove a Cabinet from the level
    ///  - remove from the Network Model
    ///  - free up the mount point
    ///  - destory the object in the game (if there is one)
    /// </summary>
    /// <param name="toDecomission">Physical instance of the cabinet (reference to monobehaviour scanPosition)</param>
    /// 
    public void DecomissionCabinet(GameObject toDecomission)
    {
        CabinetInfo ci = toDecomission.GetComponent<CabinetInfo>();
        gameState.Network.RemoveCabinet(ci.Cabinet);
        CabinetFactory.Instance.FreeMountPoint(ci.MountPoint.gameObject);
        GameObject.Destroy(toDecomission);
    }

    /// <summary>
    /// Handle End of Phase Callback
    /// </summary>
    /// <param name="completed"></param>
    public override void EndPhase(bool completed)
    {
        // roundPhase still holds the phase just completed; the round-specific steps run before
        // base.EndPhase moves to the next phase.
        switch (roundPhase)
        {
            // phase just completed
            case RoundPhase.Setup:
                {
                    if (this.round == ServerRoomLevel.PrivateCloud)
                    {
                        HUDScript hud = (HUDScript)GameObject.FindObjectOfType(typeof(HUDScript));
                        hud.FlashButton(new string[] { "Laptop" });
                    }
                    break;
                }
            case RoundPhase.Running:
                {
                    // clean up any carried cabinets
                    if (this.round == ServerRoomLevel.Consolidation)
                    {
                        // Returns every carried cabinet to the uncollected state, so none stays
                        // marked Collected after the round's play ends.
                        ClearCollected();
                    }
                    break;
                }
        }
        base.EndPhase(completed);
    }
    /// <summary>
    /// In Consolidation it waits one frame before marking the round Running, enabling player
    /// movement and showing the explore view.
    /// </summary>
    protected override System.Collections.IEnumerator EnterRunningPhase()
    {
        Debug.Log("ServerRoomMissionStatus EnterRunningPhase");
        if (this.round == ServerRoomLevel.Consolidation)
        {
            yield return 0;
        }
        this.roundPhase = RoundPhase.Running;
        this.player.SendMessage("EnableMovement");
        GUIManager.Instance.ChangeView(GameView.ExploreView);
    }

    public override void TweetLevelComplete()
    {
        // Posts only when both stored credentials are non-empty, with a completion message chosen
        // by the current round.
        if (!String.IsNullOrEmpty(ApplicationSettings.TwitterUserName)
            && !String.IsNullOrEmpty(ApplicationSettings.TwitterPassword))
        {
            Twitter twitter = (Twitter)GameObject.FindObjectOfType(typeof(Twitter));
            string message = "";
            switch (this.round)
            {
                case ServerRoomLevel.Consolidation:
                    {

                        message = String.Format(
                            "#ActionableHeroes {0} has completed Level 1 (Server Consolidation) of the Cloud Computing Mission",
                            ApplicationSettings.TwitterUserName);
                        break;
                    }
                case ServerRoomLevel.Virtualization:
                    {
                        message = String.Format(
                            "#ActionableHeroes {0} has completed Level 2 (Server Virtualization) of the Cloud Computing Mission",
                            ApplicationSettings.TwitterUserName);
                        break;
                    }
                case ServerRoomLevel.PrivateCloud:
                    {
                        message = String.Format(
                            "#ActionableHeroes {0} has completed Level 3 (Demand Management) of the Cloud Computing Mission",
                            ApplicationSettings.TwitterUserName);
                        break;
                    }
            }
            twitter.Tweet(ApplicationSettings.TwitterUserName, ApplicationSettings.TwitterPassword, message);
        }
    }

    /// <summary>
    /// sfsRoom is set before base.Awake runs; only the instance registered as
    /// MissionStatus.instance builds the game state, so other instances do nothing further here.
    /// </summary>
    protected override void Awake()
    {
        sfsRoom = "DataCenter";
        base.Awake();// deals with being a singleton and setting the player :)

        /* singletons initialized in awake() as per Unity good practice,
            * hardware stuff in start cause scripts arent guaranteed to be on same physical hardware
            */

        // only one instance should set up our game and player
        if (this == MissionStatus.instance)
        {
            XmlDocument xmlNetworkState = new XmlDocument();
            xmlNetworkState.LoadXml(networkXml.text);
            XmlDocument xmlCatalogue = new XmlDocument();
            xmlCatalogue.LoadXml(this.catalogueXml.text);

            // initialise game state
            gameState = new GameState(xmlNetworkState.DocumentElement,
                xmlCatalogue.DocumentElement, this.GetBudgetForRound(round));
            Debug.Log("Number of cabinets " + gameState.Network.Cabinets.Count);

            // Sized by maxCabinets; every collection method indexes it up to maxCabinets.
            collectedCabinets = new ICabinet[maxCabinets];

            // save the initial Power and TCO
            this.initialTCO = (float)gameState.Network.TCO;
            this.initialPower = (float)gameState.Network.PowerConsumption;

            // our templates for consolidation and virtualisation rounds
            consolidateTemplate = gameState.CabinetTemplates.GetTemplateById(this.consolidateTemplateId);
            virtualizeTemplate = gameState.CabinetTemplates.GetTemplateById(this.virtualizeTemplateId);
            if (consolidateTemplate == null || virtualizeTemplate == null)
            {
                Debug.LogError("Missing Cabinet Templates");
            }

            newCabinetId = 0;

            // a new play of the mission starts with no level results
            if (DataCenterLevelResults.Instance)
            {
                DataCenterLevelResults.Instance.Clear();
            }

            // mapping rounds => scenes
            roundLevelNames[ServerRoomLevel.Consolidation] = "ServerRoom";
            roundLevelNames[ServerRoomLevel.Virtualization] = "ServerRoomPhase2";
            roundLevelNames[ServerRoomLevel.PrivateCloud] = "CloudRound";
            // The briefing uses its own scene, so LoadRound(MissionBriefing) needs this entry like
            // any other round.
            roundLevelNames[ServerRoomLevel.MissionBriefing] = "ConsolidationBriefing";
        }

    }

    /// <summary>
    /// Unity sends this on each scene load; only the singleton reacts, and outside the briefing it
    /// overwrites the budget with the round's value, replacing the 0 that LoadSavedGame passes.
    /// </summary>
    void OnLevelWasLoaded()
    {
        if (MissionStatus.instance && MissionStatus.instance == this)
        {
            if (!IsBriefing())
            {
                this.gameState.BusinessState.BudgetLeft = GetBudgetForRound(round);
            }
            Initialize();
        }
    }

    // this is where the new level actually happens
    protected override void Initialize()
    {
        base.Initialize();
        if (!IsBriefing())
        {
            Debug.Log("initialise serverroom");
            serverRoom = GameObject.Find("TheServerRoom").transform;
            if (!serverRoom)
            {
                Debug.LogError("No Server Room Found");
            }
        }
        if (round == ServerRoomLevel.PrivateCloud)
        {
            demandProfiles = (DemandProfiles)GameObject.FindObjectOfType(typeof(DemandProfiles));
        }
        levelScore = 0;
        StartCoroutine(DelayedInitialize());
    }

    /// <summary>
    /// Waits for the end of the first frame, then either restores a saved round or sets up a fresh
    /// one: Setup phase, a network snapshot for RestartRound, and the pre-begin view in
    /// Consolidation or the begin view otherwise. In the briefing it plays the briefing once and
    /// offers the saved game if HaveSaveData finds one.
    /// </summary>
    private IEnumerator DelayedInitialize()
    {
        yield return new WaitForEndOfFrame();
        if (useSavedData)
        {
            this.RestoreRoundPosition();
        }
        else
        {
            if (!IsBriefing())
            {
                this.roundPhase = RoundPhase.Setup;
                // save our current state in an xml document, which we may reload when the round restarts
                this.beginLevelGameState = new XmlDocument();
                XmlElement networkSaveElement = this.beginLevelGameState.CreateElement("network");
                this.beginLevelGameState.AppendChild(networkSaveElement);
                this.gameState.InsertNetworkAsXml(networkSaveElement);
                if (round == ServerRoomLevel.Consolidation)
                {
                    GUIManager.Instance.ChangeView(GameView.PreBeginRound);
                }
                else
                {
                    GUIManager.Instance.ChangeView(GameView.BeginRound);
                }
            }
            else if (!briefingGUI)
            {
                // the briefing note types the round's briefing once, first offering any saved game
                briefingGUI = (MissionBriefingGUI)FindObjectOfType(typeof(MissionBriefingGUI));
                briefingGUI.BriefingText = consolidationBriefing.text;
                briefingGUI.PlayBriefing(HaveSaveData());
            }
        }
    }

    /// <summary>
    /// Answer if there is data saved for the Server Room
    /// </summary>
    /// <returns></returns>
    protected override bool HaveSaveData()
    {
        // All three files are required. A save made during the briefing leaves no round-start
        // file, so it is treated as having no save.
        if (File.Exists(saveDataDir + networkSaveFile)
            && File.Exists(saveDataDir + roundSaveFile)
            // if we don't have a beginlevel as well assume they're in the FirstLevelBriefing
            && File.Exists(saveDataDir + roundStartNetworkSaveFile))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Virtualization hides only Budget, whose round budget is 0; the private-cloud round hides
    /// TCO, Power, CO2 and DCU; every other round and metric is shown.
    /// </summary>
    public bool ShowMetric(ServerRoomMetric metric)
    {
        bool show = true;
        switch (round)
        {
            case ServerRoomLevel.Virtualization:
                {
                    if (metric == ServerRoomMetric.Budget)
                    {
                        show = false;
                    }
                    break;
                }
            case ServerRoomLevel.PrivateCloud:
                {
                    switch (metric)
                    {
                        case ServerRoomMetric.TCO:
                        case ServerRoomMetric.Power:
                        case ServerRoomMetric.CO2:
                        case ServerRoomMetric.DCU:
                            {
                                show = false;
                                break;
                            }
                    }
                    break;
                }
        }
        return show;
    }

    /// <summary>
    /// Averages three component scores into a 0 to 100 level score, rounding up. Example for
    /// Consolidation: TCO 0.5, power 0.8 and DCU 0.6 give 1.9 / 3 * 100 = 63.3, which rounds up to
    /// 64. The power component is not clamped, so it can fall below 0 or rise above 1, and only the
    /// final clamp bounds the result.
    /// </summary>
    public void CalculateScore()
    {
        float tcoScore = 0.0f;
        float powerScore = 0.0f;
        float dcuScore = 0.0f;
        switch (this.round)
        {
            case ServerRoomLevel.Consolidation:
                {
                    tcoScore = Mathf.Clamp01((this.initialTCO - (float)this.gameState.Network.TCO) / this.TargetTCO());
                    powerScore = (this.initialPower - (float)this.gameState.Network.PowerConsumption) / (this.initialPower - this.TargetPower());
                    // Example: a utilisation of 0.6 against the 52 percent target gives (1 - 0.6)
                    // / (1 - 0.52) = 0.833.
                    dcuScore = Mathf.Clamp01((1 - (float)this.gameState.Network.UtilisationFraction) / (1f - this.TargetDCU() / 100));
                    this.levelScore = Mathf.Clamp(Mathf.CeilToInt((tcoScore + powerScore + dcuScore) / 3 * 100), 0, 100);
                    break;
                }
            case ServerRoomLevel.Virtualization:
                {
                    // Each Virtualization component stays at 0 unless its gate comparison against
                    // the Consolidation target passes, while the denominators use the
                    // Virtualization targets.
                    if (this.initialTCO - (float)this.gameState.Network.TCO <= TargetTCO(ServerRoomLevel.Consolidation))
                    {
                        tcoScore = Mathf.Clamp01((this.initialTCO - (float)this.gameState.Network.TCO) / this.TargetTCO());
                    }
                    if (this.gameState.Network.PowerConsumption <= this.TargetPower(ServerRoomLevel.Consolidation))
                    {
                        powerScore = (this.initialPower - (float)this.gameState.Network.PowerConsumption) / (this.initialPower - this.TargetPower());
                    }
                    // UtilisationFraction is a 0..1 fraction and TargetDCU a percentage, hence the
                    // division by 100.
                    if (this.gameState.Network.UtilisationFraction <= this.TargetDCU(ServerRoomLevel.Consolidation) / 100)
                    {
                        dcuScore = Mathf.Clamp01((1 - (float)this.gameState.Network.UtilisationFraction) / (1f - this.TargetDCU() / 100));
                    }
                    this.levelScore = Mathf.Clamp(Mathf.CeilToInt((tcoScore + powerScore + dcuScore) / 3 * 100), 0, 100);
                    break;
                }
            case ServerRoomLevel.PrivateCloud:
                {
                    // The metric-named variables are reused here: tcoScore is revenue over optimal
                    // revenue, dcuScore is deployed over optimal deployed, and powerScore is an
                    // overspend penalty in points.
                    tcoScore = Mathf.Clamp01((float)(this.demandProfiles.Revenue / this.demandProfiles.OptimalRevenue));
                    Debug.Log(String.Format("rev: {0}, optimal {1}", demandProfiles.Revenue, demandProfiles.OptimalRevenue));
                    dcuScore = Mathf.Clamp01((float)demandProfiles.Deployed / (float)demandProfiles.OptimalDeployed);
                    Debug.Log(String.Format("deployed: {0}, optimal {1} val: {2}", demandProfiles.Deployed, demandProfiles.OptimalDeployed,
                        ((float)demandProfiles.Deployed / (float)demandProfiles.OptimalDeployed)));
                    if (demandProfiles.TotalSpend > demandProfiles.OptimalSpend)
                    {
                        // Example: a spend of 110 against an optimal spend of 100 gives a penalty
                        // of 10 points; spending at or below optimal leaves it at 0.
                        powerScore = (((float)demandProfiles.TotalSpend / demandProfiles.OptimalSpend) * 100) - 100;
                    }
                    Debug.Log(String.Format("rev score: {0}, service score {1}, penalty {2}", tcoScore, dcuScore, powerScore));
                    // Example: a revenue ratio of 0.9 and a deployed ratio of 0.7 average to 80,
                    // and a 10-point penalty leaves 70, which is then clamped to 0..100.
                    this.levelScore = Mathf.Clamp(Mathf.CeilToInt(((tcoScore + dcuScore) / 2) * 100 - powerScore), 0, 100);
                    break;
                }
        }
    }
} // class
