/*
 * Sets up a service-and-policy analysis view and keeps its EQ lines, indicators, chart and target
 * lozenges in step with the chosen service and policy. Start waits awakeDelay seconds, collects
 * every StorageStats, switches the left screen to pre-policy mode, toggles the configured objects
 * and shows the service prompt. ServiceSelectButton reaches SelectService through
 * SendMessageUpwards; the first call also reveals the policy controls, and each call reapplies
 * that service's stored policy through SelectOption. SelectOption needs Start to have finished its
 * delay, because storageStats is null until then.
 */
using UnityEngine;
using System;
using System.Collections;

public class ServiceAnalysis : MonoBehaviour {

    public GameObject[] deactivateOnAwake;
    public GameObject[] activateOnAwake;

    public OptionButton[] optionButtons;

    public ServiceStorageOptions[] serviceOptions;
    public GameObject serviceSelectText;

    public Texture2D[] graphOverlays;

    public EQLine primaryEQ, secondaryEQ, archiveEQ;

    private StorageStats[] storageStats;

    public BarChart barChart;

    /// <summary>
    /// Seconds Start waits before doing any setup.
    /// </summary>
    private float awakeDelay = 5;

    public ServiceSelectButton[] serviceButtons;

    /// <summary>
    /// Indexed by (int)PolicyNumber, so it needs a non-null entry for every policy value that can
    /// be selected.
    /// </summary>
    public GameObject[] policyOnIndicators = new GameObject[5];

    /// <summary>
    /// Used as the key for every options lookup, so it must match an id in serviceOptions.
    /// </summary>
    private string currentService = "ServiceA";

    private Color selectedColor = Color.red;
    private Color notSelectedColor = Color.white;

    public GameObject regulatoryTargetLozenge, financeTargetLozenge, businessTargetLozenge;
    public GameObject targetsText;

    public Color targetHitColor, targetMissedColor;


    IEnumerator Start() 
    {
        UnityEngine.Debug.Log("Service Analysis Start");
        yield return new WaitForSeconds(awakeDelay);
        // Gathered once after the delay, so SelectOption refreshes only the StorageStats found at
        // this point.
        storageStats = (StorageStats[]) StorageStats.FindObjectsOfType(typeof(StorageStats));

        StorageScreenManager.Instance.ChangeScreenMode(StorageScreenMode.LeftScreenPrePolicySelction, StorageScreen.LeftScreen);

        foreach (GameObject obj in deactivateOnAwake)
        {
            if (obj)
                obj.active = false;
        }

        foreach (GameObject obj in activateOnAwake)
        {
            if (obj)
                obj.active = true;
        }

        // Runs after both loops, so the prompt is shown even if it also appears in
        // deactivateOnAwake.
        serviceSelectText.active = true;
    }


    public void SelectService(string serviceId)
    {
        // The prompt doubles as a first-time flag: once it is destroyed this check fails, so the
        // controls below are revealed only on the first selection.
        if (serviceSelectText)
        {
            Destroy(serviceSelectText);
            StorageScreenManager.Instance.ChangeScreenMode(StorageScreenMode.LeftScreenPolicySelection, StorageScreen.LeftScreen);
            foreach (OptionButton optionButton in optionButtons)
                optionButton.gameObject.active = true;

            primaryEQ.gameObject.SetActiveRecursively(true);
            secondaryEQ.gameObject.SetActiveRecursively(true);
            archiveEQ.gameObject.SetActiveRecursively(true);

            regulatoryTargetLozenge.active = true;
            businessTargetLozenge.active = true;
            financeTargetLozenge.active = true;

            targetsText.SetActiveRecursively(true);
        }

        // Buttons are matched by GameObject name, which is also what ServiceSelectButton sends, so
        // button names must equal the service ids.
        foreach (ServiceSelectButton button in serviceButtons)
        {
            if (button.name == serviceId)
            {
                button.renderer.material.color = Color.red;
            }
            else
            {
                button.renderer.material.color = Color.white;
            }
        }

        // GetStorageOptionsById returns null for an unknown id, so serviceId must match a
        // configured entry or the next call throws.
        currentService = serviceId;
        //If storage options already exist for current service - i.e. you came from graph view then select those options
        SelectOption(GetStorageOptionsById(currentService).currentPolicy);
    }

