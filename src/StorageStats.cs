/*
 * Colours a storage display in Awake: the matching lights of two rows from one palette, the
 * object's own renderer if it has one, and two grids. Start then reads the configured year's
 * primary and secondary capacity and predicted cost from the StorageManager singleton.
 */
using UnityEngine;

public class StorageStats : MonoBehaviour 
{
	public Color borderColor;
	
	public GameObject primaryGrid;
	public Color primaryGridColor;
	public GameObject secondaryGrid;
	public Color secondaryGridColor;
	
	public GameObject[] primaryStorageLights;
	public GameObject[] secondaryStorageLights;
	public Color[] storageLightColors;
	
	public int year;
	private int primary;
	private int secondary;
	private int tcos;
	
	void Awake()
	{
		// set up storage lights
		if(primaryStorageLights.Length != storageLightColors.Length || secondaryStorageLights.Length != storageLightColors.Length)
		{
			Debug.LogError("Storage Lights Length does not match");
		}
		
		// Colours only the lights that both light arrays and the colour array hold, even if the
		// length check logs.
		for (int i = 0; i < storageLightColors.Length && i < primaryStorageLights.Length && i < secondaryStorageLights.Length; i++)
		{
			primaryStorageLights[i].renderer.material.color = storageLightColors[i];
			secondaryStorageLights[i].renderer.material.color = storageLightColors[i];
		}
		
		if(renderer)
		{
			renderer.material.color = borderColor;
		}
		
		primaryGrid.renderer.material.color = primaryGridColor;
		
		secondaryGrid.renderer.material.color = secondaryGridColor;
	}
	
	void Start () 
	{
		SetStats();
	}
	
	/// <summary>
	/// StorageManager.Instance must be set before this runs. Calling it again after changing year
	/// refreshes the three stored values.
	/// </summary>
	public void SetStats()
	{
		Debug.Log("SETTING STATS ON " + name);
		
		primary = StorageManager.Instance.GetCapacityForYear(StorageGame.StorageType.Primary, year);
		secondary = StorageManager.Instance.GetCapacityForYear(StorageGame.StorageType.Secondary, year);
		tcos = StorageManager.Instance.GetPredictedCostForYear(year);
	}
}
