/*
 * Singleton that parses storageXml into a Business at Awake and hands it to the scene's
 * BusinessServiceSelector. It answers capacity and cost queries, switching to the adjusted
 * Business predictions when a growth adjustment that ServiceAnalysis sets through the write-only
 * properties is non-zero.
 */
using UnityEngine;

using StorageGame;

using System.Xml;


public class StorageManager : MonoBehaviour {

    public TextAsset storageXml;

    static StorageManager instance;

    public static StorageManager Instance
    {
        get
        {
            return instance;
        }
    }

    //Growth for each storage 
   double primaryGrowthAdjustment = 0.0;
   double secondaryGrowthAdjustment = 0.0;

    public double PrimaryGrowthAdjustment
    {
        set
        {
            primaryGrowthAdjustment = value;
        }
    }

    public double SecondaryGrowthAdjustment
    {
        set
        {
            secondaryGrowthAdjustment = value;
        }
    }

	Business business;

    void Awake()
    {
        // A later instance destroys its own GameObject and skips loading, so only the first one
        // owns the data.
        if (instance && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        if (!instance) {
            instance = this;
        }

        XmlDocument storageDocument = new XmlDocument();
        storageDocument.LoadXml(storageXml.text);

        // Requires a BusinessServiceSelector in the scene; if none is found, the assignment on the
        // next line throws.
        business = new Business(storageDocument.DocumentElement);
        ((BusinessServiceSelector)FindObjectOfType(typeof(BusinessServiceSelector))).Business = business;

    }

    /// <summary>
    /// Secondary capacity uses secondaryGrowthAdjustment; without an adjustment a type uses the base
    /// prediction.
    /// </summary>
    public int GetCapacityForYear(StorageType type, int year)
    {
        // The double prediction is truncated toward zero by the int cast.
        if (type == StorageType.Primary && primaryGrowthAdjustment != 0.0)
        {
            return (int)business.GetPredictedCapacityForYear(type, year, primaryGrowthAdjustment);
        }
        else if (type == StorageType.Secondary && secondaryGrowthAdjustment != 0.0)
        {
            return (int)business.GetPredictedCapacityForYear(type, year, secondaryGrowthAdjustment);
        }
        else
        {
            return (int)business.GetPredictedCapacityForYear(type, year);
        }
    }

    public int GetPredictedCostForYear(int year)
    {
        double cost = 0.0;
        // Sums the yearly costs of years 1 through year, so year 0 or less returns 0.
        for (int i = 1; i <= year; i++)
        {
            if (secondaryGrowthAdjustment != 0 || primaryGrowthAdjustment != 0)
            {
                Debug.Log("Using alt Growth");
                // Adjustments are offsets from 0.5, e.g. a primary adjustment of 0.1 with no
                // secondary passes 0.6 and 0.5.
                cost += business.GetPredictedCostForYear(i, 0.5 + primaryGrowthAdjustment, 0.5 + secondaryGrowthAdjustment);
            }
            else {
                cost += business.GetPredictedCostForYear(i);
            }
            Debug.Log(string.Format("Year {0} Cost ${1}", i, cost));
        }

        // Returned in whole millions, truncated, e.g. a total of 2,750,000 returns 2.
        return (int)(cost / 1000000);
    }
}