    /// <summary>
    /// Stores the policy on the current service's options, so returning to that service restores
    /// it, then drives every dependent display from the matching option.
    /// </summary>
    public void SelectOption(PolicyNumber policyNumber)
    {
        if (currentService != null)
        {
            ServiceStorageOptions storageOptions = GetStorageOptionsById(currentService);
            storageOptions.currentPolicy = policyNumber;
            // An unmatched policy yields a zeroed default option, which sets all three EQ lines to
            // 0.
            ServiceOption option = storageOptions.GetOptionById(policyNumber);
            primaryEQ.SetEQ(option.primary);
            secondaryEQ.SetEQ(option.secondary);
            archiveEQ.SetEQ(option.archive);

            SetPolicyOnIndicator(policyNumber);

            SetBarChart();

            // A float range includes both ends, so this is a value in [-0.2, 0.2], almost always
            // non-zero, which switches StorageManager onto its adjusted predictions.
            StorageManager.Instance.PrimaryGrowthAdjustment = UnityEngine.Random.Range(-0.2f, 0.2f);

            foreach (StorageStats stats in  storageStats)
            {
                stats.SetStats();
            }

            SetTargetLozenges(true, false, true);
        }
    }

    /// <summary>
    /// Each lozenge is coloured independently: Random.Range(-50, 50) returns -50 to 49, and only 1
    /// to 49 count as a hit, so each has a 49 in 100 chance of targetHitColor.
    /// </summary>
    private void SetTargetLozenges(bool regulatoryOk, bool financeOk, bool businessOk)
    {
        if (UnityEngine.Random.Range(-50, 50) > 0)
        {
            regulatoryTargetLozenge.renderer.material.color = targetHitColor;
        }
        else
        {
            regulatoryTargetLozenge.renderer.material.color = targetMissedColor;
        }

        if (UnityEngine.Random.Range(-50, 50) > 0)
        {
            businessTargetLozenge.renderer.material.color = targetHitColor;
        }
        else
        {
            businessTargetLozenge.renderer.material.color = targetMissedColor;
        }

        if (UnityEngine.Random.Range(-50, 50) > 0)
        {
            financeTargetLozenge.renderer.material.color = targetHitColor;
        }
        else
        {
            financeTargetLozenge.renderer.material.color = targetMissedColor;
        }
    }

    /// <summary>
    /// Linear scan with no early exit, so with duplicate ids the last one wins, and an unknown id
    /// returns null.
    /// </summary>
    private ServiceStorageOptions GetStorageOptionsById(string serviceId)
    {
        ServiceStorageOptions match = null;
        foreach (ServiceStorageOptions serviceOption in serviceOptions)
        {
            if (serviceOption.id == serviceId)
            {
                match = serviceOption;
            }
        }
        return match;
    }

    /// <summary>
    /// Switches every indicator off, then switches on only the one at the policy's index; a policy
    /// value at or beyond the array length throws.
    /// </summary>
    private void SetPolicyOnIndicator(PolicyNumber policyNumber)
    {
        foreach (GameObject policyOnIndicator in policyOnIndicators) {
            policyOnIndicator.active = false;
        }

        policyOnIndicators[(int)policyNumber].active = true;

    }


    /// <summary>
    /// Applies the first texture whose name equals overlayId and leaves the current texture
    /// unchanged when none matches.
    /// </summary>
    private void SetOverlay(GameObject overlay, string overlayId)
    {
        foreach (Texture2D texture in graphOverlays)
        {
            if (texture.name == overlayId) { 
                overlay.renderer.material.mainTexture = texture;
                break;
            }
        }
    
    }

    /// <summary>
    /// Fills the chart with four independent random values, each between 0 and 1.
    /// </summary>
    private void SetBarChart()
    {
        UnityEngine.Debug.Log("SetBarChart");
        barChart.SetValues(new float[] {UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f),
            UnityEngine.Random.Range(0, 1f), UnityEngine.Random.Range(0, 1f)});  
    }
}
