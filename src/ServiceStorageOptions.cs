/*
 * Holds one service's data: its id, the policy last chosen for it and one option per policy.
 * ServiceAnalysis finds an entry by id and reads the EQ levels through GetOptionById.
 */
using UnityEngine;

[System.Serializable]
public class ServiceStorageOptions{

    public string id;
    /// <summary>
    /// Starts as the enum's zero value until a policy is chosen.
    /// </summary>
    public PolicyNumber currentPolicy = new PolicyNumber();
    public ServiceOption[] options;

    public ServiceOption GetOptionById(PolicyNumber policyNumber)
    {
        // Starts as a zeroed default, so an unmatched policy returns zero levels and null overlay
        // names; with duplicate policy numbers the last match wins.
        ServiceOption match = new ServiceOption();

        UnityEngine.Debug.Log(options.Length);

        foreach (ServiceOption option in options)
        {
            if (option.policyNumber == policyNumber)
            {
                match = option;
            }
        }
        return match;
    }
}

[System.Serializable]
public struct ServiceOption
{
    public PolicyNumber policyNumber;

    public int primary;
    public int secondary;
    public int archive;

    public string costsOverlay;
    public string impactOverlay;

    public bool compliant;

    public ServiceOption(PolicyNumber policyNumber, int primary, int secondary, int archive, string costsOverlay, string impactOverlay, bool compliant)
    {
        this.policyNumber = policyNumber;
        this.primary = primary;
        this.secondary = secondary;
        this.archive = archive;
        this.costsOverlay = costsOverlay;
        this.impactOverlay = impactOverlay;
        this.compliant = compliant;
    }
}
